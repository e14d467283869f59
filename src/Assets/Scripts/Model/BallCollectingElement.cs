/*
 * Serializable data pairing a BallType with a BallCountInOneTime count.
 */
using System;

namespace Assets.Scripts.Model {
    [Serializable]
    public class BallCollectingElement {
        public BallType BallType;
        public int BallCountInOneTime;
    }
}
