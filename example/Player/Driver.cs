/*
 * Plays the game without a device by turning text commands into engine frames and UI events. The
 * constructor clears the engine, puts the Launcher on a new scene object and runs one frame, so
 * its Start and first Update have run before any command. Execute splits a line into a command
 * word and numbers and passes it to Wait, Click, Swipe, the key path, pause or Look. Game time
 * moves only through Engine.Frame, and every press, drag and release is that frame's input
 * callback, so it lands after the frame's fixed steps and before its Update calls.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using AltaVik.Application;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// Creates the scene object with the Launcher and runs the player loop at 50 frames a second of game time,
    /// passing the player's commands: wait S, click NAME, swipe X1 Y1 X2 Y2 [S], key NAME S, pause, resume, look.
    /// </summary>
    public class Driver
    {
        private const int FramesPerSecond = 50;

        public Driver()
        {
            Engine.Reset();
            new GameObject("Launcher").AddComponent<Launcher>();
            Engine.Frame();
        }

        public void Execute(string line)
        {
            // Repeated spaces give no empty words, so the numbers stay aligned with the words
            // after the command.
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                return;
            }
            Console.WriteLine("> " + line);
            // Each word after the command becomes a number at its index minus one, read in the
            // invariant culture so the decimal sign is always a dot. A word that is not a number
            // becomes 0, as the name in click or key does. The cases index numbers without checks,
            // so wait or swipe with too few numbers throws.
            var numbers = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : 0).ToArray();
            switch (words[0])
            {
                case "wait":
                    Wait(numbers[0]);
                    break;
                case "click":
                    Click(words[1]);
                    break;
                case "swipe":
                    Swipe(new Vector2(numbers[0], numbers[1]), new Vector2(numbers[2], numbers[3]), numbers.Length > 4 ? numbers[4] : 0.3f);
                    break;
                case "key":
                    var key = Enum.Parse<KeyCode>(words[1], true);
                    // Input sees a change only when the next frame starts. With key Space 0.02
                    // there is one frame where the key is down. With no time given, the key is set
                    // and cleared before any frame reads it. The last frame lets the scene see the
                    // release.
                    Input.SetKey(key, true);
                    Wait(numbers.Length > 1 ? numbers[1] : 0);
                    Input.SetKey(key, false);
                    Engine.Frame();
                    break;
                case "pause":
                case "resume":
                    Engine.Pause(words[0] == "pause");
                    break;
                case "look":
                    Console.Write(Look());
                    break;
                default:
                    Console.WriteLine("Unknown command: " + words[0]);
                    break;
            }
        }

        public void Wait(float seconds)
        {
            // Counts frames, not clock time: 1.5 s is 75 frames, so the seconds match game time
            // only while the engine steps 1/50 s per frame.
            for (var i = 0; i < Mathf.RoundToInt(seconds * FramesPerSecond); i++)
            {
                Engine.Frame();
            }
        }

        /// <summary>
        /// Presses the active UI object of that name in one frame, releases and clicks it in the next.
        /// </summary>
        public void Click(string name)
        {
            // When several active objects share the name, the one created last is used.
            var target = Engine.SceneObjects.LastOrDefault(o => o.name == name && o.activeInHierarchy);
            if (target == null)
            {
                Console.WriteLine("Nothing to click: " + name);
                return;
            }
            // The object's world position serves directly as the pointer's screen point.
            // Input.mousePosition is set to match, so handlers that read either one see the same
            // point.
            var data = new PointerEventData { position = target.transform.position };
            Input.mousePosition = data.position;
            // Press and release fall in two frames, so exactly one Update runs while the object is
            // pressed.
            Engine.Frame(() => ExecuteEvents.ExecuteHierarchy<IPointerDownHandler>(target, data, (h, d) => h.OnPointerDown(d)));
            Engine.Frame(() =>
            {
                ExecuteEvents.ExecuteHierarchy<IPointerUpHandler>(target, data, (h, d) => h.OnPointerUp(d));
                ExecuteEvents.ExecuteHierarchy<IPointerClickHandler>(target, data, (h, d) => h.OnPointerClick(d));
            });
        }

        /// <summary>
        /// Presses at a board point, moves straight to another over the given seconds, and releases there.
        /// </summary>
        public void Swipe(Vector2 from, Vector2 to, float seconds)
        {
            // Board points are world coordinates. The first active camera that draws to the screen
            // rather than to a texture converts them, and First throws if there is none.
            var camera = Engine.SceneObjects.Select(o => o.GetComponent<Camera>())
                .First(c => c != null && c.isActiveAndEnabled && c.targetTexture == null);
            Vector2 start = camera.WorldToScreenPoint(from);
            Vector2 end = camera.WorldToScreenPoint(to);
            // The target is the last-created active UI object that has a pointer-down handler and
            // whose rectangle holds the start point, so the later object wins where two overlap.
            var target = Engine.SceneObjects.LastOrDefault(o => o.activeInHierarchy && o.transform is RectTransform rect
                && o.GetComponents<IPointerDownHandler>().Length > 0 && Contains(rect, start));
            if (target == null)
            {
                Console.WriteLine("Nothing to touch there");
                return;
            }
            var data = new PointerEventData { position = start };
            Input.mousePosition = start;
            Engine.Frame(() => ExecuteEvents.ExecuteHierarchy<IPointerDownHandler>(target, data, (h, d) => h.OnPointerDown(d)));
            // There is at least one drag frame even for a zero time; the default 0.3 s gives 15.
            var steps = Math.Max(1, Mathf.RoundToInt(seconds * FramesPerSecond));
            for (var i = 1; i <= steps; i++)
            {
                // Steps run from 1 to steps, so the first drag already moves and the last lands
                // exactly on end: with 15 steps, step 1 is a fifteenth of the way.
                var position = Vector2.Lerp(start, end, (float)i / steps);
                // The delta is read from Input.mousePosition before the next line moves it. Each
                // callback runs inside Engine.Frame before the loop continues, so it sees this
                // step's data and first.
                data = new PointerEventData { position = position, delta = position - (Vector2)Input.mousePosition };
                Input.mousePosition = position;
                var first = i == 1;
                Engine.Frame(() =>
                {
                    if (first)
                    {
                        ExecuteEvents.ExecuteHierarchy<IBeginDragHandler>(target, data, (h, d) => h.OnBeginDrag(d));
                    }
                    ExecuteEvents.ExecuteHierarchy<IDragHandler>(target, data, (h, d) => h.OnDrag(d));
                });
            }
            // End of drag and release come one frame after the last move and reuse the last step's
            // data, so the release point is end.
            Engine.Frame(() =>
            {
                ExecuteEvents.ExecuteHierarchy<IEndDragHandler>(target, data, (h, d) => h.OnEndDrag(d));
                ExecuteEvents.ExecuteHierarchy<IPointerUpHandler>(target, data, (h, d) => h.OnPointerUp(d));
            });
        }

        /// <summary>
        /// What the screen would show: each active UI object with its texts and fill amounts, and the active
        /// world objects with their positions.
        /// </summary>
        public string Look()
        {
            var text = new StringBuilder();
            foreach (var root in Engine.SceneObjects.Where(o => o.transform.parent == null && o.activeInHierarchy))
            {
                Describe(root.transform, 0, text);
            }
            return text.ToString();
        }

        private static void Describe(Transform transform, int depth, StringBuilder text)
        {
            var line = new StringBuilder(new string(' ', depth * 2) + transform.name);
            if (!(transform is RectTransform))
            {
                line.Append(' ').Append(transform.position);
                // Facing is printed only when forward has an x or y part; a forward of (0, 0, 1)
                // projects to zero and is left out.
                if (((Vector2)transform.forward).magnitude > 0.01f)
                {
                    line.Append(" facing ").Append((Vector2)transform.forward);
                }
                var sprite = transform.GetComponent<SpriteRenderer>();
                if (sprite != null && sprite.color.a > 0 && (sprite.color.r < 1 || sprite.color.g < 1 || sprite.color.b < 1))
                {
                    line.Append(Hex(sprite.color));
                }
            }
            foreach (var graphic in transform.GetComponents<Graphic>().Where(g => g.enabled))
            {
                if (graphic is Text label)
                {
                    line.Append(" \"").Append(label.text).Append('"');
                }
                // The fill is shown only below 1, with two decimals, so 0.5 prints fill=0.50.
                if (graphic is Image image && image.fillAmount < 1)
                {
                    line.Append(" fill=").Append(image.fillAmount.ToString("F2", CultureInfo.InvariantCulture));
                }
                var c = graphic.color;
                if (c.a < 0.01f)
                {
                    line.Append(" (transparent)");
                }
                else if (c.r < 1 || c.g < 1 || c.b < 1)
                {
                    line.Append(Hex(c));
                }
            }
            text.AppendLine(line.ToString());
            foreach (Transform child in transform)
            {
                if (child.gameObject.activeSelf)
                {
                    Describe(child, depth + 1, text);
                }
            }
        }

        /// <summary>
        /// Each channel is scaled to 255 and truncated, so (1, 0.5, 0) gives #FF7F00.
        /// </summary>
        private static string Hex(Color c) => $" #{(int)(c.r * 255):X2}{(int)(c.g * 255):X2}{(int)(c.b * 255):X2}";

        private static bool Contains(RectTransform rect, Vector2 point)
        {
            // The rectangle is centred on rect.position, its size is scaled by the world scale,
            // its sides run along the axes, and its edges count as inside. At scale 1, a 200 by
            // 100 rect holds points up to 100 left or right and 50 up or down. The screen point is
            // compared directly with world coordinates.
            var half = Vector3.Scale(rect.sizeDelta, rect.lossyScale) / 2;
            var centre = rect.position;
            return Math.Abs(point.x - centre.x) <= half.x && Math.Abs(point.y - centre.y) <= half.y;
        }
    }
}
