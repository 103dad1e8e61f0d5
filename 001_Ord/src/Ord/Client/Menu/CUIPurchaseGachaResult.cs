/*
 * Plays the single-unit gacha result screen: the unit name, a detail card, one row per extra
 * potential showing whether it was obtained, and the screen's tweens, particles and one-shot
 * sounds. Setup runs Init first, which caches the rows and effect components on first use and
 * restarts the effects every time. It then fills the labels and rows from ArgData and locks the OK
 * button behind a CCountDownTimer. While the screen is active, any press on input 0 jumps all
 * effects to their end. Closing hides the screen and runs the stored close action once, and
 * skipping runs the skip action before closing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Ord.Client.Sound;
using Ord.Common;

namespace Ord.Client.Menu
{
    public class CUIPurchaseGachaResult : MonoBehaviour
    {
        [System.Serializable]
        public class AttachObject
        {
            public UILabel UnitNameLabel;
            public UILabel CloseButtonLabel;
            public GameObject ItemRoot;
            public CUIPurchaseItemStorePackDetailItem DetailItem;
            public UIButton OKButton;
            public UIButton SkipButton;
            /// <summary>
            /// Tweens listed here are left out of the set that is replayed on Setup and stopped on
            /// skip.
            /// </summary>
            public UITweener[] IgnoreStopTweeneerAry;
        }
        [Header("参照オブジェクト設定 ※触らない")]
        [SerializeField]
        private AttachObject attach;


        private ArgData data;
        /// <summary>
        /// Found once among ItemRoot's children, inactive ones included, and reused on every Setup
        /// in child order.
        /// </summary>
        private List<CUIPurchaseGachaResultItem> itemList;

        private Action skipAct;
        private Action closeAct;

        /// <summary>
        /// Seconds the OK button stays disabled after Setup; the multi-result panel uses the same
        /// value.
        /// </summary>
        public static readonly float CloseButtonEnableTime = 1.0f;
        private CCountDownTimer buttonWaitTimer;

        private UITweener[] allTweenerAry;
        private ParticleSystem[] allParticleAry;
        private COneShotSoundPlayer[] allOneShotSoundAry;

        private void Update()
        {
            if (this.buttonWaitTimer != null)
                this.buttonWaitTimer.Update();


            // Each press skips only the remaining animation; it neither closes the screen nor
            // calls the skip action.
            if (CInputMan.Instance.IsJustPush(0))
                this.OnPerformanceSkip();
        }

        private void Init()
        {
            if (this.itemList == null)
                this.itemList = new List<CUIPurchaseGachaResultItem>(this.attach.ItemRoot.GetComponentsInChildren<CUIPurchaseGachaResultItem>(true));

            // Rows are reset to an empty, not-obtained state before Setup refills them, so a row
            // without data shows nothing left over from a previous result.
            for (int i = 0; i < this.itemList.Count; i++)
                this.itemList[i].Clear();

            this.InitPerformace();
        }

        private void InitPerformace()
        {
            // Components are gathered only on the first call; later calls reuse the same arrays.
            if (this.allParticleAry == null)
            {
                GameObject rootObj = this.gameObject;

                this.allParticleAry = rootObj.GetComponentsInChildren<ParticleSystem>(true);
                this.allOneShotSoundAry = rootObj.GetComponentsInChildren<COneShotSoundPlayer>(true);

                UITweener[] tweenerAry = rootObj.GetComponentsInChildren<UITweener>(true);
                // Sized for every tweener under the screen minus the ignored ones, then filled in
                // order with those not in the ignore list.
                this.allTweenerAry = new UITweener[tweenerAry.Length - this.attach.IgnoreStopTweeneerAry.Length];
                int allTriggerCounter = 0;
                for (int i = 0; i < tweenerAry.Length; i++)
                {
                    UITweener target = tweenerAry[i];
                    if (!CUIPurchaseGachaResult.ContainsTweener(target, this.attach.IgnoreStopTweeneerAry))
                        this.allTweenerAry[allTriggerCounter++] = target;
                }
            }

            // Restarting on every Setup replays the reveal each time the screen is reused.
            CUIPurchaseGachaResult.PlayTweenAry(this.allTweenerAry);
            CUIPurchaseGachaResult.PlayParticleAry(this.allParticleAry);
        }

        public void Setup(ArgData _data, Action _closeAct, Action _skipAct)
        {
            this.Init();

            this.gameObject.SetActive(true);

            this.data = _data;
            if (this.attach.UnitNameLabel != null)
                this.attach.UnitNameLabel.text = this.data.UnitName;

            if (this.attach.DetailItem != null)
            {
                // Turning the detail object off and on again restarts its enable handling before
                // it is set up with new data.
                this.attach.DetailItem.gameObject.SetActive(false);
                this.attach.DetailItem.gameObject.SetActive(true);

                byte[] exIDAry = CUIPurchaseGachaMultiResultItem.CreateGetExIDAry(_data.UnitListID, _data.IsGetAry);

                CUIPurchaseItemStorePackDetailItem.ArgData unitArgData = new CUIPurchaseItemStorePackDetailItem.ArgData(
                    Ord.Common.Enum.eREWARD_CATEGORY.CARD, this.data.UnitListID, 0, this.data.Rare, exIDAry, Render.UI.SharePanel.CUIUnitDetails.eDETAILSTYPE.GACHA_RESULT);
                this.attach.DetailItem.Setup(unitArgData);
            }
            // Null actions become no-ops so that Close and the skip button can call them without
            // checks.
            if (_closeAct == null)
                _closeAct = () => { };
            this.closeAct = _closeAct;

            this.attach.CloseButtonLabel.text = _data.CloseButtonName;

            // The skip button appears only when a skip action was given.
            if (this.attach.SkipButton != null)
                this.attach.SkipButton.gameObject.SetActive(_skipAct != null);

            if (_skipAct == null)
                _skipAct = () => { };
            this.skipAct = _skipAct;

            for (int i = 0; i < this.itemList.Count; i++)
            {
                // Row i takes entry i of the name, description and got arrays, so those arrays
                // must be at least as long as the description array. Rows past its end are hidden.
                // Example: 4 rows and 3 descriptions leave the last row hidden.
                if (i < data.ExPotentialDescAry.Length)
                    this.itemList[i].Setup(data.ExPotentialNameAry[i], data.ExPotentialDescAry[i], data.IsGetAry[i]);
                else
                {
                    CLogMan.Log("データがない！！");
                    this.itemList[i].gameObject.SetActive(false);
                }
            }

            if (this.buttonWaitTimer == null)
                this.buttonWaitTimer = new CCountDownTimer(CloseButtonEnableTime, () => { this.attach.OKButton.isEnabled = true; });

            this.buttonWaitTimer.Reset();
            this.attach.OKButton.isEnabled = false;
            this.attach.DetailItem.EnableCollider(false);
        }


        private static void PlayParticleAry(ParticleSystem[] _particleAry)
        {
            for (int i = 0; i < _particleAry.Length; i++)
                _particleAry[i].Play();
        }

        private static void PlayTweenAry(UITweener[] _tweenAry)
        {
            for (int i = 0; i < _tweenAry.Length; i++)
            {
                UITweener target = _tweenAry[i];
                target.ResetToBeginning();
                target.PlayForward();
            }
        }

        private static void StopSoundAry(COneShotSoundPlayer[] _soundAry)
        {
            for (int i = 0; i < _soundAry.Length; i++)
                _soundAry[i].StopSound();
        }
        private static void StopTweenAry(UITweener[] _tweenAry)
        {
            for (int i = 0; i < _tweenAry.Length; i++)
            {
                UITweener target = _tweenAry[i];
                target.enabled = false;
                // Sampling at factor 1 as finished puts each tween straight at its end state, and
                // disabling it stops it from advancing further.
                target.Sample(1, true);
            }
        }

        private static bool ContainsTweener(UITweener _target, UITweener[] _searchAry)
        {
            for (int i = 0; i < _searchAry.Length; i++)
            {
                // Compares references, so only the same tweener instance counts as a match.
                if (_target == _searchAry[i])
                    return true;
            }
            return false;
        }

        private static void StopParticle(ParticleSystem[] _particleAry)
        {
            for (int i = 0; i < _particleAry.Length; i++)
            {
                ParticleSystem target = _particleAry[i];

                // Clear after Stop also removes particles already emitted, so none stay on screen.
                target.Stop();
                target.Clear();
            }
        }


        private void OnPerformanceSkip()
        {
            CUIPurchaseGachaResult.StopParticle(this.allParticleAry);
            CUIPurchaseGachaResult.StopTweenAry(this.allTweenerAry);
            CUIPurchaseGachaResult.StopSoundAry(this.allOneShotSoundAry);
        }

        public void OnClickSkipButton()
        {
            this.skipAct();
            // Close runs afterwards, so a skip also triggers the close action.
            this.Close();
        }

        public void OnClose()
        {
            this.Close();
        }

        public void Close()
        {
            this.gameObject.SetActive(false);
            if (this.closeAct != null)
                this.closeAct();

            // Replaced after the call so that a second Close hides the screen but does not run the
            // action again.
            this.closeAct = () => { };
        }

        /// <summary>
        /// Carries one result; the three arrays are parallel and indexed by extra-potential slot.
        /// </summary>
        public class ArgData
        {
            public string UnitName;
            public int UnitListID;
            public int Rare;
            public string[] ExPotentialNameAry;
            public string[] ExPotentialDescAry;
            public bool[] IsGetAry;
            public string CloseButtonName;

            public ArgData(string _unitName, int _unitListID, int _rare, string[] _exPotentialNameAry, string[] _exPotentialDescAry, bool[] _isGetAry, string _closeButtonName)
            {
                this.UnitName = _unitName;
                this.UnitListID = _unitListID;

                this.Rare = _rare;
                this.ExPotentialNameAry = _exPotentialNameAry;
                this.ExPotentialDescAry = _exPotentialDescAry;
                this.IsGetAry = _isGetAry;
                this.CloseButtonName = _closeButtonName;
            }
        }
    }
}
