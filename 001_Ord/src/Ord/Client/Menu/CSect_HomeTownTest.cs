/*
 * Registers a test copy of the home town section under its own name, with an additional startup
 * registration carrying 6000. Its OnBind only calls the base, so it behaves like CSect_HomeTown.
 */
using Ord.Client.Menu;
using Ord.Client.Render;
using Ord.Client.Render.UI;
using Ord.Client.Render.UI.MenuParts;
using Ord.Client.Render.UI.SharePanel;
using Ord.Client.Render.UI.SystemPanel;
using Ord.Common;
using UnityEngine;

namespace Ord.Client.Menu
{
    /// <summary>
    /// ホームタウンセクション
    /// </summary>
    [OrdMenuResist("CSect_HomeTownTest")]
    [OrdStartUpResist("CSect_HomeTownTest", 6000)]
    public class CSect_HomeTownTest : CSect_HomeTown
    {
        public override void OnBind()
        {
            base.OnBind();
        }
    }
}
