using UnityEngine;

namespace Ord.Client.Render.UI.Test
{
    using Ord.Client.Menu.PostHandler;
    using Ord.Client.Menu.PreHandler;

    /// <summary>
    /// Empty placeholder component for a UI test scene.
    /// </summary>
    public class TestCUIPurchaseGachaDetail : MonoBehaviour
    {
    }
}
