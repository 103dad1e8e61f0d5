/*
 * Runs a deck-editing test section that is registered both as a startup section (with 6000) and as
 * a menu section. On bind it sets up the client connection, loads the header, edit and deck-area
 * prefabs, and holds back its updates while the connection reports online.
 */
using UnityEngine;
using Ord.Common;
using Ord.Client.Menu;
using Ord.Client.Battle;
namespace Ord.Client.Menu
{
    [OrdStartUpResist("CSect_DeckEditTest", 6000)]
    [OrdMenuResist("CSect_DeckEditTest")]
    public class CSect_DeckEditTest : CSect_Base
    {

        public override string Caption()
        {
            return CTrs.T("デッキ編集");
        }

        public override void OnBind()
        {
            CCLConnect.Instance.ConnectSetUp();
            base.OnBind();
        }

        public override string[] MyPrefabName()
        {
            return new string[]{
                "Prefabs/UI_test_Header"
                , "Prefabs/UI_DeckEdit/UI_Edit"
                , "MenuSections/DeckArea" };
        }

        /// <summary>
        /// 準備が整ったかを返します。
        /// </summary>
        /// <returns></returns>
        public override bool IsReadyUpdate()
        {
            // Returns false while CCLConnect is online, so the base readiness check only runs once
            // the connection is offline.
            if (CCLConnect.Instance.IsOnline) { return false; }
            return base.IsReadyUpdate();
        }
    }
}
