// Stand-in for the Unity engine (UnityEngine): camera, renderers, materials, textures, particles and audio.
// Nothing draws or sounds: each keeps what is set on it. The camera computes its projection (orthographic).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public enum DepthTextureMode
    {
        None = 0,
        Depth = 1,
        DepthNormals = 2
    }

    public class Camera : Behaviour
    {
        public enum MonoOrStereoscopicEye
        {
            Left,
            Right,
            Mono
        }

        public float orthographicSize = 5;
        public float farClipPlane = 1000;
        public Color backgroundColor;
        public RenderTexture targetTexture;
        public DepthTextureMode depthTextureMode;

        public float aspect => targetTexture != null
            ? (float)targetTexture.width / targetTexture.height
            : (float)Screen.width / Screen.height;

        private Vector2 PixelSize => targetTexture != null
            ? new Vector2(targetTexture.width, targetTexture.height)
            : new Vector2(Screen.width, Screen.height);

        /// <summary>
        /// Screen pixels and a distance in front of the camera to a world point.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            // The projection is always orthographic here; a Unity camera is perspective unless
            // orthographic is set, and then maps screen points through its field of view.
            var local = new Vector3((position.x / PixelSize.x * 2 - 1) * orthographicSize * aspect,
                (position.y / PixelSize.y * 2 - 1) * orthographicSize, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3((local.x / (orthographicSize * aspect) + 1) / 2 * PixelSize.x,
                (local.y / orthographicSize + 1) / 2 * PixelSize.y, local.z);
        }

        /// <summary>
        /// The view's corners at distance z in camera space: bottom left, top left, top right, bottom right.
        /// </summary>
        public void CalculateFrustumCorners(Rect viewport, float z, MonoOrStereoscopicEye eye, Vector3[] outCorners)
        {
            var h = orthographicSize;
            var w = h * aspect;
            var x0 = -w + viewport.x * 2 * w;
            var x1 = x0 + viewport.width * 2 * w;
            var y0 = -h + viewport.y * 2 * h;
            var y1 = y0 + viewport.height * 2 * h;
            outCorners[0] = new Vector3(x0, y0, z);
            outCorners[1] = new Vector3(x0, y1, z);
            outCorners[2] = new Vector3(x1, y1, z);
            outCorners[3] = new Vector3(x1, y0, z);
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1;
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;

        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying becomes true and never goes back, since nothing sounds; in Unity it stays
        /// false without a clip and turns false when the clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public class Material : Object
    {
        private readonly Dictionary<string, object> _properties = new Dictionary<string, object>();

        public Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            _properties = new Dictionary<string, object>(source._properties);
        }

        public Color color = Color.white;

        public void SetFloat(string property, float value) => _properties[property] = value;

        public void SetTextureOffset(string property, Vector2 offset) => _properties[property + "_ST"] = offset;

        public Vector2 GetTextureOffset(string property) => _properties.TryGetValue(property + "_ST", out var v) ? (Vector2)v : Vector2.zero;
    }

    public class Texture : Object
    {
        public int width;
        public int height;
    }

    public class RenderTexture : Texture
    {
        public int depth;

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
        }
    }

    public class Sprite : Object
    {
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        /// <summary>
        /// What the renderer covers in its object's space; bounds is this in world space.
        /// </summary>
        public Bounds localBounds;
        private Material _material;
        private bool _ownMaterial;

        /// <summary>
        /// The first read gives this renderer its own copy of the shared material.
        /// </summary>
        public Material material
        {
            get
            {
                if (!_ownMaterial)
                {
                    _material = _material != null ? new Material(_material) : new Material();
                    _ownMaterial = true;
                }
                return _material;
            }
            set
            {
                _material = value;
                _ownMaterial = true;
            }
        }

        public Bounds bounds
        {
            get
            {
                var min = localBounds.min;
                var max = localBounds.max;
                var result = new Bounds(transform.TransformPoint(min), Vector3.zero);
                for (var i = 1; i < 8; i++)
                {
                    result.Encapsulate(transform.TransformPoint(new Vector3((i & 1) == 0 ? min.x : max.x,
                        (i & 2) == 0 ? min.y : max.y, (i & 4) == 0 ? min.z : max.z)));
                }
                return result;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
        public Vector2 size = Vector2.one;
        public Sprite sprite;
    }

    public class LineRenderer : Renderer
    {
        private Vector3[] _positions = new Vector3[0];

        public void SetPositions(Vector3[] positions) => _positions = (Vector3[])positions.Clone();

        public Vector3 GetPosition(int index) => _positions[index];
    }

    public class TrailRenderer : LineRenderer
    {
    }

    [Serializable]
    public class Gradient
    {
    }

    public class ParticleSystem : Component
    {
        private Gradient _colorOverLifetime;

        public bool isPlaying { get; private set; }

        /// <summary>
        /// Only this system starts; in Unity, Play() with no argument also plays the systems on
        /// child objects.
        /// </summary>
        public void Play() => isPlaying = true;

        public void Play(bool withChildren)
        {
            Play();
            if (withChildren)
            {
                foreach (Transform child in transform)
                {
                    // The walk stops at a child with no ParticleSystem, so systems below it are
                    // not started, while Unity plays every particle system below this one.
                    child.GetComponent<ParticleSystem>()?.Play(true);
                }
            }
        }

        public void Stop() => isPlaying = false;

        public ColorOverLifetimeModule colorOverLifetime => new ColorOverLifetimeModule(this);

        public struct MinMaxGradient
        {
            public Gradient gradient { get; set; }
        }

        /// <summary>
        /// A handle: setting color through a copy of it changes the particle system.
        /// </summary>
        public struct ColorOverLifetimeModule
        {
            private readonly ParticleSystem _system;

            internal ColorOverLifetimeModule(ParticleSystem system)
            {
                _system = system;
            }

            public MinMaxGradient color
            {
                get => new MinMaxGradient { gradient = _system._colorOverLifetime };
                set => _system._colorOverLifetime = value.gradient;
            }
        }
    }

    public static class ScreenCapture
    {
        /// <summary>
        /// Writes a blank PNG of the screen's size: nothing draws here.
        /// </summary>
        public static void CaptureScreenshot(string filename)
        {
            var row = new byte[1 + Screen.width * 3];
            var pixels = new MemoryStream();
            using (var zlib = new ZLibStream(pixels, CompressionLevel.Fastest, true))
            {
                for (var y = 0; y < Screen.height; y++)
                {
                    zlib.Write(row, 0, row.Length);
                }
            }
            var header = new byte[13];
            BigEndian(header, 0, Screen.width);
            BigEndian(header, 4, Screen.height);
            header[8] = 8;
            header[9] = 2;
            // The file is written at once, during the call; Unity writes it only after the current
            // frame has rendered.
            using var file = File.Create(filename);
            file.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            Chunk(file, "IHDR", header);
            Chunk(file, "IDAT", pixels.ToArray());
            Chunk(file, "IEND", new byte[0]);
        }

        private static void Chunk(Stream stream, string type, byte[] data)
        {
            var bytes = new byte[12 + data.Length];
            BigEndian(bytes, 0, data.Length);
            System.Text.Encoding.ASCII.GetBytes(type).CopyTo(bytes, 4);
            data.CopyTo(bytes, 8);
            var crc = 0xFFFFFFFFu;
            for (var i = 4; i < 8 + data.Length; i++)
            {
                crc ^= bytes[i];
                for (var k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
                }
            }
            BigEndian(bytes, 8 + data.Length, (int)~crc);
            stream.Write(bytes);
        }

        private static void BigEndian(byte[] bytes, int offset, int value)
        {
            for (var i = 0; i < 4; i++)
            {
                bytes[offset + i] = (byte)(value >> (24 - 8 * i));
            }
        }
    }
}
