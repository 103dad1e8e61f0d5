using UnityEngine;

namespace Ord.Client.Menu
{
	public class CEmotion : MonoBehaviour
	{
		public int id;

		// Use this for initialization
		void Start ()
		{
		}
		
		// Update is called once per frame
		void Update ()
		{
		
		}
		
		/// <summary>
		/// Sends this emotion's id to the Emotion menu on click.
		/// </summary>
		public	void OnClickFunction()
		{
			CMenuMan.Instance.GetGUIParts( "MenuPanel/Emotion" ).GetComponent< CCollectionEmotion >().OnEmotion( id );
		}
	}
}
