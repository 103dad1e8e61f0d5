/*
 * Defines the menu screen framework: class attributes that record screen names and startup entries
 * in static lists, and a base screen class with a bind, update and separate lifecycle. OnBind
 * fills the parts table and sets the caption. Update polls IsReadyUpdate until it is true, then
 * creates the UI parts once and calls InitStartUpdate. OnSeparate releases those parts. A button
 * click reaches OnButtonClick as an instance ID, and the matching part calls a screen method by
 * name through reflection.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

namespace Ord.Client.Menu {
    public static class CTrs
    {
        /// <summary>
        /// Returns the input unchanged, so every caption passes through as written.
        /// </summary>
        public static string T(string sInput)
        {
            return sInput;
        }
    }
	//------------------------------------------------------
	[System.AttributeUsageAttribute( System.AttributeTargets.Class )]
	public class OrdMenuResist : System.Attribute
	{
		public OrdMenuResist( string sName )
		{
			m_sName = sName;
			// Each constructed attribute appends its name, and .NET builds a new attribute
			// instance each time reflection reads it, so repeated reads can add the same name
			// again.
			s_Names.Add( sName );
		}
		public static List<string> s_Names = new List<string>();
		
		private string	m_sName;
		public string	Name{ get{ return m_sName; } }
	}
	//------------------------------------------------------
	public class CStartUpList
	{
		public CStartUpList( string sName, int iPriority ){ m_sName = sName; m_iPriority = iPriority; }
		public string	m_sName;
		public int		m_iPriority;
	}
	//------------------------------------------------------
	[System.AttributeUsageAttribute( System.AttributeTargets.Class )]
	public class OrdStartUpResist : System.Attribute
	{
		/// <summary>
		/// Entries registered without an explicit priority get 6000.
		/// </summary>
		public OrdStartUpResist( string sName, int iPriority = 6000 )
		{
			s_Names.Add( new CStartUpList(sName,iPriority) );
		}
		public static List<CStartUpList> s_Names = new List<CStartUpList>();
		static public void Clear()
		{
			// sectの初期化時に上書きされるため、注意
 			s_Names = new List<CStartUpList>();
		}
		/// <summary>
		/// Adds an entry directly, without an attribute on any class.
		/// </summary>
		static public void Separator(string sName, int iPriority = 6000)
		{
			s_Names.Add(new CStartUpList(sName,iPriority));
		}
	}
	//------------------------------------------------------
	//------------------------------------------------------
	//----		Menus Base
	//------------------------------------------------------
	//------------------------------------------------------
	//	画面切り替え定義
	//------------------------------------------------------
	//------------------------------------------------------
	public class CSect_Base{
		/// <summary>
		/// Describes one UI element of a screen: which object to use, its caption, and which screen
		/// method a click calls.
		/// </summary>
		public class CUIPartsData
		{
			//Field
			public	string				m_sCaption;
			public	string				m_sObjectName;
			public	string				m_sOnClickFuncName;
			public	string				m_sJumpClassName;
			public	GameObject			m_oObject;
            public UIButton				m_cButton;
			public CUIPartsData(string sCaption, string sObjectName, string sOnClickFuncName, string sJumpClassName=null )
			{
				m_sCaption			= sCaption;
				m_sObjectName		= sObjectName;
				m_sOnClickFuncName	= sOnClickFuncName;
				m_sJumpClassName	= sJumpClassName;
				m_oObject			= null;
			}
			/// <summary>
			/// Rented objects come from three places: SimpleButton is spawned fresh, the Back, Help
			/// and Home names reuse the shared header buttons, and any other name is looked up
			/// through GetGUIParts.
			/// </summary>
			public bool RentUIParts( Vector3 vPos )
			{
				switch(m_sObjectName)
				{
					case "SimpleButton":
						m_oObject = CPrefabLoader.Instance.Spawn(m_sObjectName, Vector3.zero, Quaternion.identity, CMenuMan.Instance.RootGUI.transform);
                        // The local transform is set after parenting to RootGUI, so vPos is
                        // relative to that root.
                        m_oObject.transform.localPosition = vPos;
                        m_oObject.transform.localRotation = Quaternion.identity;
                        m_oObject.transform.localScale = Vector3.one;
						UILabel cLabel = m_oObject.GetComponentInChildren<UILabel>();
						cLabel.text = m_sCaption;
					break;

					case "BackButton"://戻る
					m_oObject = CMenuMan.Header.BackButton;
                    break;

                    case "HelpButton":
                        m_oObject = CMenuMan.Header.HelpButton;
                        break;

                    case "HomeButton"://てっぺん
                    m_oObject = CMenuMan.Header.HomeButton;
                    break;

                    default:
                    m_oObject = CMenuMan.Instance.GetGUIParts(m_sObjectName);
					break;
				}
				if( m_oObject != null )
				{
					m_cButton = m_oObject.GetComponentInChildren<UIButton>();
					if( null != m_cButton )
					{
						// Clicks are routed to CMenuMan's OnClickButton rather than to this part;
						// the screen's OnButtonClick later finds the part by button ID.
						EventDelegate.Add(m_cButton.onClick, new EventDelegate(CMenuMan.Instance,"OnClickButton"));
					}
					// Returns true whenever an object was found, even if it has no UIButton.
					return true;
				}
				return false;
			}
			/// <summary>
			/// Only spawned SimpleButtons are despawned; shared header and GUI objects are just
			/// dropped from the reference.
			/// </summary>
			public void ReturnUIParts()
			{
				if( m_oObject != null )
				{
					switch(m_sObjectName)
					{
						case "SimpleButton":
							CPrefabLoader.Instance.Despawn(m_oObject.transform);
							break;
					}
					m_oObject	= null;
					m_cButton	= null;
				}
			}
			/// <summary>
			/// If a jump class name is set, the method overload taking one string is invoked with
			/// it, e.g. ("OnClickJumpSect", "CSect_Foo") calls OnClickJumpSect("CSect_Foo");
			/// otherwise the method taking no arguments is invoked.
			/// </summary>
			public void OnClickCallBack(CSect_Base pParent)
			{
				MethodInfo cInfo;
				if( null != m_sJumpClassName && 0 < m_sJumpClassName.Length )
				{
					cInfo = pParent.GetType().GetMethod(m_sOnClickFuncName,new System.Type[]{typeof(string)});
					cInfo.Invoke(pParent,new string[]{m_sJumpClassName});
				}
				else
				{
					cInfo = pParent.GetType().GetMethod(m_sOnClickFuncName);
					cInfo.Invoke(pParent,null);
				}
			}
		}
		//---------------------------------
		//field
		//---------------------------------
		protected	CUIPartsData  []	m_pData;
		protected	GameObject	[]		m_oMyPrefabs;
		//---------------------------------
		//attibute
		//---------------------------------
		public static string Sect_MainMenu
		{
			get
			{
				// The debug flag picks which class name is treated as the main menu.
				if (CDebugParam.Instance.HomeTownText)
				{
					return "CSect_MainMenu";
				}
				return "CSect_HomeTown";
			}
		}
		//---------------------------------
		public virtual CUIPartsData [] PartsArray(){ return m_pData; }
		//---------------------------------
		public CSect_Base(){}
		//---------------------------------
		protected virtual void GUITable()
		{ 
			// The base screen has no parts; subclasses fill m_pData here.
			m_pData = null;
		}
		//---------------------------------
		// 画面のキャプション名です
		//---------------------------------
		public virtual string Caption(){ return "SectBase"; }
		//---------------------------------
		public virtual string[] MyPrefabName(){
			return null;
		}
		//---------------------------------
		// 画面の準備ができているか。
		//---------------------------------
		public virtual bool IsReadyUpdate(){ return true; }
		//---------------------------------
		//	エラー処理中。
		//---------------------------------
		public virtual bool IsErrorDisplay(){ return false; }
		//---------------------------------
		protected bool	m_bIsReadyUpdate;
		public int m_iUpdateCount = 0;

		//---------------------------------
		public virtual void Update()
		{
			// Readiness is polled on every Update until it succeeds, so parts are created once per
			// binding.
			if( false == m_bIsReadyUpdate )
			{
				if( true == IsReadyUpdate() )
				{
					CreateUIParts();
					InitStartUpdate();
					m_bIsReadyUpdate = true;
				}
			}
			// Counts every Update call, including the ones made while waiting to be ready; OnBind
			// and OnSeparate reset it to zero.
			m_iUpdateCount++;
		}
		//---------------------------------
		public virtual void FixedUpdate()
		{	
		}
		//---------------------------------
		public virtual void OnBind()
		{
			// The parts table is rebuilt on each bind, because DisposeUIParts sets m_pData to
			// null.
			GUITable();
			CMenuMan.Instance.InformationText = Caption();
			m_bIsReadyUpdate = false;
			m_iUpdateCount = 0;
		}
		//---------------------------------
		public virtual void OnSeparate()
		{
			// Disposal is skipped when the parts were never created.
			if( m_bIsReadyUpdate )
			{
				DisposeUIParts();
				m_bIsReadyUpdate = false;
			}
			m_iUpdateCount = 0;
		}
		//---------------------------------
		protected virtual void CreateUIParts()
		{
			string[] sName = MyPrefabName();
			if( null != sName )
			{
				m_oMyPrefabs = new GameObject[sName.Length];
				for( int i=0;i<sName.Length;i++ )
				{
					// A missing part leaves a null slot, so indexes still line up with the names.
					m_oMyPrefabs[i] = CMenuMan.Instance.GetGUIParts(sName[i]);
					if( null != m_oMyPrefabs[i] )
					{
						m_oMyPrefabs[i].SetActive(true);
					}
				}
			}
			if( null != PartsArray() )
			{
				for( int i=0;i<PartsArray().Length;i++ )
				{
					// Parts are stacked 50 units apart: index 0 at y=50, index 1 at y=0, index 2
					// at y=-50.
					PartsArray()[i].RentUIParts( new Vector3(0,50-(i*50),0) );
				}
			}
		}
		//---------------------------------
		protected virtual void InitStartUpdate()
		{}
		//---------------------------------
		protected void DisposeUIParts()
		{
			string[] sName = MyPrefabName();
			if( null != sName )
			{
				for( int i=0;i<sName.Length;i++ )
				{
					// Assumes MyPrefabName returns as many names as it did in CreateUIParts, since
					// m_oMyPrefabs is indexed by that count.
					if( null != m_oMyPrefabs[i])
					{
						m_oMyPrefabs[i].SetActive(false);
						m_oMyPrefabs[i] = null;
					}
				}
			}
			if( null != PartsArray() )
			{
				for( int i=0;i<PartsArray().Length;i++ )
				{
					PartsArray()[i].ReturnUIParts();
				}
				// Only m_pData is cleared; an override of PartsArray that returns some other array
				// keeps its contents.
				m_pData	= null;
			}
		}
		//---------------------------------
		public void OnButtonClick(int iButtonID)
		{
			if( null != PartsArray() )
			{
				for( int i=0;i<PartsArray().Length;i++ )
				{
					CUIPartsData  cData = PartsArray()[i];
					// Matches the clicked button by Unity instance ID against each part's
					// UIButton.
					if( null != cData.m_oObject && null != cData.m_cButton && cData.m_cButton.GetInstanceID() == iButtonID )
					{
                        cData.OnClickCallBack(this);
						// Only the first matching part handles the click.
						break;
					}
				}
			}
		}
		//---------------------------------
        public void OnClickJumpSect( string sJumpClassName)
        {
            CMenuMan.Instance.ChangeSect(sJumpClassName);
        }
        public void OnClickJumpPrev()
		{
			// Returns to the screen recorded as LastSect.
			CMenuMan.Instance.ChangeSect( CMenuMan.Instance.LastSect );
		}

        public void Reboot()
        {
            // Falls back to switching to CSect_GameMain when no CStartUpLoad instance exists.
            if( CStartUpLoad.Instance != null )
                CStartUpLoad.Instance.BackDownload();
            else
                CMenuMan.Instance.CurrentSect.OnClickJumpSect( "CSect_GameMain");
        }

		//---------------------------------
		//---------------------------------
		public virtual void CallMethod( string methodName )
		{
			// Looks the method up on CMenuMan's current screen, not on this instance; a missing
			// method is only logged.
			var methodInfo = CMenuMan.Instance.CurrentSect.GetType().GetMethod( methodName );
			if( methodInfo != null ) methodInfo.Invoke( CMenuMan.Instance.CurrentSect, null );
			else Debug.Log( "NoMethod:" + methodName + " in " + CMenuMan.Instance.CurrentSect );
		}
		//---------------------------------
		public virtual void CallMethod<T>( string methodName, T param )
		{
			// The lookup needs a public method whose single parameter is exactly of type T.
			var methodInfo = CMenuMan.Instance.CurrentSect.GetType().GetMethod( methodName, new System.Type[]{ typeof(T) } );
			if( methodInfo != null ) methodInfo.Invoke( CMenuMan.Instance.CurrentSect, new object[]{ param } );
			else Debug.Log( "NoMethod:" + methodName + " in " + CMenuMan.Instance.CurrentSect );
		}
	}
}
