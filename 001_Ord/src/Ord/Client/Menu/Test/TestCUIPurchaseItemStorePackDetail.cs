using UnityEngine;

namespace Ord.Client.Menu.Test
{
    using Ord.Client.Menu.PostHandler;
    using Ord.Client.Menu.PreHandler;

    /// <summary>
    /// Empty placeholder component for a UI test scene.
    /// </summary>
    public class TestCUIPurchaseItemStorePackDetail : MonoBehaviour
    {
    }
}
