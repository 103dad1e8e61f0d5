/*
 * Shows the follow list in blocked-player mode. It reuses CSect_RivalList unchanged apart from the
 * list mode and the caption. Initialize puts the shared CRivalFollowList into BLACK mode and then
 * lets the base fetch its UI parts and request the list. The caption is entry 39 of the HOMETOWN
 * text table.
 */
namespace Ord.Client.Menu
{
	[OrdMenuResist("CSect_RivalBlackList")]
    public class CSect_RivalBlackList : CSect_RivalList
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
            // The mode has to be set before base.Initialize, because that call sends the list
            // request, which would otherwise go out in whatever mode the list last had.
            CMenuMan.Instance.GetGUIParts("MenuPanel/Rival_FollowList").
            GetComponent<CRivalFollowList>().
            SetPlayerPageMode(ePlayerPageMode.BLACK);              //表示するものをセット
			base.Initialize();
        }

        public override void Update()
        {
            base.Update();
        }

        public override string Caption()
        {
            return CTrs.T(Ord.Common.TextManager.Instance.GetText(Ord.Common.eTEXT.HOMETOWN, 39/*"拒否リスト"*/));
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
