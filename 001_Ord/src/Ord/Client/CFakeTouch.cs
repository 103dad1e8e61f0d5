/*
 * Mutable class with the same public fields as Unity's Touch struct, so touch values can be
 * created and edited directly.
 */
using System;
using Ord.Client.Menu;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Ord.Client
{
    public class CFakeTouch
    {
        public Vector2 deltaPosition;
        public float deltaTime;
        public int fingerId;
        public TouchPhase phase;
        public Vector2 position;
        public int tapCount;
    }

}
