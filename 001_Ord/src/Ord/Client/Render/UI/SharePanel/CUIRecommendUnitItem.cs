/*
 * Shows one recommended unit. Setup looks up the unit's master data and only on success fills the
 * unit display and name label; an unknown ID leaves the item unchanged.
 */
using UnityEngine;
using Ord.Common;
namespace Ord.Client.Render.UI.SharePanel
{
	/// <summary>
	/// おすすめユニットパネルのアイテム
	/// </summary>
	public class CUIRecommendUnitItem : MonoBehaviour
	{
		[System.Serializable]
		public class AttachObject
		{
			public CUIUnitDisp UnitDisp;
			public UILabel NameLabel;
		}

		[SerializeField]
		AttachObject attach;

		public void Setup(int _unitListID)
		{
			MUnitListMasterData unitListMst = null;
			if (MUnitListMaster.Instance.TryGetMasterData(_unitListID, out unitListMst))
			{
				attach.UnitDisp.SetUnitInfo(_unitListID, CUIUnitDetails.eDETAILSTYPE.PURCHASE_STORE, null);
				attach.NameLabel.text = TextManager.Instance.GetText(eTEXT.UNIT_NAME, unitListMst.ID);
			}
		}
	}
}
