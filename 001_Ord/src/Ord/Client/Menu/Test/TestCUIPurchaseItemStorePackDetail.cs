/*
 * An empty test MonoBehaviour; it declares no members at all.
 */
using UnityEngine;

namespace Ord.Client.Menu.Test
{

    public class TestCUIPurchaseItemStorePackDetail : MonoBehaviour
    {
    }
}
