/*
 * Mirrors Unity's visibility callbacks into a public flag, tracking whether any camera sees this
 * object's renderer.
 */
using UnityEngine;

namespace Ord.Client.Tool {
    public class COnBecameVisibleChecker : MonoBehaviour {
        /// <summary>
        /// Starts true, so reads visible before Unity's first invisibility callback.
        /// </summary>
        public bool isVisible = true;

        public COnBecameVisibleChecker() {
        }

        void OnBecameVisible() {
            this.isVisible = true;
        }

        void OnBecameInvisible() {
            this.isVisible = false;
        }
    }
}
