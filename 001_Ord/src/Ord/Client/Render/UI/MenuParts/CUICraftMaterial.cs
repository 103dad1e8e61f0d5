/*
 * Displays crafting material counts in one of two layouts: three material numbers with the god
 * power counter, or a single EX medal number. Instance looks the component up under the menu
 * manager on first use and calls Awake itself, so the child references exist even if Unity has not
 * yet awakened the object. Open and OpenExMedal each set all three sections themselves, because
 * Close hides the object and every direct child.
 */
using System;
using UnityEngine;
using Ord.Client.Common;

namespace Ord.Client.Render.UI.MenuParts
{
    public class CUICraftMaterial : MonoBehaviour
    {
        static CUICraftMaterial s_instance;

        public static CUICraftMaterial Instance
        {
            get 
            { 
                if( s_instance == null )
			    { 
				    s_instance = Ord.Client.Menu.CMenuMan.Instance.GetGUIParts( "MenuPanel/MenuParts/CraftMaterial" ).GetComponent<CUICraftMaterial>();
    				s_instance.Awake();
			    }
			    return s_instance;
            }
        }
        
        // 通常時の表示設定
        private GameObject m_oMaterial;
        private UILabel m_lMaterial1;
        private UILabel m_lMaterial2;
        private UILabel m_lMaterial3;

        // EXメダル時の表示設定
        private GameObject m_oExMedal;
        private UILabel m_lExMedal;
        private GameObject m_oGodPowerCount;

        void Awake()
        {
            // If Instance has already called Awake, Unity may run it again when the object
            // activates. The existing instance is kept and the same children are looked up again.
            if( s_instance == null )
			{
				s_instance = this;
			}

            Transform tf = transform.FindChild("Material");
            m_lMaterial1 = tf.FindChild("Number1").GetComponent<UILabel>();
            m_lMaterial2 = tf.FindChild("Number2").GetComponent<UILabel>();
            m_lMaterial3 = tf.FindChild("Number3").GetComponent<UILabel>();

            m_oMaterial = tf.gameObject;

            m_oExMedal = transform.FindChild("EXCraftMaterial").gameObject;
            m_lExMedal = transform.FindChild("EXCraftMaterial/Number1").GetComponent<UILabel>();
            m_oGodPowerCount = transform.Find("UI_GodPowerCount").gameObject;
        }

        public void OpenExMedal(int exMedal)
        {
            gameObject.SetActive( true);
            m_oExMedal.SetActive(true);
            m_oMaterial.SetActive(false);
            m_oGodPowerCount.SetActive(false);

            SetExMedal(exMedal);
        }

        // 素材を表示して開く
        public void Open( int iMaterial1, int iMaterial2, int iMaterial3 )
        {
            gameObject.SetActive( true);
            m_oExMedal.SetActive(false);
            m_oMaterial.SetActive(true);
            m_oGodPowerCount.SetActive(true);

            Set( iMaterial1, iMaterial2, iMaterial3 );
        }

        public void SetExMedal(int exMedal)
        {
            // The "#,0" format groups thousands and shows zero as "0", so 12345 appears as
            // "12,345" under a culture that groups digits with commas.
            m_lExMedal.text = System.String.Format( "{0:#,0}", exMedal );
        }

        public void Set( int iMaterial1, int iMaterial2, int iMaterial3 )
        {
            // カウント表示
            m_lMaterial1.text = System.String.Format( "{0:#,0}", iMaterial1 );
            m_lMaterial2.text = System.String.Format( "{0:#,0}", iMaterial2 );
            m_lMaterial3.text = System.String.Format( "{0:#,0}", iMaterial3 );
        }
        
        public void Close()
        {
            gameObject.SetActive( false );

            // 子を非表示
            Transform tf = transform;
            // Every direct child is hidden, including any that neither Open method turns back on.
            for( int i = 0; i < tf.childCount; i++ )
            {
                tf.GetChild( i ).gameObject.SetActive( false );
            }
        }
    }
}
