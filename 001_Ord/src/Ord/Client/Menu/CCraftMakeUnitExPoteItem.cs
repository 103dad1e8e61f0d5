/*
 * Displays one Ex potential entry for unit making. Setup fills the localized name and description
 * from the potential master data, darkens the entry when it is not owned, and marks test entries.
 * The static helpers follow the unit list, unit and Ex potential master tables to decide whether a
 * potential is the unit's first Ex potential.
 */
using Ord.Common;
using UnityEngine;

namespace Ord.Client.Menu
{
	public class CCraftMakeUnitExPoteItem : MonoBehaviour
	{
		[SerializeField]
		[Header("参照オブジェクト設定 ※触らない")]
		private AttachObject attach;

		public void Setup(int _unitListID, MPotentialMasterData _mpoteData, bool isGet, bool _isPesude = false)
		{
			// The labels are shown again first, in case ChangeEnableContent(false) hid them
			// earlier.
			ChangeEnableContent(true);

			attach.NameLabel.text = string.Format(
				TextManager.Instance.GetText(eTEXT.POTE, _mpoteData.Potential_name)
					                                          	, _mpoteData.Potential_number_ability
					                                          	, _mpoteData.Targe_numeric_value_max_p
					                                          	, _mpoteData.Targe_numeric_value_min_p);
			attach.DescriptionLabel.text = string.Format(
				TextManager.Instance.GetText(eTEXT.POTE_EFFECT, _mpoteData.Potential_info)
					                                          	, _mpoteData.Potential_number_ability
					                                          	, _mpoteData.Targe_numeric_value_max_p
					                                          	, _mpoteData.Targe_numeric_value_min_p);

			// The black cover is shown when the potential is not owned.
			attach.BlackSprite.gameObject.SetActive(!isGet);

			if(_isPesude){
				// The suffix is added after formatting, so it appears after the finished name.
				attach.NameLabel.text += "(テスト)";
			}
		}
		public void ChangeEnableContent(bool enabled){
			attach.DescriptionLabel.gameObject.SetActive(enabled);
			attach.NameLabel.gameObject.SetActive(enabled);
		}

		/// <summary>
		/// Returns false if any of the three lookups fails; otherwise returns true only when the ID
		/// equals Ex_potential_1 of the unit's Ex set.
		/// </summary>
		public static bool IsRareExPotential(int unitListID, int potentialID)
		{
			MUnitListMasterData munitListData ;
			MUnitListMaster.Instance.TryGetMasterData( unitListID , out munitListData );

			if( munitListData == null ) return false;

			MUnitMasterData munitData;
			MUnitMaster.Instance.TryGetMasterData( munitListData.Id_from_unit_status , out munitData );
			if( munitData == null ) return false;

			MExtraPotentialMasterData extraPotentialData = null;
			MExtraPotentialMaster.Instance.TryGetMasterData( munitData.Ex_pote_set , out extraPotentialData );
			if (extraPotentialData == null) return false;

			// 1枚目であればレアカラー
			return potentialID == extraPotentialData.Ex_potential_1;
		}
			
		/// <summary>
		/// Returns white, or the red (255, 64, 0) when IsRareExPotential holds.
		/// </summary>
		private static Color32 GetTextColor(int unitListID, int potentialID)
		{
			var result = new Color32(255, 255, 255, 255);// 白

			// レアカラーにする条件
			if(IsRareExPotential(unitListID, potentialID)){
				result = new Color32(255, 64, 0, 255);// 赤
			}

			return result;
		}


		[System.Serializable]
		public class AttachObject
		{
			public UILabel NameLabel;
			public UILabel DescriptionLabel;
			public UISprite BlackSprite;
		}
	}
}
