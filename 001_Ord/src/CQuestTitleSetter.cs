using UnityEngine;

/// <summary>
/// クエストタイトル用 タイトル設定クラス
/// </summary>
public class CQuestTitleSetter : MonoBehaviour 
{
	void Start () 
	{
	}

	/// <summary>
	/// 外部操作用
	/// </summary>
	public bool isRender
	{
		set{ gameObject.SetActive( value ); }
	}

	/// <summary>
	/// マップ名設定
	/// </summary>
	/// <param name="main">Main.</param>
	/// <param name="sub">Sub.</param>
	public void SetMapName( string main, string sub )
	{
		SetMain( main );
		SetSub( sub );
	}


	/// <summary>
	/// メインテーブルパラメータ
	/// </summary>
	/// <param name="mainStr">Main string.</param>
	private void SetMain( string mainStr )
	{
		// "D" is treated as no text, which clears the labels.
		if( mainStr == "D" ) {
			mainStr = string.Empty;
		}
		// Passing true also includes inactive labels, so hidden ones get the text too. A missing
		// MainLabel child throws.
		UILabel[] uiLabelList = transform.FindChild( "MainLabel" ).GetComponentsInChildren<UILabel>( true );

		foreach( UILabel uiLabel in uiLabelList ) {
			uiLabel.text = mainStr;
		}
	}

	/// <summary>
	/// サブテーブルパラメータ
	/// </summary>
	/// <param name="subStr">Sub string.</param>
	private void SetSub( string subStr )
	{
		if( subStr == "D" ) {
			subStr = string.Empty;
		}

		// A missing SubLabel child throws.
		UILabel[] uiLabelList = transform.FindChild( "SubLabel" ).GetComponentsInChildren<UILabel>( true );
		foreach( UILabel uiLabel in uiLabelList ) {
			uiLabel.text = subStr;
		}
	}
}
