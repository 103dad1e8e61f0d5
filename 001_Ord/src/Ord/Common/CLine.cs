/*
 * Builds a battle-result message from localized text, keeps it, and registers an icon whose click
 * opens a share URL carrying it.
 */
using UnityEngine;
using Ord.Client.Render.Effect;

namespace Ord.Common
{
public class CLine
{
    static CLine s_instance;
    string m_sShareText = string.Empty;

    public CLine()
    {
    }

    public static CLine Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = new CLine();
            }
            return s_instance;
        }
    }

    public void OnBattleResult(int resultRank, int battlePoint)
    {
        string text = string.Empty;
        
        text = TextManager.Instance.GetText( eTEXT.TWITTER_TEXT, 2 );
        // The template's {0} gets the rank and {1} the points; rank 3 and 120 points fill in "3"
        // and "120".
        text = text.Replace( "{0}", resultRank.ToString() );
        text = text.Replace( "{1}", battlePoint.ToString() );

		CreateLineButton ( text );
	}

	void CreateLineButton(string text)
	{
		// Kept because OnClickIcon runs later as a callback; a newer result overwrites it.
		m_sShareText = text;
		
		Ord.Client.Render.UI.SharePanel.CUISNS.Instance.CreateLineIcon( OnClickIcon );
	}
	
	void OnClickIcon()
	{
		CLogMan.Log( "OnClickIcon" );
		
		string url = "http://line.me/R/msg/text/?{0}";
	   	
        // Escaping keeps spaces and symbols inside one query value.
        string sendURL = string.Format( url, WWW.EscapeURL(m_sShareText) );
        
	    Application.OpenURL( sendURL );
	}	  
}
}
