// The main scene's blank objects for the home town's social menus: collection, my page, face icon,
// item box, messages, player page and search, rivals (what only their art would hold).
using UnityEngine;

namespace OrdHost
{
	public static partial class COrdHost
	{
		/// <summary>
		/// The panels of the social menus under the menu's GUI root, hidden until their sections show them.
		/// </summary>
		private static void MakeSocial( GameObject oGUI )
		{
			MakeTroopsUnitStones( oGUI );
			MakeUnitDetails( oGUI );
			MakeAnotherName( oGUI );
			// The player's face icon in the town's head holds the blank base card until the icon's art loads.
			oGUI.transform.Find( "MenuPanel/HomeTown/UI_Hometown_head/FaceIcon/Texture" ).GetComponent<UITexture>().mainTexture = new Texture2D() { name = "crd_base" };
			foreach( string sPanel in new string[]{ "MenuPanel/AnotherName", "SharePartsPanel/ExplanationWindow" } )
			{
				oGUI.transform.Find( sPanel ).gameObject.SetActive( false );
			}
		}

		/// <summary>
		/// The another-name (title) collection: the count, the current title, the table with its template
		/// entry and scroll bar; and the explanation window a long press opens.
		/// </summary>
		private static void MakeAnotherName( GameObject oGUI )
		{
			string sRoot = "MenuPanel/AnotherName/UI_Hometown_SecondName/";
			MakeAll( oGUI,
				sRoot + "GetNum/Label: UILabel",
				sRoot + "GetNum: CLabelSprite",
				sRoot + "NowName/Label: UILabel",
				sRoot + "Table/ScrollBarHeight_Base: UIScrollBar",
				sRoot + "Table/ScrollView/Scroll/ScrollView: UISprite UIDragScrollView",
				sRoot + "Table/ScrollView/Scroll: UIPanel UIScrollView",
				sRoot + "Table/ScrollView/AnotherName/Label: UILabel",
				sRoot + "Table/ScrollView/AnotherName/Base: UIButton CLongPressFunction UIDragScrollView",
				sRoot + "Table/ScrollView/AnotherName: CLabelSprite CCollectionAnotherNameIcon",
				sRoot + "Table/ScrollView: UISprite CCollectionAnotherNameTable",
				"MenuPanel/AnotherName: CCollectionAnotherName",
				"SharePartsPanel/ExplanationWindow/UI_ExplanationWindow/Frame/Explanation: UILabel",
				"SharePartsPanel/ExplanationWindow/UI_ExplanationWindow/Frame/Title: UILabel",
				"SharePartsPanel/ExplanationWindow: CUIExplanationWindow" );
			// The entry the table copies for each title.
			oGUI.transform.Find( sRoot + "Table/ScrollView/AnotherName" ).gameObject.SetActive( false );
		}

		/// <summary>The fifteen unit stones of the troop panel the player page shows.</summary>
		private static void MakeTroopsUnitStones( GameObject oGUI )
		{
			for( int i = 0; i < 15; i++ )
			{
				string sStone = "SharePartsPanel/TroopsUnit/UI_TroopsUnit/UnitStone/" + i;
				MakeAll( oGUI,
					sStone + "/Unit_CostLabel: UILabel",
					sStone + "/Unit_Illust: UITexture",
					sStone + "/Unit_Frame: UISprite",
					sStone + "/GodLV/Label: UILabel",
					sStone + "/Potential/Label: UILabel",
					sStone + ": CTroopsUnitDispStone CUIEffectAssetBundle" );
			}
		}

		/// <summary>The unit details window (hidden): status, potentials, frames and arrows.</summary>
		private static void MakeUnitDetails( GameObject oGUI )
		{
			string sDetails = "SharePartsPanel/UnitDetails/UI_Unit_details/Details/";
			MakeAll( oGUI,
				"SharePartsPanel/UnitDetails/UI_Unit_details/gray: UIButton BoxCollider",
				"SharePartsPanel/UnitDetails/UI_Unit_details/Effect: CUIEffectAssetBundle",
				"SharePartsPanel/UnitDetails/UI_Unit_details/Details: UIButton SpringPosition",
				sDetails + "Family/Label: UILabel",
				sDetails + "Potential/Potential_Details: UILabel",
				sDetails + "BaseStatus/Lock: UIButton",
				sDetails + "BaseStatus/num_Attack/Label: UILabel",
				sDetails + "BaseStatus/num_Attack/BonusLabel: UILabel",
				sDetails + "BaseStatus/num_HP/Label: UILabel",
				sDetails + "BaseStatus/num_HP/BonusLabel: UILabel",
				sDetails + "BaseStatus/num_Potential/Label: UILabel",
				sDetails + "BaseStatus/num_Potential/NumberLabel: UILabel",
				sDetails + "BaseStatus/UnitName: UISprite",
				sDetails + "BaseStatus/UnitName/Label: UILabel",
				sDetails + "BaseStatus/SkillExplanation/Frame/Unit_CoolTimeLabel: UILabel",
				sDetails + "BaseStatus/SkillExplanation/Explanation/SkillName: UILabel",
				sDetails + "BaseStatus/SkillExplanation/Explanation/SkillExplanation: UILabel",
				sDetails + "BaseStatus/SkillExplanation/Explanation/SkillIcon: UITexture",
				sDetails + "BaseStatus/GodLV/Label: UILabel",
				sDetails + "IllustTexture: UITexture",
				sDetails + "Cost/Cost1: UISprite",
				sDetails + "Cost/Cost10: UISprite",
				sDetails + "TypeLabel/Label: UILabel",
				sDetails + "MoveArrow/Up: UIButton",
				sDetails + "MoveArrow/Below: UIButton",
				sDetails + "MoveArrow/Left: UIButton",
				sDetails + "MoveArrow/Right: UIButton",
				sDetails + "Potential2/Potential/Potential_Details: UILabel",
				sDetails + "Potential2/ExPotential/Potential_Details: UILabel" );
			for( int i = 1; i <= 12; i++ )
			{
				string sPotential = sDetails + "Potential/Texture_" + i.ToString( "00" );
				MakeAll( oGUI, sPotential + "/Initial", sPotential + "/Ex", sPotential + "/Lv/Label: UILabel", sPotential + "/Detail_" + i.ToString( "00" ) );
			}
			for( int i = 1; i <= 8; i++ )
			{
				string sGroup = sDetails + "Potential2/" + ( ( i <= 3 ) ? "Potential" : "ExPotential" );
				MakeAll( oGUI, sGroup + "/Texture_0" + i, sGroup + "/Detail_0" + i + ": UISprite" );
			}
			// The three frames are textured meshes (a blank material each).
			foreach( string sFrame in new string[]{ "RangeFrame", "SupportFrame", "AttackFrame" } )
			{
				MeshRenderer cRenderer = Make( oGUI, sDetails + sFrame, typeof( MeshRenderer ) ).GetComponent<MeshRenderer>();
				cRenderer.sharedMaterials = new Material[]{ new Material( (Shader)null ) };
			}
			MakeAll( oGUI, "SharePartsPanel/UnitDetails: UIPanel CUIUnitDetails" );
			oGUI.transform.Find( "SharePartsPanel/UnitDetails" ).gameObject.SetActive( false );
		}
	}
}
