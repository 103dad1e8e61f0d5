/*
 * Shows the unit training screen. OnBind shows the header with Help, Home and Back and locks
 * camera movement. InitStartUpdate applies server data through CUnitTrainingData and then
 * initializes the CUnitTraining on the first loaded prefab. OnSeparate finalizes that component
 * before the base teardown.
 */
namespace Ord.Client.Menu {

using Ord;
using Ord.Common;

using Ord.Client.Sound;
using Ord.Client.Render;
using Ord.Client.PlayerData;
using Ord.Client.Network;
using Ord.Client.Render.UI;
using Ord.Client.Render.UI.SharePanel;
using Ord.Client.Render.UI.MenuParts;
using Ord.Client.Render.UI.SystemPanel;
using Ord.Component;


[OrdMenuResist("CSect_UnitTraining")]
public class CSect_UnitTraining : CSect_Base
{
	private CUnitTraining m_cUnitTraining;
	
	public CSect_UnitTraining()
	{
		
	}
	
	protected override void GUITable()
	{
		// Back and Home list Sect_MainMenu as their argument, but the handlers ignore it: Back
		// goes to CSect_CollectionMenu and Home goes to the main menu.
		m_pData = new CUIPartsData[]{
			new CUIPartsData(	CTrs.T("戻る")			,	"BackButton"	,	"OnClickJumpSectBack"						,	CSect_Base.Sect_MainMenu),
			new CUIPartsData(	CTrs.T("ヘルプ")		,	"HelpButton"	,	"OnClickUnitTrainingHelp"					,	null),
			new CUIPartsData(	CTrs.T("ホーム")		,	"HomeButton"	,	"OnClickJumpSectBackHome"					,	CSect_Base.Sect_MainMenu),
		};
	}
	
    public override string Caption()
    {
    	string tmp = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 553);
    	return CTrs.T(tmp);
    }
    
	public override string[] MyPrefabName()
	{
		return new string[]{"MenuPanel/UnitHonour"};
	}
    
	//────────────────────────────
	//!	@brief		初期化処理入り口
	//─────────────────────────────
	public override void OnBind()
	{
		base.OnBind();
		
		CMenuMan.Header.RootObj.SetActive(true);
		CMenuMan.Header.HelpButton.SetActive(true);

		
		CMenuMan.Instance.ViewController.SetCameraCanMoveFlag(false);
		CMenuMan.Header.HomeButton.SetActive(true);
		CMenuMan.Header.BackButton.SetActive(true);
	}
    
	private void InitializeUnitTraining()
	{
		// 今の所、サーバから受け取った更新前のデータ(CUnitTrainingData.Instance)と
		// 更新後のデータ(CUnitTraining.Instance.m_myDatas)の2つを持ってる
		if (CUnitTrainingData.Instance != null) {
			// Runs before CUnitTraining.Initialize below. If the instance is missing, only a log
			// line is written and initialization still proceeds.
			CUnitTrainingData.Instance.ReflectServerData();
		}
		else {
			CLogMan.Log("通らないはずだが念のため");
		}
		
		m_cUnitTraining = m_oMyPrefabs[0].GetComponent<CUnitTraining>() as CUnitTraining;
		m_cUnitTraining.Initialize();
	}
    
	/// <summary>
	/// Does nothing until InitStartUpdate has run; m_cUnitTraining is null before it.
	/// </summary>
	private void FinalizeUnitTraining()
	{
		if (m_cUnitTraining != null) {
			m_cUnitTraining.FinalizeTraining();
		}
	}
	
	public override void OnSeparate()
	{
		// Finalized before base.OnSeparate runs.
		FinalizeUnitTraining();
		
		base.OnSeparate();
	}
    
	public override void Update()
	{
		base.Update();
	}
    
	public void OnClickJumpSectBack(string sectName)
	{
		OnClickJumpSect("CSect_CollectionMenu");
	}
    
	public void OnClickJumpSectBackHome(string sectName)
	{
		OnClickJumpSect(CSect_Base.Sect_MainMenu);
	}
	
	public void OnClickUnitTrainingHelp()
	{
		CTutorial.Instance.StartPlaymakerFSM("UnitLevelHelp", null, true, true);
	}
    
	protected override void InitStartUpdate()
	{
		base.InitStartUpdate();
		InitializeUnitTraining();
	}
}
}
