/*
 * PlayMaker action that drives the theater panel's CreateUI, then finishes. It clears every
 * created element, clears one element by index, or creates one prefab at a 2D position with a
 * rotation and optional size. All-clear takes precedence over a single clear, and either one skips
 * creation.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("OrdWars")]
    [Tooltip("UIを出す")]
    public class CActCreateUI : CActBase
    {
        public Vector2 m_vPos = new Vector2();
        public float m_fRotation = 0.0f;
        public float m_fSizeX = 100.0f;
        public float m_fSizeY = 100.0f;
        public string m_sPrefabName = string.Empty;

        public bool m_bClear = false;
        public int m_iClearIndex = 0;
        public bool m_bAllClear = false;
        public bool m_bUseID = false;
        public int m_iCreateID = 0;
        public bool m_bSliced = false;

        public bool m_bSizeChange = true;

        void Start()
        {

        }

        void Update()
        {

        }

        public override void OnEnter()
        {
            if (m_bAllClear)
            {
                Ord.Client.Render.UI.SharePanel.CUITheater.Instance.CreateUI.AllClear();
                Finish();
                return;
            }
            else if (m_bClear)
            {
                Ord.Client.Render.UI.SharePanel.CUITheater.Instance.CreateUI.Clear(m_iClearIndex);
                Finish();
                return;
            }

            // The 2D position gets z = 0. The size-change, sliced and ID options are passed
            // straight through for CreateUI to use.
            Ord.Client.Render.UI.SharePanel.CUITheater.Instance.CreateUI.Create(
                m_sPrefabName,
                new Vector3(m_vPos.x, m_vPos.y, 0.0f),
                m_fRotation,
                m_bSizeChange,
                m_fSizeX,
                m_fSizeY,
                m_bSliced,
                m_bUseID, 
                m_iCreateID);
            Finish();
        }

    }
}
