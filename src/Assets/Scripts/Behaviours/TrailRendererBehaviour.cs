/*
 * Tracks a trail object's steps and reports whether the path swept since the previous recorded
 * position hits a ball. SetActive and SetPosition record that previous position, and BallOverlap
 * sweeps from it.
 */
using DG.Tweening;
using AltaVik.Behaviours;
using UnityEngine;

namespace Assets.Scripts.Behaviours
{
    public class TrailRendererBehaviour : MonoBehaviour
    {
        public TrailRenderer TrailRenderer;
        private int _currentFrame;
        private Vector2 _prevPosition;
        private RaycastHit2D _hit;

        public bool BallOverlap
        {
            get
            {
                if(!TrailRenderer.enabled)
                    return false;
                var deltaPos = (Vector2)transform.position - _prevPosition;
                Debug.DrawLine(_prevPosition, _prevPosition + deltaPos, Color.red);
                // Sweeps a circle of radius 0.1 from the previous position along the whole step.
                // The mask 256 + 512 selects layers 8 and 9, the same layers GameplayState uses
                // for edges and balls.
                _hit = Physics2D.CircleCast(_prevPosition,  0.1f, deltaPos.normalized, deltaPos.magnitude, 256 + 512);
                if(_hit.collider != null)
                    _hit.collider.GetComponent<BallBehaviour>().Fx.Play(true);
                return _hit.collider != null;
            }
        }

        public void SetActive(bool val)
        {
            if(TrailRenderer.enabled == val)
                return;
            TrailRenderer.enabled = val;
            // Restarting the sweep at the current position keeps a re-enabled trail from testing a
            // jump from where it was last switched off.
            _prevPosition = transform.position;
        }


        public void SetPosition(Vector3 pos)
        {
            _prevPosition = transform.position;
            transform.position = pos;
        }
    }
}
