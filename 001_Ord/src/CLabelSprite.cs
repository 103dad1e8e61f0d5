/*
 * Wraps an object with a child "Label" text and a child "Base" button. SetText and SetFunc each
 * find and cache their child component on first use, and View shows or hides the whole object.
 */
using UnityEngine;

public class CLabelSprite : MonoBehaviour
{
	public delegate void Func();
	private UILabel			m_label;
	private UIButton		m_button;
	
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	public	void	SetText( string s )
	{
		if ( m_label == null )
		{
			m_label = transform.FindChild( "Label" ).GetComponent< UILabel >();
		}
		m_label.text = s;
	}
	
	public	void	SetFunc( EventDelegate.Callback TapFunc )
	{
		if ( m_button == null )
		{
			m_button = transform.FindChild( "Base" ).GetComponent< UIButton>();
		}
		EventDelegate.Set( m_button.onClick, TapFunc );
	}
	
	public void	View( bool open )
	{
		gameObject.SetActive( open );
	}
}
