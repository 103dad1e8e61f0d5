/*
 * Switches a field portal between a blue friendly look and a red enemy look, and shows or hides
 * the whole portal object. Each ChangeColor overload puts one of the two serialized gate materials
 * on the skinned gate mesh and activates one of the two area objects while deactivating the other,
 * so only one area shows at a time. The Render property changes the GameObject's active state only
 * when the requested value differs from the cached flag.
 */
using Ord.Client.Battle;
using Ord.Common;
using UnityEngine;

namespace Ord.Client.Render
{
    /// <summary>
    /// フィールドにあるポータル制御.
    /// </summary>
    public class CPortalController : MonoBehaviour {

        /// <summary>
        /// The two materials and three object references are assigned in the Inspector and are only
        /// swapped or toggled here, never created.
        /// </summary>
        [SerializeField]
        private Material m_BlueGateMaterial;
        [SerializeField]
        private Material m_RedGateMaterial;
        [SerializeField]
        private SkinnedMeshRenderer m_GateMesh;
        [SerializeField]
        private GameObject m_goPortalArea_Friend;
        [SerializeField]
        private GameObject m_goPortalArea_Enemy;

        /// <summary>
        /// 描画するか.
        /// </summary>
        private bool m_isRender = true;
        public bool Render
        {
            get { return m_isRender; }
            set
            {
                // Writing the current value again is a no-op; a real change also activates or
                // deactivates the GameObject this component sits on.
                if (m_isRender != value)
                {
                    m_isRender = value;

                    gameObject.SetActive(m_isRender);
                }
            }
        }
	
	    // Update is called once per frame
	    void Update ()
	    {
	
	    }

        /// <summary>
        /// ポータルの色を変える.
        /// </summary>
        /// <param name="team"></param>
        public void ChangeColor(eTEAMID team)
        {
            // 未割り当てか.
            if (m_GateMesh == null && m_goPortalArea_Friend == null && m_goPortalArea_Enemy == null) { return; }
            
            // East gets the red gate with the enemy area shown; west and any other team value
            // share the default branch and get the blue gate with the friend area shown.
            switch (team)
	        {
            case eTEAMID.EAST_TEAM:
                m_GateMesh.material = m_RedGateMaterial;

                m_goPortalArea_Enemy.SetActive(true);
                m_goPortalArea_Friend.SetActive(false);
                break;

            case eTEAMID.WEST_TEAM:
            default:
                m_GateMesh.material = m_BlueGateMaterial;

                m_goPortalArea_Enemy.SetActive(false);
                m_goPortalArea_Friend.SetActive(true);
                break;
	        }
        }

        public void ChangeColor(eBELONGPARTY belong)
        {
            // 未割り当てか.
            if (m_GateMesh == null && m_goPortalArea_Friend == null && m_goPortalArea_Enemy == null) { return; }

            // 所属によって切り替え.
            switch (belong)
            {
                // Player and friend both map to the blue look; enemy maps to red.
                case eBELONGPARTY.PLAYER:
                case eBELONGPARTY.FRIEND:
                    m_GateMesh.material = m_BlueGateMaterial;

                    m_goPortalArea_Enemy.SetActive(false);
                    m_goPortalArea_Friend.SetActive(true);
                    break;

                case eBELONGPARTY.ENEMY:
                    m_GateMesh.material = m_RedGateMaterial;

                    m_goPortalArea_Enemy.SetActive(true);
                    m_goPortalArea_Friend.SetActive(false);
                    break;
                // Any other membership value falls back to the same blue look as player and
                // friend.
                default:
                    m_GateMesh.material = m_BlueGateMaterial;

                    m_goPortalArea_Enemy.SetActive(false);
                    m_goPortalArea_Friend.SetActive(true);
                    break;
            }
        }
    }
}
