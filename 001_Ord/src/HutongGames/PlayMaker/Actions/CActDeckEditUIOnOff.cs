/*
 * PlayMaker action that shows or hides one named child object under a chosen menu root, and
 * remembers the last object it toggled in a static field. The first set flag among area, edit,
 * detail point, unit details and hometown picks the root. With none of them set, the root comes
 * from GetGUIParts(m_sPanelName). ResetUI deactivates that remembered object and forgets it.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("OrdWars")]
    [Tooltip("UIの出し入れ")]
    public class CActDeckEditUIOnOff : CActBase
    {
        public bool m_bHometownRoot = false;
        public bool m_bArea = false;
        public bool m_bEdit = false;
        public bool m_bDetailPoint = false;
        public bool m_bUnitDetails = false;
        public bool m_bView = false;

        public string m_sPanelName = string.Empty;
        public string m_sName = string.Empty;

        /// <summary>
        /// Last object toggled by any instance; only ResetUI reads it.
        /// </summary>
        static GameObject m_oFinaly = null;

        //ゲーム起動したらfalseにしておくように
        public static void ResetUI()
        {
            if (m_oFinaly != null)
            {
                m_oFinaly.SetActive(false);
                m_oFinaly = null;
            }
        }

        public override void OnEnter()
        {
            GameObject _Root = null;

            if (m_bArea)
            {
                _Root = Ord.Client.Menu.CMenuMan.Instance.DeckArea;
            }
            else if (m_bEdit)
            {
                _Root = Ord.Client.Menu.CMenuMan.Instance.DeckUIEdit;
            }
            else if (m_bDetailPoint)
            {
                _Root = Ord.Client.Menu.CMenuMan.Instance.DetailPoint;
            }
            else if (m_bUnitDetails)
            {
                _Root = Ord.Client.Menu.CMenuMan.Instance.UnitDetail;
            }
            else if (m_bHometownRoot)
            {
                // The hometown object is searched by m_sName under the 3DUI_Hometown sibling of
                // HomeTown.
                _Root = Ord.Client.Menu.CMenuMan.Instance.HomeTown.transform.parent.FindChild("3DUI_Hometown").FindChild(m_sName).gameObject;
                if (_Root == null)
                {
                    return;
                }

                _Root.SetActive(m_bView);
                m_oFinaly = _Root;
            }    
            else
            {
                // The panel path toggles its child directly and returns, skipping the shared
                // lookup below.
                _Root = Ord.Client.Menu.CMenuMan.Instance.GetGUIParts(m_sPanelName);
                Transform _child1 = _Root.transform.FindChild(m_sName);
                if (_child1 == null)
                {
                    return;
                }
                _child1.gameObject.SetActive(m_bView);
                m_oFinaly = _child1.gameObject;
                return;
            }

            // Transform.Find takes a direct child name or a slash-separated path; when nothing
            // matches, nothing is toggled.
            Transform _child = _Root.transform.Find(m_sName);
            if (_child == null)
            {
                return;
            }

            GameObject _Edit = _child.gameObject;

            if (_Edit == null)
            {
                return;
            }
            m_oFinaly = _Edit;

            _Edit.SetActive(m_bView);
            m_oFinaly = _Edit;
        }

    }
}
