/*
 * Sets the attached UILabel to the COMMON_WINDOW text for the enum member named in enumText. It
 * can format NumberValue into that text, and it updates at Start and on each inspector edit.
 */
using UnityEngine;
using Ord.Common;

namespace Ord.Common.Enum {
	[RequireComponent(typeof(UILabel))]
	public class CEnumLabel : MonoBehaviour {
		private	bool	Changed = false;

		public	string	enumText;		
		public	bool	NumberUse;		
		public	int		NumberValue;

		// Use this for initialization
		void Start () {
			if ( !Changed ) {
				ChangeValue();
				Changed = true;
			} // if
		} // Start()

		void OnValidate() {
			ChangeValue();
		} // OnValidate()

		private void ChangeValue() {
			try {
				// Parse is case-sensitive and throws on an empty or unknown name, so the label
				// shows the error text instead.
				eCOMMON_WINDOW e = (eCOMMON_WINDOW)System.Enum.Parse( typeof(eCOMMON_WINDOW), enumText );
				if ( NumberUse ) {
					GetComponent<UILabel>().text = string.Format( TextManager.Instance.GetText( eTEXT.COMMON_WINDOW, (int)e ), NumberValue );
				} // if
				else {
					GetComponent<UILabel>().text = TextManager.Instance.GetText( eTEXT.COMMON_WINDOW, (int)e );
				} // else
			} catch {
				GetComponent<UILabel>().text = "ENUM_ERROR!";
			}
		} // ChangeValue()
	} // CEnumLabel
} // Ord.Common.Enum
