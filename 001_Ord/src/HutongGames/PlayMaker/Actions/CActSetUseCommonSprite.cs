/*
 * PlayMaker action whose entry only calls Finish, so its state passes straight through.
 */
namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("OrdWars")]
    [Tooltip("汎用キャラスプライト化")]
    public class CActSetUseCommonSprite : CActBase
    {
        public bool m_CommonSprite;

        public override void OnEnter()
        {
            Finish();
        }
    }
}
