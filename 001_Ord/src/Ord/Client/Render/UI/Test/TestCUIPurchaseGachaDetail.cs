/*
 * A test MonoBehaviour with nothing declared inside it.
 */
using UnityEngine;

namespace Ord.Client.Render.UI.Test
{

    public class TestCUIPurchaseGachaDetail : MonoBehaviour
    {
    }
}
