/*
 * An empty MonoBehaviour test component with no fields or behaviour.
 */
using UnityEngine;

namespace Ord.Client.Menu.Test
{
    using Render.UI;

    public class TestCUIGodRankRanking : MonoBehaviour
    {
    }
}
