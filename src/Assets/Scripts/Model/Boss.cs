/*
 * A boss ringed by colored shield segments, one per entry in the ball-type list, that matching
 * projectiles strip away. The constructor lays the segments out around ShieldRoot, sizes the
 * shield fill to one segment and hooks OnHit to the trigger. Update keeps turning the ring, and
 * OnHit breaks or shakes the segment nearest each hit. A hit after the last segment is gone kills
 * the boss. Dispose kills the tweens, unsubscribes and destroys the object.
 */
using System.Collections.Generic;
using Assets.Scripts.Behaviours;
using DG.Tweening;
using AltaVik.Provider;
using UnityEngine;

namespace Assets.Scripts.Model {
    public class Boss : IBoss {
        private readonly BossBehaviour _bossBehaviour;
        private readonly List<BossShieldElementBehaviour> _shield = new List<BossShieldElementBehaviour>();
        private readonly float _angle;
        private Tweener _rotationTween;
        private Sequence _sequence;
        private Tweener _eyesTween;

        public bool Dead { get; private set; }

        public Boss(IPrefabProvider prefabProvider, List<BallType> ballTypes) {
            _bossBehaviour = GameObject.Instantiate(prefabProvider.GetPrefab("Boss").GetComponent<BossBehaviour>());

            for (var i = 0; i < ballTypes.Count; i++) {
                var shield = GameObject.Instantiate(prefabProvider.GetPrefab("BossShield"), _bossBehaviour.ShieldRoot,
                    false);
                shield.name = i.ToString();
                // Segments are spaced evenly; with 4 types they sit at 0, 90, 180 and 270 degrees.
                // An empty list makes no segments, so the first counted hit kills the boss.
                shield.transform.localRotation = Quaternion.Euler(0, 360f / ballTypes.Count * i, 0);

                var shieldController = shield.GetComponent<BossShieldElementBehaviour>();
                shieldController.BallType = ballTypes[i];

                shieldController.SpriteRenderer.color = shieldController.BallType == BallType.Blue
                    ? _bossBehaviour.Blue
                    : shieldController.BallType == BallType.Green
                        ? _bossBehaviour.Green
                        : _bossBehaviour.Red;
                _shield.Add(shieldController);
            }

            _angle = 360f / ballTypes.Count;
            // With 4 segments the share is 90/360 = 0.25, so _Fill becomes 0.22.
            _bossBehaviour.BossShieldMaterial.SetFloat("_Fill",
                Mathf.InverseLerp(0, 360, _angle) - 0.03f);
            _bossBehaviour.OnTrigger += this.OnHit;

            Update();

            _eyesTween = _bossBehaviour.Eyes.transform.DOLocalMove(
                    new Vector3(0, 0, 1) * 0.1f,
                    0.8f)
                .SetLoops(-1, LoopType.Yoyo)
                .SetEase(Ease.InOutSine);
        }

        public Vector3 Position => _bossBehaviour.transform.position;

        /// <summary>
        /// Turns the ring over 0.3 s by the negative of a random segment's angle, bringing it to
        /// zero, and reschedules itself after 1 s; with no segments left the loop stops.
        /// </summary>
        private void Update() {
            if (_shield.Count < 1) return;

            var shieldElement = _shield[Random.Range(0, _shield.Count)];

            _rotationTween = _bossBehaviour.ShieldRoot.DOLocalRotate(new Vector3(0,
                    -shieldElement.transform.localRotation.eulerAngles.y, 0), 0.3f);
            _sequence = DOTween.Sequence().AppendInterval(1).AppendCallback(Update);
        }

        private void OnHit(Collider2D collider2D) {
            if (collider2D.gameObject.layer != 10) return;

            // The explosion effect is detached first so it keeps playing after the boss is
            // deactivated 0.2 s later on unscaled time.
            if (_shield.Count < 1) {
                Dead = true;
                _bossBehaviour.ExploseFx.transform.SetParent(null);
                _bossBehaviour.ExploseFx.Play();
                _bossBehaviour.ExploseFx.GetComponent<AudioSource>().Play();
                DOTween.Sequence().AppendInterval(0.2f).AppendCallback(() => _bossBehaviour.gameObject.SetActive(false))
                    .SetUpdate(true);
                return;
            }

            var hitDir = collider2D.transform.position - _bossBehaviour.transform.position;
            hitDir = hitDir.normalized;

            BossShieldElementBehaviour shield = null;
            var angle = float.MaxValue;

            foreach (var shieldElement in _shield) {
                var shieldAngle = Vector2.Angle(shieldElement.transform.forward, hitDir);
                if (shieldAngle < angle) {
                    shield = shieldElement;
                    angle = shieldAngle;
                }
            }

            if (shield == null) return;

            var projectile = collider2D.GetComponent<ProjectileBehaviour>();
            projectile.StopEmmiting();

            // A hit counts only within half a segment of the nearest center, under 45 degrees for
            // 4 segments. A matching type removes the segment from the list, so later hits and
            // Update skip it. A wrong type only shakes it.
            if (angle < _angle / 2) {
                if (shield.BallType == projectile.BallType) {
                    _shield.Remove(shield);
                    shield.transform.SetParent(null);
                    shield.DestroyAnimation();
                }
                else
                    shield.Shake();
            }
        }

        public void Dispose() {
            _eyesTween?.Kill();
            _sequence?.Kill();
            _rotationTween?.Kill();
            _bossBehaviour.OnTrigger -= this.OnHit;
            GameObject.Destroy(_bossBehaviour.gameObject);
        }
    }
}
