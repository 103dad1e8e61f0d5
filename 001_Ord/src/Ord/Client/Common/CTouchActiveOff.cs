using UnityEngine;

namespace Ord.Client.Common
{
    /// <summary>
    /// Hides m_Target when wired to a touch event; m_Target must be set in the Inspector.
    /// </summary>
    public class CTouchActiveOff : MonoBehaviour {
        public GameObject m_Target;
		// Use this for initialization
		void Start () {
		
		}
		
		// Update is called once per frame
		void Update () {
		
		}

        // 画面タッチ時にTargetをオフにする。
        public void OnActiveOffTarget()
        {
            m_Target.SetActive(false);
        }
    }
}
