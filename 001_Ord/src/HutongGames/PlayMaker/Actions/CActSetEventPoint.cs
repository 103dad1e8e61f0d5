/*
 * PlayMaker action that passes EventNo and Score to CQuestResult.EventScoreSet and then finishes;
 * Reset zeroes both.
 */
namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("OrdWars")]
    [Tooltip("イベントポイントのセット")]
    public class CActSetEventPoint : CActBase
    {
        public int EventNo;
        public int Score;

        public override void Reset()
        {
            this.EventNo = 0;
            this.Score = 0;
        }

        public override void OnEnter()
        {
            Ord.Client.Menu.CQuestResult.EventScoreSet(this.EventNo, this.Score);
            Finish();
        }
    }
}
