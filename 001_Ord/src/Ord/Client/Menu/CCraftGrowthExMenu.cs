/*
 * Lists the Ex potential slots of a crafted unit and drives granting one of them. Setup reads the
 * unit's filled slots and its Ex master record, fills the list items, and marks each one as
 * released, grantable or locked. Clicking an item opens the detail panel. Confirming starts a
 * coroutine that locks input, sends the grant request and waits for the reply. On success it plays
 * the performance, restores input, updates the local unit and points, and calls Setup again to
 * redraw. On failure it shows a message, and closing that message restores input.
 */
using Ord.Common;
using Ord.Client.PlayerData;
using System.Collections;
using System.Collections.Generic;
using Ord.Client.Render;
using Ord.Client.Sound;
using UnityEngine;

namespace Ord.Client.Menu
{
	public class CCraftGrowthExMenu : MonoBehaviour
	{
		[SerializeField]
		private AttachObject attach;
		
		private CCraft craft;
		private CCraftGrowth craftGrowth;
		private CCraftUnit craftUnit;
		private CriAtomExPlayback criPlayBack;

		/// <summary>
		/// Potential ID that marks an Ex slot as unfilled when GetExReleasedLv counts the released
		/// slots.
		/// </summary>
		private static readonly int DefaultPotentialNo = 1;

		/// <summary>
		/// 所持Exポイント
		/// </summary>
		public int MyExp
		{
			// Setup only copies this into the label, so it must already hold the current points
			// when Setup runs; UpdateLocalData lowers it after a grant.
			set;
			get;
		}

		/// <summary>
		/// Built on the first SetItemInfo and reused by every redraw, so the item objects are
		/// instantiated only once.
		/// </summary>
		private List<CCraftGrowthExMenuItem> itemList;

		public void Setup(CCraftUnit _craftUnit, CCraftGrowth _craftGrowth, CCraft _craft)
		{
			this.craft = _craft;
			this.craftUnit = _craftUnit;
			this.craftGrowth = _craftGrowth;

			// The detail panel is hidden on every Setup, including the redraw after a grant.
			attach.DetailMenu.gameObject.SetActive(false);

			attach.ExPointLabel.text = string.Format("{0:#,0}", MyExp);

			SetItemInfo(_craftUnit.m_cUnitData);
		}
			
		private void SetItemInfo(COneUnitDataEx _unitDataEx)
		{
			CPotentialData[] poteDataAry = GetUnitExPoteDataAry(_unitDataEx);

			MExtraPotentialMasterData exPotentialData = null;
			// If no Ex master record matches, the method logs and returns, and the items keep
			// whatever they showed before.
			MExtraPotentialMaster.Instance.TryGetMasterData(_unitDataEx.masterdata.Ex_pote_set, out exPotentialData);
			if(exPotentialData == null){
				CLogMan.Log("Exポテンシャルデータ取得失敗:" + _unitDataEx.masterdata.Ex_pote_set);
				return ;
			}

			// Both arrays run from entry 4 down to entry 1, so index i picks a matching ID and
			// cost.
			int[] exPoteIDAry = GetExPoteIDAryFromExPoteMaster(exPotentialData);
			int[] exNeedExpAry = GetNeedExpAry(exPotentialData);

			int exReleasedLv = GetExReleasedLv(poteDataAry);

			// アイテム生成
			if(itemList == null){
				itemList = CreateItemList(exPoteIDAry.Length);
			}
			// Example: with two filled slots exReleasedLv is 2, so items 0 and 1 are Master, item
			// 2 is GrantOK and item 3 is Grayout. The shown number i+1 is also the slot number
			// sent to the server.
			for(int i = 0 ; i < exPoteIDAry.Length ; i++){
				CCraftGrowthExMenuItem item = itemList[i];
				item.gameObject.SetActive(true);

				CCraftGrowthExMenuItem.eItemState itemState = GetItemState(i, exReleasedLv);
				item.Setup(exPoteIDAry[i], (i+1), itemState, exNeedExpAry[i], OnClickItem);
			}

			// The grid is repositioned after the items are activated, so it lays out only the
			// active ones.
			attach.ItemRoot.Reposition();
		}

		private List<CCraftGrowthExMenuItem> CreateItemList(int num)
		{
			List<CCraftGrowthExMenuItem> itemList = new List<CCraftGrowthExMenuItem>();

			for(int i = 0 ; i < num ; i++){
				var item = CRenderDef.CreateItem<CCraftGrowthExMenuItem>(attach.ItemPrefab, attach.ItemRoot.transform);
				itemList.Add(item);
			}

			return itemList;
		}

		public void OnClickItem(CCraftGrowthExMenuItem _item)
		{
			// Clicks are ignored while a request is running, because OnStartConnect disables this
			// collider.
			if(craftUnit.m_Collider.enabled == false)
				return;
			CSoundMan.Play("SE_c_0002");

			// OK is allowed only on the next grantable slot and only when the points cover the
			// cost; for example, a cost of 500 with 400 points disables it.
			bool isButtonOK = (_item.ItemState == CCraftGrowthExMenuItem.eItemState.GrantOK && _item.NeedExp <= this.MyExp);
			// The slot number is copied into a local variable so the lambda keeps it; the detail
			// panel passes back only the ID and the cost.
			int potentialNo = _item.PoteNo;

			attach.DetailMenu.Setup(_item.PoteID, _item.NeedExp,isButtonOK, (_potentialID,_needExp) => OnCliclGrantOK(_potentialID, _needExp, potentialNo), OnClickGrantCancel);
			attach.DetailMenu.gameObject.SetActive(true);
		}

		public void OnCliclGrantOK(int _exID, int _needExp, int _potentialNo)
		{
			CSoundMan.Play("SE_c_0002");
			StartCoroutine(ExGrowthConnect(craftUnit.m_UniqueID, _exID, _potentialNo, _needExp));
		}

		public void OnClickGrantCancel()
		{
			CSoundMan.Play("SE_c_0003");
		
			attach.ModeSelect.ButtonEnabled(true);
		}

		//* 送信時の準備
		private void OnStartConnect()
		{
			// These three changes lock input during the request; OnFinishConnect undoes them on
			// success, and it also runs when the failure message closes.
			craft.m_bConnect = true;
			craftUnit.m_Collider.enabled = false;

			attach.ModeSelect.ButtonEnabled(false);
		}

		private IEnumerator ExGrowthConnect(int _unitUniqueID, int _poteID, int _potentialNo, int _needExp)
		{
			OnStartConnect();

			CLogMan.Log(string.Format("UniqueID:{0} potentialNo:{1}", _unitUniqueID, _potentialNo));
			CCLConnect.Instance.ConnectCraftAddExtraPotential(_unitUniqueID, _potentialNo);
			// Polls once per frame until the connection is no longer online, which marks the end
			// of the request.
			while(CCLConnect.Instance.IsOnline)
				yield return null ;

			// 通信エラー
			if(CCLConnect.Instance.m_bConnectError){
				DispFailText();
				yield break;
			}

			// 拡張以外のエラー
			var result = CCLConnect.Listener.ResultOfAddExtraPotential.add_result;
			CLogMan.Log(string.Format("Ex追加結果:{0}", result));
			// Any add_result other than 0 is treated as a failure, even when the connection itself
			// succeeded.
			if(result != 0){
				DispFailText();
				yield break;
			}

			// ポテンシャル名の取得
			var poteName = GetPotentialName(_poteID);

			// 成功表示の演出
			var playPerform = craftGrowth.PlayPerformance(poteName, CCraftGrowthPotentialModeSelect.DispMode.Ex, (CriAtomExPlayback _obj) => {});
			// The performance is advanced one step per frame, so input stays locked until it ends.
			while(playPerform.MoveNext())
				yield return null;

			OnFinishConnect();

			//----------------------

			// ローカルデータ更新
			UpdateLocalData(craftUnit, _poteID, _potentialNo, _needExp);
			Setup(craftUnit, craftGrowth, craft);
		}

		private void UpdateLocalData(CCraftUnit _craftUnit, int _exPotentialID, int _potentialNo, int _needExp)
		{
			CLogMan.Log(string.Format("exID:{0} No:{1}", _exPotentialID, _potentialNo));
			// The grant is stored under the slot number, and UnitSet then reapplies the changed
			// data to the unit.
			_craftUnit.m_cUnitData.SetExtraPotential(_potentialNo, _exPotentialID);
			_craftUnit.UnitSet(_craftUnit.m_cUnitData);
			this.MyExp -= _needExp;
		}

		//* 送信終了時、成功・失敗の共通処理
		private void OnFinishConnect()
		{
			craft.m_bConnect = false;
			craftUnit.m_Collider.enabled = true;

			attach.ModeSelect.ButtonEnabled(true);
		}

		private void DispFailText()
		{
			// fコードリスト 移行中 
			var message = TextManager.Instance.GetText(eTEXT.WARRING_MESSAGE, 5);

			//* キー操作：両方の場合でタッチ操作可に強制復旧
			CUIYesNoOkWindow.Instance.OpenOk(message, (bool _isYes) => OnFinishConnect());
		}

		/// <summary>
		/// Compares the item index with the number of released slots: equal means grantable, lower
		/// means already released, higher means locked.
		/// </summary>
		private CCraftGrowthExMenuItem.eItemState GetItemState(int _index, int _exReleasedLv)
		{
			if(_index == _exReleasedLv )
				return CCraftGrowthExMenuItem.eItemState.GrantOK;
			else if(_index < _exReleasedLv)
				return CCraftGrowthExMenuItem.eItemState.Master;
			else
				return CCraftGrowthExMenuItem.eItemState.Grayout;
		}

		/// <summary>
		/// Only the count of these four potentials (indexes 0, 9, 10 and 11) that differ from
		/// DefaultPotentialNo is used here.
		/// </summary>
		private CPotentialData[] GetUnitExPoteDataAry(COneUnitDataEx _unitDataEx)
		{
			return new CPotentialData[]{
				_unitDataEx.Potential[0],
				_unitDataEx.Potential[9],
				_unitDataEx.Potential[10],
				_unitDataEx.Potential[11]
			};
		}

		/// <summary>
		/// Returns the index of the ID in the array, or 0 when it is absent, which matches the
		/// result for the first element.
		/// </summary>
		public static int GetPotentialNo(int[] _exPoteIDAry, int _exPoteID)
		{
			for(int i = 0 ; i < _exPoteIDAry.Length ; i++){
				if(_exPoteIDAry[i] == _exPoteID)
					return i;
			}
			return 0;
		}

		private static int GetExReleasedLv(CPotentialData[] _poteDatAry)
		{
			int result = 0;
			for(int i = 0 ; i < _poteDatAry.Length ; i++){
				if(_poteDatAry[i].ID != DefaultPotentialNo)
					result++;
			}
			return result;
		}

		/// <summary>
		/// Uses the same 4-to-1 order as GetExPoteIDAryFromExPoteMaster, so each cost lines up with
		/// its potential.
		/// </summary>
		private static int[] GetNeedExpAry(MExtraPotentialMasterData _master)
		{
			return new int[]{
				_master.Unlock_expoint_4,
				_master.Unlock_expoint_3,
				_master.Unlock_expoint_2,
				_master.Unlock_expoint_1
			};
		}

		/// <summary>
		/// Fills the localized name template with three master values; returns an empty string when
		/// the ID has no master record. The detail panel also calls this.
		/// </summary>
		public static string GetPotentialName(int _potentialID)
		{
			MPotentialMasterData mPotentialMasterData = null;
			if (MPotentialMaster.Instance.TryGetMasterData(_potentialID, out mPotentialMasterData))
			{
				return string.Format(
					TextManager.Instance.GetText(	eTEXT.POTE,
					                           		mPotentialMasterData.Potential_name),
						                       		mPotentialMasterData.Potential_number_ability,
						                       		mPotentialMasterData.Targe_numeric_value_max_p,
						                       		mPotentialMasterData.Targe_numeric_value_min_p);
			}
			return string.Empty;
		}

		/// <summary>
		/// Works like GetPotentialName but uses the effect template and Potential_info.
		/// </summary>
		public static string GetPotentialDesc(int _potentialID)
		{
			MPotentialMasterData mPotentialMasterData = null;
			if (MPotentialMaster.Instance.TryGetMasterData(_potentialID, out mPotentialMasterData))
			{
				return string.Format(
					TextManager.Instance.GetText(	eTEXT.POTE_EFFECT,
					                          		mPotentialMasterData.Potential_info),
					                          		mPotentialMasterData.Potential_number_ability,
					                          		mPotentialMasterData.Targe_numeric_value_max_p,
					                          		mPotentialMasterData.Targe_numeric_value_min_p);
			}
			return string.Empty;
		}

		private static int[] GetExPoteIDAryFromExPoteMaster(MExtraPotentialMasterData data)
		{
			return new int[]{
				data.Ex_potential_4,
				data.Ex_potential_3,

				data.Ex_potential_2,
				data.Ex_potential_1
			};
		}

		[System.Serializable]
		public class AttachObject
		{
			public CCraftGrowthPotentialModeSelect ModeSelect;
			public CCraftGrowthExDetail DetailMenu;
			public UILabel ExPointLabel;
			public UIGrid ItemRoot;
			public GameObject ItemPrefab;
		}
	}
}
