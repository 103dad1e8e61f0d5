/*
 * PlayMaker action that calls OpenStoneTapTutorial with the inverse of bClear as its first
 * argument plus the summon and skill check flags, then finishes.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("OrdWars")]
    [Tooltip("タップ補助UIを出す")]
    public class CActTutorialUI : CActBase
    {
        public bool bClear = false;
        public bool bCheckSummon = false;
        public bool bCheckSkill = false;
        static GameObject StoneTapUIController;

        public override void OnEnter()
        {
            Ord.Client.Render.UI.SharePanel.CUITheater.Instance.OpenStoneTapTutorial(!bClear, bCheckSummon, bCheckSkill);
            Finish();
        }

    }
}
