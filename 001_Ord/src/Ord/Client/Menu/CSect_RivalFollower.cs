/*
 * Shows the follow list in FOLLOWER mode, otherwise using CSect_RivalList unchanged. The mode is
 * set on the shared CRivalFollowList both at bind time and in Initialize. Both settings come
 * before the base list request. The caption is HOMETOWN entry 37.
 */
namespace Ord.Client.Menu
{
	[OrdMenuResist("CSect_RivalFollower")]
    public class CSect_RivalFollower : CSect_RivalList
    {
        protected override void GUITable()
        {
            base.GUITable();
        }

        public override void OnBind()
        {
            base.OnBind();
            
            // This runs after base.OnBind has cleared the list data. Initialize sets the same mode
            // again immediately before the request.
            CMenuMan.Instance.GetGUIParts("MenuPanel/Rival_FollowList").
            GetComponent<CRivalFollowList>().
            SetPlayerPageMode(ePlayerPageMode.FOLLOWER);             //表示するものをセット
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
            CMenuMan.Instance.GetGUIParts("MenuPanel/Rival_FollowList").
            GetComponent<CRivalFollowList>().
            SetPlayerPageMode(ePlayerPageMode.FOLLOWER);             //表示するものをセット

            // The base call gathers UI parts and requests the list, so the mode set just above
            // decides what is fetched.
            base.Initialize();
        }

        public override void Update()
        {
            base.Update();
        }

        public override string Caption()
        {
            return CTrs.T(Ord.Common.TextManager.Instance.GetText(Ord.Common.eTEXT.HOMETOWN, 37/*"フォロワー"*/));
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
