/*
 * A sliceable board built from a polygon. The constructor adds a trigger PolygonCollider2D for
 * point tests, a mesh Slicer2D, a closed EdgeCollider2D outline and a line renderer, and records
 * the starting area. Slice first dry-runs the cut on the cached polygon. It performs the cut only
 * if some resulting piece overlaps nothing in layer mask 256. Each empty piece is then pushed away
 * and destroyed, while an occupied piece becomes the new board, replacing the stored components.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using AltaVik.Provider;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Assets.Scripts.Model {
    public class Desk : IDesk {
        private Polygon _cachedPolygon;
        private readonly IPrefabProvider _prefabProvider;
        private Slicer2D _slicer2D;
        private EdgeCollider2D _edgeCollider2D;
        private PolygonCollider2D _polygonCollider2D;
        private float _startSquare;
        private float _currentSquare;
        private readonly float _addForceAmount = 100;
        private readonly int _ballCount = 1;

        public Desk(Vector2[] points, IPrefabProvider prefabProvider) {
            _prefabProvider = prefabProvider;

            var desk = new GameObject("Desk");
            _polygonCollider2D = desk.AddComponent<PolygonCollider2D>();
            _polygonCollider2D.isTrigger = true;
            _polygonCollider2D.points = points;

            _slicer2D = desk.AddComponent<Slicer2D>();
            _slicer2D.textureType = Slicer2D.TextureType.Mesh;

            _edgeCollider2D = desk.AddComponent<EdgeCollider2D>();
            UpdateCollider(points);

            _slicer2D.material = Resources.Load<Material>("Desk");

            // The starting area stays fixed for the board's life as the denominator of Square.
            _cachedPolygon = _slicer2D.GetPolygonToSlice();
            _startSquare = _cachedPolygon.GetArea();
            _currentSquare = _startSquare;

            var line = _slicer2D.gameObject.AddComponent<ColliderLineRenderer2D>();
            line.color = Color.black;
            line.smooth = false;

            _slicer2D.Initialize();
        }

        public Vector3 Position {
            get => _slicer2D != null ? _slicer2D.transform.position : Vector3.zero;
            set {
                if (_slicer2D != null)
                    _slicer2D.transform.position = value;
            }
        }

        public Vector3 Scale {
            get => _slicer2D == null ? Vector3.zero : _slicer2D.transform.localScale;
            set {
                if (_slicer2D != null)
                    _slicer2D.transform.localScale = value;
            }
        }

        public List<Vector2> Points => _cachedPolygon.pointsList.Select(x => x.Get()).ToList();

        public Bounds Bounds => _slicer2D.gameObject.GetComponent<Renderer>().bounds;

        /// <summary>
        /// Center is the plain average of the vertices, not the area centroid; for WinState's 5x5
        /// square it is (0,0).
        /// </summary>
        public Vector3 Center {
            get {
                var tmp = Points;
                var center = Vector3.zero;
                center.x = tmp.Sum(x => x.x) / tmp.Count;
                center.y = tmp.Sum(x => x.y) / tmp.Count;

                return center;
            }
        }

        /// <summary>
        /// An uncut board gives 1; with 10 of 25 units left it gives 0.4.
        /// </summary>
        public float Square => _currentSquare / _startSquare;

        public Slice2D Slice(Vector2 start, Vector2 end) {
            // The edge collider is off during the cut and turned back on along both return paths.
            _edgeCollider2D.enabled = false;
            var polygonToSlice = _cachedPolygon;

            var slicePair = new Pair2f(new Vector2f(start), new Vector2f(end));

            var possibleSlice = Slicer2D.LinearSlice(polygonToSlice, slicePair);

            bool isEmpty = false;

            // If no candidate piece is empty, including a cut that yields no polygons, the
            // unexecuted possibleSlice is returned and the board is left untouched.
            foreach (var polygon in possibleSlice.polygons) {
                isEmpty = IsEmpty(polygon, 256);
                if (isEmpty)
                    break;
            }
            
            if (!isEmpty) {
                _edgeCollider2D.enabled = true;
                return possibleSlice;
            }
           
            var slice = _slicer2D.LinearSlice(slicePair);

            for (var i = 0; i < slice.gameObjects.Count; i++) {
                var currentGameObject = slice.gameObjects[i];
                var collider = currentGameObject.GetComponent<Collider2D>();
                var filter = new ContactFilter2D {
                    layerMask = 256,
                    useLayerMask = true
                };
                // One result slot is enough, since only whether the overlap count is zero matters.
                var isEmptry = collider.OverlapCollider(filter, new Collider2D[_ballCount]) == 0;

                if (isEmptry) {
                    var panel = new GameObject();
                    // The panel pivot is put at the piece's second vertex and the piece is
                    // reparented under it, so the Rigidbody2D carries the whole piece.
                    panel.transform.position = slice.polygons[i].pointsList[1].Get();

                    currentGameObject.transform.parent = panel.transform;

                    var rigidbody = panel.AddComponent<Rigidbody2D>();

                    // Force has length _addForceAmount (100) along an angle from the cut's
                    // endpoints and is applied once per collision point.
                    var angle = Vector2f.Atan2(slicePair.B, slicePair.A);
                    var force = new Vector2(Mathf.Cos(angle) * _addForceAmount, Mathf.Sin(angle) * _addForceAmount);
                    foreach (var collision in slice.collisions) {
                        rigidbody.AddForceAtPosition(force, collision.Get());
                    }

                    panel.transform.position += Vector3.forward * 0.1f;
                    Object.Destroy(panel, 3);
                }
                else {
                    // A piece that still overlaps becomes the board; if several do, the last one
                    // in the loop wins.
                    _slicer2D = currentGameObject.GetComponent<Slicer2D>();
                    _polygonCollider2D = currentGameObject.GetComponent<PolygonCollider2D>();
                    _edgeCollider2D = currentGameObject.GetComponent<EdgeCollider2D>();
                    UpdateCollider(slice.polygons[i].pointsList.Select(x => x.Get()).ToArray());
                }
            }

            SpawnFx(slice);
            _edgeCollider2D.enabled = true;
            _cachedPolygon = _slicer2D.GetPolygonToSlice();
            _currentSquare = _cachedPolygon.GetArea();

            return slice;
        }

        public bool PointOverlap(Vector2 pos) {
            return _polygonCollider2D.OverlapPoint(pos);
        }

        /// <summary>
        /// The temporary collider is destroyed immediately so it never lasts into a later physics
        /// step.
        /// </summary>
        private bool IsEmpty(Polygon polygon, LayerMask mask)
        {
            bool isEmpty = false;;
                var panel = new GameObject();
                var polygonCollider = panel.AddComponent<PolygonCollider2D>();
                polygonCollider.points = polygon.pointsList.Select(x => x.Get()).ToArray();

                var filter = new ContactFilter2D {
                    layerMask = mask,
                    useLayerMask = true
                };
                
                if (Physics2D.OverlapCollider(polygonCollider, filter, new Collider2D[_ballCount]) == 0) {
                    isEmpty = true;
                }
                
                Object.DestroyImmediate(panel);
                
            return isEmpty;
        }

        /// <summary>
        /// Appends the first point again to close the outline, since an edge collider does not join
        /// its own ends.
        /// </summary>
        private void UpdateCollider(Vector2[] points) {
            var tmpPoints = points.ToList();
            tmpPoints.Add(points[0]);
            _edgeCollider2D.points = tmpPoints.ToArray();
        }

        private void SpawnFx(Slice2D slice) {
            // Places the sword effect at the midpoint of the first two collision points, aligned
            // with the cut and stretched to twice its length. It fades to full and back, and is
            // destroyed when the tween is killed.
            var dir = slice.collisions[0].Get() - slice.collisions[1].Get();
            var pos = slice.collisions[1].Get() + dir.normalized * (dir.magnitude / 2f);

            var fx = Object.Instantiate(_prefabProvider.GetPrefab("SwordFx"),
                (Vector3) pos + Vector3.forward * -0.1f,
                Quaternion.LookRotation(Vector3.forward, Vector3.Cross(dir.normalized, Vector3.forward)));

            var scale = fx.transform.localScale;
            scale.x = dir.magnitude * 2;
            fx.transform.localScale = scale;

            DOTween.Sequence().Append(fx.GetComponent<Renderer>().material.DOFade(1, 0.05f).SetLoops(2, LoopType.Yoyo))
                .OnKill(() => { Object.Destroy(fx); });
            
            Object.Instantiate(_prefabProvider.GetPrefab("SliceSound"));
           
        }

        public void Dispose() {
            Object.Destroy(_slicer2D.gameObject);
        }
    }
}
