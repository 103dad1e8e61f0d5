/*
 * PlayMaker action that reports mission completion for EventNo to CQuestResult and then finishes;
 * Reset sets EventNo back to 0.
 */
namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("OrdWars")]
    [Tooltip("ミッションクリア報告")]
    public class CActMissionClear : CActBase
    {
        public int EventNo;

        public override void Reset()
        {
            this.EventNo = 0;
        }

        public override void OnEnter()
        {
            Ord.Client.Menu.CQuestResult.MissionComplete(EventNo);
            Finish();
        }
    }
}
