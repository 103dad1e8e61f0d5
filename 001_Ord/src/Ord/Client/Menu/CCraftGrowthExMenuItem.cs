/*
 * One row of the Ex potential list. Setup stores the slot's ID, number, state and cost for the
 * parent menu to read back through the properties, sets the icon and labels, and shows the
 * released marker or the grey cover according to the state. OnClick passes the item itself to the
 * stored callback.
 */
using UnityEngine;
using Ord.Common;

namespace Ord.Client.Menu
{
	public class CCraftGrowthExMenuItem : MonoBehaviour
	{
		[SerializeField]
		private AttachObject attach;

		private int poteID;
		private int potentialNo;
		private eItemState itemState;
		private int needExp;
		private System.Action<CCraftGrowthExMenuItem> onClickAct;

		public int PoteID{ get { return poteID;} }
		public int PoteNo{ get { return potentialNo;} }
		public eItemState ItemState{ get { return itemState;} }
		public int NeedExp{ get { return needExp;} }

		/// <summary>
		/// Slot number 4 gets its labels drawn in red.
		/// </summary>
		private static readonly int Ex4 = 4;

		public void Setup(int _potentialID, int _potentialNo, eItemState _itemState, int _needExp, System.Action<CCraftGrowthExMenuItem> _onClickItemAct)
		{
			this.poteID = _potentialID;
			this.potentialNo = _potentialNo;
			this.needExp = _needExp;

			//* ポテンシャルマスター取得
			this.itemState = _itemState;
			MPotentialMasterData mPotentialMasterData = null;
			// The icon changes only when a master record exists and its icon is not "none";
			// otherwise the texture is left as it was.
			if (MPotentialMaster.Instance.TryGetMasterData(poteID, out mPotentialMasterData) && mPotentialMasterData.Potential_icon != "none")
			{
				Render.CRenderDef.SetUITexture(attach.IconTex, mPotentialMasterData.Potential_icon, mPotentialMasterData.Potential_icon);
			}

  		 	// ポテンシャル関わらず一応入れておいて
			attach.NeedExpLabel.text = string.Format("{0:#,0}", _needExp);

			//*書式変更　20150430
			if(potentialNo != Ex4)
				attach.ExNoLabel.text = CUnitStoneUtil.GetExNoString(potentialNo);
			else
			{
				attach.ExLabel.color = Color.red;
				attach.ExNoLabel.effectColor = Color.red;
				attach.ExNoLabel.color = Color.red;
				attach.ExNoLabel.effectColor = Color.red;
				attach.ExNoLabel.text = CUnitStoneUtil.GetExNoString(potentialNo);
			}

			// At most one of the two is shown; a GrantOK item shows neither the marker nor the
			// grey cover.
			attach.ReleaseObject.SetActive(itemState == eItemState.Master);
			attach.GrayOutSprite.gameObject.SetActive(itemState == eItemState.Grayout);

			onClickAct = _onClickItemAct;
		}

		public void OnClick()
		{
			onClickAct(this);
		}

		public enum eItemState
		{
			Grayout,
			Master,
			GrantOK,
		}

		[System.Serializable]
		public class AttachObject
		{
			public UITexture IconTex;
			public UILabel NeedExpLabel;
			public UILabel ExNoLabel;
			public UILabel ExLabel;
			public UISprite GrayOutSprite;
			public GameObject ReleaseObject;
		}
	}
}
