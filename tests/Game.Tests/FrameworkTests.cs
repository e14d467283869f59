/*
 * Runs the framework's parts on the engine: the 3D-object view, the touch controls, the line, the
 * offset animations, the screenshot and depth components, and the data provider. Each test checks
 * the values a caller would read. Pointer events go through Send, which raises them inside one
 * engine frame. Replaced or disposed objects are checked only after a further frame has passed.
 */
using System.IO;
using AltaVik.Behaviours;
using AltaVik.CarDrift.View.UI;
using AltaVik.Data;
using AltaVik.Provider;
using AltaVik.View;
using AltaVik.View.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The framework's parts that no scene of this game uses, run as their callers would.
    /// </summary>
    public class FrameworkTests : EngineTest
    {
        private static void Send<T>(GameObject target, Vector2 position, System.Action<T, PointerEventData> handler, Vector2 delta = default)
            where T : IEventSystemHandler
        {
            // ExecuteHierarchy hands the event to the first object up from target that has a T
            // handler. The data carries only position and delta.
            Engine.Frame(() => ExecuteEvents.ExecuteHierarchy(target, new PointerEventData { position = position, delta = delta }, handler));
        }

        [Fact]
        public void Ui3DObjectsViewShowsOneCopyOnTheUiLayer()
        {
            var provider = new PrefabProvider();
            var image = Object.Instantiate(provider.GetPrefab("HudWindow")).GetComponent<RectTransform>();
            var view = new Ui3DObjectsView(provider, image, 540, new Vector3(100, 0, 0));
            // A 540-wide view gets a 960-high texture. The constructor without an image further
            // down gets 700 by 1024.
            Assert.Equal(540, view.RenderTexture.width);
            Assert.Equal(960, view.RenderTexture.height);

            view.SetRenderObject(provider.GetPrefab("Ball"));
            var first = view.RenderObject;
            // Layer 14 is set on the copy's root and on its child alike.
            Assert.Equal(14, first.layer);
            Assert.Equal(14, first.transform.GetChild(0).gameObject.layer);
            Assert.Equal(new Vector3(100, 0, 0), first.transform.position);
            // RotateObjectX turns the copy about its y axis, as the eulerAngles.y check shows.
            view.RotateObjectX(90);
            Assert.Equal(90, first.transform.eulerAngles.y, 2);

            view.SetRenderObject(provider.GetPrefab("PowerupBlue"));
            // Setting a new object destroys the previous copy, which reads as null after the next
            // frame.
            Engine.Frame();
            Assert.True(first == null);
            view.Dispose();
            Engine.Frame();
            Assert.True(view.RenderObject == null);
            var other = new Ui3DObjectsView(provider, Vector3.zero);
            Assert.Equal(700, other.RenderTexture.width);
            Assert.Equal(1024, other.RenderTexture.height);
        }

        [Fact]
        public void TouchControlsFollowThePointer()
        {
            var button = new GameObject("Button");
            var click = button.AddComponent<ClickControllButton>();
            var point = button.AddComponent<PointClickControlButton>();
            var down = button.AddComponent<DownCotrollButton>();
            var drag = button.AddComponent<DragControlButton>();
            var move = button.AddComponent<MoveControlButton>();

            // A click sets Pushed on both click handlers, and the point button also keeps the
            // position. Both are cleared after one frame.
            Send<IPointerClickHandler>(button, new Vector2(10, 20), (h, d) => h.OnPointerClick(d));
            Assert.True(click.Pushed && point.Pushed);
            Assert.Equal(new Vector2(10, 20), point.Position);
            Engine.Frame();
            Assert.False(click.Pushed || point.Pushed);

            // The move button follows Input.mousePosition on each frame, not the event position:
            // it reads (70, 80) after the frame, while the drag button keeps the drag's own
            // position and delta.
            Input.mousePosition = new Vector2(5, 5);
            Send<IPointerDownHandler>(button, new Vector2(5, 5), (h, d) => h.OnPointerDown(d));
            Assert.True(down.Pushed && drag.Pushed && move.Pushed);
            Send<IBeginDragHandler>(button, new Vector2(8, 9), (h, d) => h.OnBeginDrag(d), new Vector2(3, 4));
            Send<IDragHandler>(button, new Vector2(50, 60), (h, d) => h.OnDrag(d), new Vector2(42, 51));
            Assert.Equal(new Vector2(50, 60), drag.Position);
            Assert.Equal(new Vector2(42, 51), drag.Delta);
            Input.mousePosition = new Vector2(70, 80);
            Engine.Frame();
            Assert.Equal(new Vector2(70, 80), move.Position);

            // Deactivating the button clears move's Pushed. The pointer-up sent while inactive
            // doesn't reach down, which stays pushed until a pointer-up arrives after
            // reactivation.
            button.SetActive(false);
            Assert.False(move.Pushed);
            Send<IPointerUpHandler>(button, new Vector2(70, 80), (h, d) => h.OnPointerUp(d));
            Assert.True(down.Pushed);
            button.SetActive(true);
            Send<IPointerUpHandler>(button, new Vector2(70, 80), (h, d) => h.OnPointerUp(d));
            Assert.False(down.Pushed || drag.Pushed);
        }

        [Fact]
        public void SimpleLineLaysTheRoadBetweenTwoPoints()
        {
            var road = new GameObject("Road");
            road.AddComponent<SpriteRenderer>().size = new Vector2(2, 1);
            var line = road.AddComponent<SimpleLine>();
            // From (0,0) to (0,10): the position is the midpoint (0,5), the size keeps the
            // sprite's width of 2 and takes the length of 10, and Up and Down are the two ends.
            line.SetPositions(new Vector2(0, 0), new Vector2(0, 10));

            Assert.Equal(new Vector2(0, 5), line.Position);
            Assert.Equal(new Vector2(2, 10), line.Size);
            Assert.Equal(new Vector2(0, 10), line.Up);
            Assert.Equal(new Vector2(0, 0), line.Down);
            line.Dispose();
            Engine.Frame();
            Assert.True(road == null);
        }

        [Fact]
        public void OffsetAnimationsScrollWithTime()
        {
            var obj = new GameObject();
            var ui = obj.AddComponent<UiOffsetAnimation>();
            ui.Renderer = obj.AddComponent<RawImage>();
            ui.Speed = 0.5f;
            var material = obj.AddComponent<MaterialOffsetAnimation>();
            material.Renderer = obj.AddComponent<MeshRenderer>();
            material.Speed = 2;
            // After 50 frames the UI offset is 0.5 at speed 0.5 and the material offset is 2 at
            // speed 2. Each is its speed times one second.
            for (var i = 0; i < 50; i++)
            {
                Engine.Frame();
            }

            Assert.Equal(0.5f, ui.Renderer.uvRect.x, 3);
            Assert.Equal(2, material.Renderer.material.GetTextureOffset("_MainTex").x, 3);
        }

        [Fact]
        public void EachPPressWritesTheNextScreenshotAndDepthIsTurnedOnOnlyWhenOff()
        {
            var off = new GameObject().AddComponent<Camera>();
            off.gameObject.AddComponent<EnableCameraDepthInForward>();
            var normals = new GameObject().AddComponent<Camera>();
            normals.depthTextureMode = DepthTextureMode.DepthNormals;
            normals.gameObject.AddComponent<EnableCameraDepthInForward>();
            new GameObject().AddComponent<ScreenCaptureTool>();
            // The old file is removed first, so the read below proves this run wrote it.
            File.Delete("TestScreenCapture1.png");

            // Each loop holds P for two frames and releases it for one, which makes two presses
            // and, as the count of "Print" shows, two captures.
            for (var i = 0; i < 2; i++)
            {
                Input.SetKey(KeyCode.P, true);
                Engine.Frame();
                Engine.Frame();
                Input.SetKey(KeyCode.P, false);
                Engine.Frame();
            }

            // A camera with no depth mode gets Depth, while one already set to DepthNormals keeps
            // it.
            Assert.Equal(DepthTextureMode.Depth, off.depthTextureMode);
            Assert.Equal(DepthTextureMode.DepthNormals, normals.depthTextureMode);
            var png = File.ReadAllBytes("TestScreenCapture1.png");
            Assert.Equal(new byte[] { 137, 80, 78, 71 }, png[..4]);
            // Bytes 16 to 19 of a PNG hold the width big-endian, so byte 18 is 1080 >> 8 = 4 for a
            // 1080-wide capture.
            Assert.Equal(1080 >> 8, png[18]);
            Assert.Equal(2, Output.Split("Print").Length - 1);
        }

        [Fact]
        public void DataProviderFindsEntriesById()
        {
            var data = new DataProvider<PrefabDb, PrefabData>("PrefabDb");

            Assert.Equal("Ball", data.GetData("Ball").Prefab.name);
            Assert.Null(data.GetData("Nope"));
            // GetData with an id returns that entry or null, and without an id it returns all 23
            // entries of PrefabDb.
            Assert.Equal(23, data.GetData().Length);
        }
    }
}
