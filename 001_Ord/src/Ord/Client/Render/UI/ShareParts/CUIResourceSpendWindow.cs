/*
 * Extends the base yes/no dialog with title and cost labels. Awake runs the base setup and then
 * finds both labels. Each Open overload calls the base text-only version before filling the title,
 * and shows the cost as a plain integer string (150 becomes "150").
 */
using UnityEngine;

namespace Ord.Client.Render.UI.ShareParts{
public class CUIResourceSpendWindow : CUIYesNoSelect
{
    private UILabel m_TitleLabel;
	private UILabel m_CostLabel;

	void Awake () {
		base.Awake();
        m_TitleLabel = transform.FindChild("Labels/Title").GetComponent<UILabel>();
		m_CostLabel = transform.FindChild("Labels/Cost").GetComponent<UILabel>();
	}
	
	void Update () {
        base.Update();
	}


	public void OpenOk(string title, string text, int cost, System.Action<bool> callback = null, string okText = "") {
		OpenOk(text, callback, okText);
        m_TitleLabel.text = title.ToString();
		m_CostLabel.text = cost.ToString();
	}
	public void OpenYesNo(string title, string text, int cost, System.Action<bool> callback = null, string okText = "", string ngText = "") {
		OpenYesNo(text, callback, okText, ngText);
		m_TitleLabel.text = title.ToString();
		m_CostLabel.text = cost.ToString();
	}
}

}
