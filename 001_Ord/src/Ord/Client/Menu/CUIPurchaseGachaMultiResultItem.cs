/*
 * Fills one entry of the multi-result list: a unit card shown through a shared detail item, plus a
 * label summarizing how many extra potentials were obtained. Setup turns the entry's got-flags
 * into an ID array via CreateGetExIDAry, which the single-result screen also calls, and passes
 * that array to the detail item as a card reward.
 */
using Ord.Common;
using UnityEngine;

namespace Ord.Client.Menu
{
    public class CUIPurchaseGachaMultiResultItem : MonoBehaviour
    {
        [System.Serializable]
        public class AttachObject
        {
            public CUIPurchaseItemStorePackDetailItem DetailItem;
            public UILabel ExLabel;
        }
        [SerializeField]
        private AttachObject attach;

        private CUIPurchaseGachaResult.ArgData data;

        public void Setup(CUIPurchaseGachaResult.ArgData _argData)
        {
            this.data = _argData;

            byte[] exIDAry = CreateGetExIDAry(_argData.UnitListID, _argData.IsGetAry);

            CUIPurchaseItemStorePackDetailItem.ArgData unitArgData = new CUIPurchaseItemStorePackDetailItem.ArgData(
                Ord.Common.Enum.eREWARD_CATEGORY.CARD, _argData.UnitListID, 1, _argData.Rare, exIDAry, Render.UI.SharePanel.CUIUnitDetails.eDETAILSTYPE.GACHA_RESULT);

            this.attach.DetailItem.Setup(unitArgData);

            this.attach.ExLabel.text = this.GetExString(_argData.IsGetAry);
        }

        /// <summary>
        /// Counts the true flags and picks the label by count. A count of 1 to 3 gives plain "Ex"
        /// plus the number text, and 4 wraps it in NGUI color tags, red then back to white. A count
        /// of 0, or any other count, leaves the label empty.
        /// </summary>
        private string GetExString(bool[] _getAry)
        {
            int getCount = 0;
            for (int i = 0; i < _getAry.Length; i++)
            {
                if (_getAry[i])
                    getCount++;
            }


            string result = string.Empty;
            string num = CUnitStoneUtil.GetExNoString(getCount);
            switch (getCount)
            {
                case 1:
                case 2:
                case 3:
                    result = string.Format("Ex{0}", num);
                    break;
                case 4:
                    result = string.Format("[FF0000]Ex{0}[FFFFFF]", num);
                    break;
            }
            return result;
        }
        
        public void EnableCollider(bool _enabled)
        {
            this.attach.DetailItem.EnableCollider(_enabled);
        }

        /// <summary>
        /// Pairs each extra-potential ID from the unit's master data with the got-flag at the same
        /// index. An obtained ID is kept, narrowed to a byte, and anything else becomes 0. Example:
        /// IDs {5, 9, 12} with flags {true, false, true} give {5, 0, 12}. _isGetAry needs at least
        /// as many entries as the master data gives IDs.
        /// </summary>
        public static byte[] CreateGetExIDAry(int _unitListID, bool[] _isGetAry)
        {
            MExtraPotentialMasterData exPoteMst = CPurchaseItemStorePackUtil.GetExPotentialMasterData(_unitListID);
            int[] exIDAry = CPurchaseItemStorePackUtil.GetExPoteIDAryFromExPoteMaster(exPoteMst);
            byte[] result = new byte[exIDAry.Length];

            for (int i = 0; i < result.Length; i++)
                result[i] = _isGetAry[i] ? (byte)exIDAry[i] : (byte)0;

            return result;
        }
    }
}
