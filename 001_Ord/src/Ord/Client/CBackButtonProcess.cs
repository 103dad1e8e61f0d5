/*
 * On Android, pressing Escape stands in for tapping the on-screen back button. It acts only when
 * that button is visible: it raycasts through the NGUI camera at the button's screen position, and
 * if the hit collider is "Back_Sprite" it runs the button's onClick handlers. The static isPush
 * flag is true only on frames where Escape went down, on any platform.
 */
using UnityEngine;
using Ord.Common;
using Ord.Client.Menu;

namespace Ord.Client
{
	public class CBackButtonProcess : MonoBehaviour
	{
        public static bool isPush = false;
		void Update ()
		{
			if (Input.GetKeyDown (KeyCode.Escape))
            {
                if (Application.platform == RuntimePlatform.Android)
                {
                    if (CMenuMan.Header.BackButton.activeInHierarchy)
                    {
                        UICamera.Raycast(CMenuMan.Instance.NGUICamera.WorldToScreenPoint(CMenuMan.Header.BackButton.transform.position));

                        if (UICamera.lastHit.collider.name == "Back_Sprite")
                        {
                            // Handlers that read UIButton.current see the back button during the
                            // call, and it is cleared right after.
                            UIButton.current = CMenuMan.Header.BackButtonUI;
                            EventDelegate.Execute(CMenuMan.Header.BackButtonUI.onClick);
                            UIButton.current = null;
                        }
                    }
                }
                isPush = true;
            }
            else
            {
                isPush = false;
            }
		}
	}
}
