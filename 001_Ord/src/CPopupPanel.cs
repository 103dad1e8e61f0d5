using UnityEngine;

/// <summary>
/// Shows and hides the child "Popup" with a message.
/// </summary>
public class CPopupPanel : MonoBehaviour {
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// The text is set before activating so the popup never shows stale text.
    /// </summary>
    public void Popup(string text)
    {
        transform.FindChild("Popup/Label").GetComponent<UILabel>().text = text;
        transform.FindChild("Popup").gameObject.SetActive(true);
    }
    public void Off()
    {
        transform.FindChild("Popup").gameObject.SetActive(false);
    }
}
