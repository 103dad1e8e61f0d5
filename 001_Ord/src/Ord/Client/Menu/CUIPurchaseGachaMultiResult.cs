/*
 * Shows a scrollable grid of gacha results, one item per entry, and keeps the OK button locked
 * until a short countdown ends. Setup destroys any earlier items and spawns a fresh item per
 * ArgData under the grid. It then repositions the grid and rewinds the scroll view so the list
 * starts at its top. A CCountDownTimer, ticked from Update, re-enables the OK button once
 * CloseButtonEnableTime has passed, and OnClickOK hides the panel and runs the close action given
 * to Setup. CCountDownTimer is a one-shot countdown that fires its action once per Reset.
 */
using Ord.Client.Render;
using Ord.Common;
using UnityEngine;
namespace Ord.Client.Menu
{
    public class CUIPurchaseGachaMultiResult : MonoBehaviour
    {
        [System.Serializable]
        public class AttachObject
        {
            public GameObject ItemPrefab;
            public UIGrid ItemRoot;
            public UIButton OKButton;
            public UIScrollView ItemScrollView;
        }
        [SerializeField]
        private AttachObject attach;

        private System.Action closeAct;
        private CCountDownTimer buttonWaitTimer;
        /// <summary>
        /// Holds the items spawned by the last Setup so that Clear can destroy them before the next
        /// batch is built.
        /// </summary>
        private System.Collections.Generic.List<CUIPurchaseGachaMultiResultItem> itemList;

        private void Update()
        {
            if (this.buttonWaitTimer != null)
                this.buttonWaitTimer.Update();
        }

        public void Setup(CUIPurchaseGachaResult.ArgData[] _dataAry, System.Action _closeAct)
        {
            if (this.itemList == null)
                this.itemList = new System.Collections.Generic.List<CUIPurchaseGachaMultiResultItem>();

            this.gameObject.SetActive(true);

            this.closeAct = _closeAct;

            // Clearing before CreateItem keeps items from an earlier Setup from piling up in the
            // grid.
            this.Clear();

            this.CreateItem(this.attach.ItemPrefab, this.attach.ItemRoot, _dataAry);

            // The timer is built once and reused; later calls only Reset it, and its callback
            // still targets this panel's OK button.
            if (this.buttonWaitTimer == null)
                this.buttonWaitTimer = new CCountDownTimer(CUIPurchaseGachaResult.CloseButtonEnableTime, () => { this.attach.OKButton.isEnabled = true; });

            this.buttonWaitTimer.Reset();
            // Disabled after Reset so the button stays locked for the full countdown, which the
            // timer callback then undoes.
            this.attach.OKButton.isEnabled = false;
        }

        private void CreateItem(GameObject _itemPrefab, UIGrid itemRoot, CUIPurchaseGachaResult.ArgData[] _dataAry)
        {
            for (int i = 0; i < _dataAry.Length; i++)
            {
                CUIPurchaseGachaMultiResultItem createdItem = CRenderDef.CreateItem<CUIPurchaseGachaMultiResultItem>(_itemPrefab, itemRoot.transform);

                createdItem.gameObject.SetActive(true);
                createdItem.Setup(_dataAry[i]);
                this.itemList.Add(createdItem);
            }
            this.attach.ItemRoot.Reposition();
            this.attach.ItemScrollView.ResetPosition();
        }

        public void Clear()
        {
            CRenderDef.DestroyObjectList<CUIPurchaseGachaMultiResultItem>(this.itemList);
        }

        public void OnClickOK()
        {
            this.gameObject.SetActive(false);
            // Setup must have run first, since closeAct is only assigned there.
            this.closeAct();
        }

        private void EnableCollider(bool _enabled)
        {
            for (int i = 0; i < this.itemList.Count; i++)
                this.itemList[i].EnableCollider(_enabled);
        }
    }

    public class CCountDownTimer
    {
        private float countTimer;
        private float countSec;
        private System.Action action;

        public CCountDownTimer(float _countSec, System.Action _action)
        {
            Setup(_countSec, _action);
        }

        public void Setup(float _countSec, System.Action _action)
        {
            // Both the live counter and the restart value are set, so Reset later restores this
            // same duration.
            this.countTimer = this.countSec = _countSec;
            this.action = _action;
        }

        public void Reset()
        {
            this.countTimer = this.countSec;
        }

        /// <summary>
        /// Counts down by frame time and fires the action on the frame the remaining time first
        /// drops below zero. After that, the early return keeps it from firing again until Reset.
        /// Example: with 1.0 s and 0.016 s frames, it fires on the 63rd Update.
        /// </summary>
        public void Update()
        {
            if (this.countTimer < 0.0f)
                return;

            this.countTimer -= Time.deltaTime;

            if (this.countTimer < 0.0f)
                this.action();
        }
    }
}
