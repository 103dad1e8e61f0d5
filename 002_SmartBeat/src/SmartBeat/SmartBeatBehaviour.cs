/*
 * Keeps the latest awakened instance in a static, starts SmartBeat with a key, enables screenshots
 * and logging, and forwards pause changes.
 */
using UnityEngine;

namespace SmartBeat
{
	public class SmartBeatBehaviour : MonoBehaviour
	{	
		static SmartBeatBehaviour s_instance;	
	

		public static SmartBeatBehaviour Instance {get {return s_instance;}}		
		
		void Awake()
		{		
			// Each Awake overwrites this, so Instance returns the newest component.
			s_instance = this;
		}


		public void init(string APP_KEY)
		{
			SmartBeat.init(APP_KEY, enabled ());
			SmartBeat.enableScreenshot();			
			SmartBeat.enableLog();
			
		}

		private bool enabled()
		{
			// Always true, so init always passes true.
			bool rel = true;
			return rel;
		}
		
		

		void OnApplicationPause(bool pauseStatus)
		{
			SmartBeat.onPause(pauseStatus);			
		}			
	}
}
