/*
 * One entry in the title list, set up by the table through SetNameID, SetFunc, SetLongPressFunc
 * and the m_cCollelctionAnotherName field. A tap forwards the stored id to ChangeNowName. A long
 * press shows the title text in the explanation window and disables the Base button. Release
 * closes the window and raises m_bButtonEnableFlag, which Update turns back into an enabled button
 * on the next frame.
 */
namespace Ord.Client.Menu
{
using UnityEngine;


using Ord;
using Ord.Common;

using Ord.Client.Sound;
using Ord.Client.Render;
using Ord.Client.Render.UI;
using Ord.Client.Render.UI.SharePanel;
using Ord.Client.Render.UI.MenuParts;
using Ord.Client.PlayerData;
using Ord.Component;
using Ord.Client.Render.UI.SystemPanel;

public class CCollectionAnotherNameIcon : MonoBehaviour {
	public CCollectionAnotherName m_cCollelctionAnotherName;
	
	private int					m_nameID;
	
	/// <summary>
	/// One-shot request consumed by Update, so the button is re-enabled once per release.
	/// </summary>
	private bool				m_bButtonEnableFlag;
	
	public void SetNameID(int x)
	{
		m_nameID = x;
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
		if(m_bButtonEnableFlag == true)
		{
			// デフォ値が切ってるからtrue
			this.transform.FindChild("Base").GetComponent<UIButton>().enabled = true;
			m_bButtonEnableFlag = false;
		}
		
	}
	
	public void SetFunc()
	{
		(this.GetComponent<CLabelSprite>() as CLabelSprite).SetFunc(new EventDelegate.Callback(ChangeAnotherName));
	}
	
	private void ViewObjective()
	{
		MPlayerTitleMasterData data;
		MPlayerTitleMaster.Instance.TryGetMasterData(m_nameID, out data);
		string text = TextManager.Instance.GetText(eTEXT.PLAYER_NAME_TITLE, data.ID);
		
		// 会話窓のように常に最前面で表示されるように
		CUIExplanationWindow.Instance.Open(text, "");
		
		this.transform.FindChild("Base").GetComponent<UIButton>().enabled = false;
	}
	
	private void HideObjective()
	{
		m_bButtonEnableFlag = true;
		
		CUIExplanationWindow.Instance.Close();
	}
	
	
	public void SetLongPressFunc()
	{
		this.transform.FindChild("Base").GetComponent<CLongPressFunction>().SetLongPressFunc(new CLongPressFunction.LongPressFunc(ViewObjective));
		this.transform.FindChild("Base").GetComponent<CLongPressFunction>().SetReleaseFunc(new CLongPressFunction.LongPressFunc(HideObjective));
	}
	
	private void ChangeAnotherName()
	{
		m_cCollelctionAnotherName.ChangeNowName(m_nameID);
	}
}
}
