/*
 * Shows the follow list in FOLLOWS mode, otherwise using CSect_RivalList unchanged. Initialize
 * sets the mode on the shared CRivalFollowList before the base gathers UI parts and requests the
 * list. Its caption uses HOMETOWN entry 36, the same entry as the base caption.
 */
namespace Ord.Client.Menu
{
	[OrdMenuResist("CSect_RivalFollow")]
    public class CSect_RivalFollow : CSect_RivalList
    {
        protected override void GUITable()
        {
            base.GUITable();
        }

        public override void OnBind()
        {
            base.OnBind();
        }

        public override void OnSeparate()
        {
            base.OnSeparate();
        }

        protected override void InitStartUpdate()
        {
            Initialize();
        }

        public override void Initialize()
        {
            // The mode is set ahead of base.Initialize so that the list request made there is for
            // followed players.
            CMenuMan.Instance.GetGUIParts("MenuPanel/Rival_FollowList").
            GetComponent<CRivalFollowList>().
            SetPlayerPageMode(ePlayerPageMode.FOLLOWS);             //表示するものをセット
            base.Initialize();
        }

        public override void Update()
        {
            base.Update();
        }

        public override string Caption()
        {
            return CTrs.T(Ord.Common.TextManager.Instance.GetText(Ord.Common.eTEXT.HOMETOWN, 36/*"フォロー"*/));
        }

        public override string[] MyPrefabName()
        {
            return base.MyPrefabName();
        }

        public override void OnClickBack()
        {
            base.OnClickBack();
        }

        public override void OnClickHome()
        {
            base.OnClickHome();
        }
        protected override void CreateUIParts()
        {
            base.CreateUIParts();
        }
    }
}
