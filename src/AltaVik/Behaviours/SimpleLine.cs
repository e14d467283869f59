/*
 * Level segment drawn by a stretched SpriteRenderer. SetPositions places it at the midpoint of two
 * points and sets the sprite height to their distance, and Up and Down report the two ends from
 * the current position and height.
 */
using AltaVik.Statistic;
using System;
using Assets.Scripts.Controllers;
using AltaVik.Application;
using AltaVik.CarDrift.View.UI;
using AltaVik.Data;
using AltaVik.Localization;
using AltaVik.Provider;
using AltaVik.View;
using UnityEngine;
using Object = UnityEngine.Object;

namespace AltaVik.Behaviours
{
    public class SimpleLine : MonoBehaviour, ILevelObjectOperations, ILevelObject, IDisposable
    {
        public RoadDefinition _RoadDefinition;
        
        protected SpriteRenderer _spriteRenderer;

        public SpriteRenderer SpriteRenderer
        {
            get
            {
                // Fetched on first access and cached for later calls.
                if (_spriteRenderer == null)
                {
                    _spriteRenderer = GetComponent<SpriteRenderer>();
                }

                return _spriteRenderer;
            }
        }

        public RoadDefinition RoadDefinition => _RoadDefinition;
        public Vector2 Position => SpriteRenderer.transform.position;
        /// <summary>
        /// Ends are offset along world Y only, so they match the segment's endpoints when it runs
        /// vertically; no rotation is applied here.
        /// </summary>
        public virtual Vector2 Down => transform.position - Vector3.up * (SpriteRenderer.size.y/2f);
        public virtual Vector2 Up => transform.position + Vector3.up * (SpriteRenderer.size.y / 2f);
        public Vector2 Size => SpriteRenderer.size;
        public virtual bool Dangerous => false;

        public virtual void SetPositions(Vector2 startPos, Vector2 endPos)
        {
            transform.position = startPos + (endPos - startPos) / 2f;
            // Width is kept; height becomes the distance. Example: start (0,0), end (0,10) gives
            // position (0,5), height 10, Down (0,0) and Up (0,10).
            SpriteRenderer.size = new Vector2(SpriteRenderer.size.x, (startPos - endPos).magnitude);
        }

        public void Dispose()
        {
            Destroy(gameObject);
        }
    }
}
