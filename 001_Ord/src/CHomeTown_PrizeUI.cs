/*
 * Drives the prize exchange screen. It finds the screen's root through the menu manager, wires the
 * pay button, and lazily builds plain helper objects for the four gacha buttons, the
 * growth-material window, the lineup window, the gacha selection list and the unit list. Each
 * helper caches Transforms found by fixed child paths, so its root must be supplied (GetUIs,
 * SetUIRoot or SetTransform) before its other methods run. Behaviour comes in through setter
 * callbacks, and NGUI onClick or onFinished events invoke them. The selection list writes
 * SelectedGachaID when a button is clicked, and ResetGachaSelectDisplay reads it back.
 */
using UnityEngine;
using System.Collections.Generic;

using Ord.Client.Render.Tool;

public class CHomeTown_PrizeUI : MonoBehaviour {

	/// <summary>
	/// Root of the exchange UI. It stays null until GetUIs runs, so it also marks whether
	/// initialisation has happened; the gacha button properties search under it.
	/// </summary>
	Transform m_tUIRoot;

	/// <summary>
	/// The four gacha buttons are created on first property access and reused after that.
	/// </summary>
	GachaButton m_cGachaButton_One;
	GachaButton m_cGachaButton_Ten;
	GachaButton m_cGachaButton_One_Premium;
	GachaButton m_cGachaButton_Ten_Premium;
	
	/// <summary>
	/// Invoked by the pay button. OnClickBuyArcBerryButton calls it directly, so SetPayButtonFunc
	/// must have supplied it before the first click.
	/// </summary>
	System.Action BuyArcBerryButtonAction;
	
	Transform m_tBuyArcBerryButton;
	UIButton m_cBuyArcBerryButton;
	
	GrowthMaterialWindow m_cGrowthMaterialWindow;
	
	LineupWindow m_cLineup;
	GachaSelectWindow m_cGachaSelectWindow;
	UnitListWindow cUnitList;

	/// <summary>
	/// GetUIs is guarded, so other code may call it before Start, and this call then does nothing.
	/// </summary>
	void Start () {
		GetUIs();
	}

	void Update () {
		
	}

	/// <summary>
	/// Only the first call does any work, because m_tUIRoot is non-null afterwards. That call also
	/// hands the GrowthMaterialWindow child to the growth-material helper, which creates the helper
	/// if needed.
	/// </summary>
	public void GetUIs()
	{
		if( m_tUIRoot == null )
		{
			m_tUIRoot = Ord.Client.Menu.CMenuMan.Instance.GetGUIParts( "MenuPanel/Prize/UI_Item_Exchange" ).transform;

			// Reading the GrowthMaterial property creates the window object. SetUIRoot then binds
			// its BlackPlate close handler and its tween-finished handler.
			GrowthMaterial.SetUIRoot( m_tUIRoot.FindChild( "GrowthMaterialWindow" ) );

			m_tBuyArcBerryButton = m_tUIRoot.FindChild( "PayButton" );
			// The UIButton is taken from PayButton/Label, not from PayButton itself, so clicks
			// register on the label object.
			m_cBuyArcBerryButton = m_tBuyArcBerryButton.FindChild( "Label" ).GetComponent<UIButton>();
			// NGUI's EventDelegate.Set clears the onClick list before adding, so this handler
			// replaces any handler set earlier.
			EventDelegate.Set( m_cBuyArcBerryButton.onClick, OnClickBuyArcBerryButton );
		}
	}

	public void OpenSelf( bool b_Open )
	{
		gameObject.SetActive( b_Open );
	}

	/// <summary>
	/// Looks up the child under this component's transform, not under m_tUIRoot, and plays every
	/// TweenAlpha on it backward. A wrong name only logs and returns.
	/// </summary>
	public void PlayChildTweenReverce( string name )
	{
		// FindChild takes a relative path, so a name such as "A/B" reaches a grandchild.
		GameObject nuts = transform.FindChild( name ) != null ? transform.FindChild( name ).gameObject : null;
		if( null == nuts )
		{
			CLogMan.Log( "★名前指定ミスです" );
			return ;
		}

		TweenAlpha[] components = nuts.GetComponents<TweenAlpha>();
		foreach( TweenAlpha Tween in components )
		{
			Tween.PlayReverse( );
		}
	}

	// 前回の演出の状態を全てクリアして、初期化する
	public void ResetChildTween( string name )
	{
		// Same lookup as above. Each TweenAlpha is rewound to factor 0 and its start values and
		// then re-enabled, so it updates again from the beginning instead of keeping the state of
		// the previous effect.
		GameObject nuts = transform.FindChild( name ) != null ? transform.FindChild( name ).gameObject : null;
		if( null == nuts )
		{
			CLogMan.Log( "★名前指定ミスです" );
			return ;
		}

		TweenAlpha[] components = nuts.GetComponents<TweenAlpha>();
		foreach( TweenAlpha Tween in components )
		{
			Tween.tweenFactor = 0.0f;
			Tween.ResetToBeginning();
			Tween.enabled = true;
		}
	}

	/// <summary>
	/// Forward counterpart of PlayChildTweenReverce: it plays every TweenAlpha on the named child
	/// forward from its current factor.
	/// </summary>
	public void PlayChildTween( string name )
	{
		GameObject nuts = transform.FindChild( name ) != null ? transform.FindChild( name ).gameObject : null;
		if( null == nuts )
		{
			CLogMan.Log( "★名前指定ミスです" );
			return ;
		}
		TweenAlpha[] components = nuts.GetComponents<TweenAlpha>();
		foreach( TweenAlpha Tween in components )
		{
			Tween.PlayForward( );
		}
	}

	/// <summary>
	/// Activates or deactivates the named child. With b_ResetTween set, it also rewinds every
	/// TweenScale and TweenAlpha on that child and plays them forward, even when b_Open is false.
	/// </summary>
	public void OpenChild( string name, bool b_Open , bool b_ResetTween)
	{
		GameObject nuts = transform.FindChild( name ) != null ? transform.FindChild( name ).gameObject : null;
		if( null == nuts )
		{
			CLogMan.Log( "★名前指定ミスです" );
			return ;
		}
		nuts.SetActive( b_Open );
		
		// tweenするものは、パネルの展開でとりあえず統一とする
		if( b_ResetTween )
		{
			TweenScale[] components = nuts.GetComponents<TweenScale>();
			foreach( var Scale in components )
			{
				Scale.enabled = true;
				Scale.ResetToBeginning();
				Scale.Play( true );
			}
			
			TweenAlpha[] components_alpha = nuts.GetComponents<TweenAlpha>();
			foreach( var Alpha in components_alpha )
			{
				Alpha.enabled = true;
				Alpha.ResetToBeginning();
				Alpha.Play( true );
			}
		}
	}

	/// <summary>
	/// Two failure cases are logged and ignored: no child with that name, and a child that has no
	/// UILabel.
	/// </summary>
	public void SetChildLabel( string name , string text )
	{
		Transform tLabel = transform.FindChild( name );
		if( null == tLabel )
		{
			CLogMan.Log( "★名前指定ミスです" );
			return ;
		}
		UILabel uilabel = tLabel.GetComponent<UILabel>();
	
		if( null == uilabel )
		{
			CLogMan.Log( "★Labelではありません" );
			return ;
		}

		uilabel.text = text;
	}

	/// <summary>
	/// Built from OneCollectionButton on first read. m_iNum is 1 and m_bPremium is false. GetUIs
	/// must have run first, because the lookup goes through m_tUIRoot.
	/// </summary>
	public GachaButton GachaButtonOne
	{
		get
		{
			if( m_cGachaButton_One == null )
			{
				m_cGachaButton_One = new GachaButton();
				m_cGachaButton_One.GetUIs( m_tUIRoot.FindChild( "OneCollectionButton" ) );
				m_cGachaButton_One.m_iNum = 1;
				m_cGachaButton_One.m_bPremium = false;
			}
			
			return m_cGachaButton_One;
		}
	}

	/// <summary>
	/// Same pattern with TenCollectionButton, m_iNum 10 and not premium.
	/// </summary>
	public GachaButton GachaButtonTen
	{
		get
		{
			if( m_cGachaButton_Ten == null )
			{
				m_cGachaButton_Ten = new GachaButton();
				m_cGachaButton_Ten.GetUIs( m_tUIRoot.FindChild( "TenCollectionButton" ) );
				m_cGachaButton_Ten.m_iNum = 10;
				m_cGachaButton_Ten.m_bPremium = false;
			}
			
			return m_cGachaButton_Ten;
		}
	}

	/// <summary>
	/// Same pattern with OnePremiumGachaButton, m_iNum 1 and premium.
	/// </summary>
	public GachaButton GachaButtonOne_Premium
	{
		get
		{
			if( m_cGachaButton_One_Premium == null )
			{
				m_cGachaButton_One_Premium = new GachaButton();
				m_cGachaButton_One_Premium.GetUIs( m_tUIRoot.FindChild( "OnePremiumGachaButton" ) );
				m_cGachaButton_One_Premium.m_iNum = 1;
				m_cGachaButton_One_Premium.m_bPremium = true;
			}
			
			return m_cGachaButton_One_Premium;
		}
	}
	
	/// <summary>
	/// Same pattern with TenPremiumGachaButton, m_iNum 10 and premium.
	/// </summary>
	public GachaButton GachaButtonTen_Premium
	{
		get
		{
			if( m_cGachaButton_Ten_Premium == null )
			{
				m_cGachaButton_Ten_Premium = new GachaButton();
				m_cGachaButton_Ten_Premium.GetUIs( m_tUIRoot.FindChild( "TenPremiumGachaButton" ) );
				m_cGachaButton_Ten_Premium.m_iNum = 10;
				m_cGachaButton_Ten_Premium.m_bPremium = true;
			}
			
			return m_cGachaButton_Ten_Premium;
		}
	}
	
	/// <summary>
	/// Shows or hides the whole PayButton object. It needs GetUIs to have cached
	/// m_tBuyArcBerryButton.
	/// </summary>
	public void EnableBuyArcBerryButton( bool b )
	{
		m_tBuyArcBerryButton.gameObject.SetActive( b );
	}

	public void SetPayButtonFunc( System.Action action )
	{
		BuyArcBerryButtonAction = action;
	}

	/// <summary>
	/// NGUI handler bound in GetUIs. It forwards to the action from SetPayButtonFunc.
	/// </summary>
	void OnClickBuyArcBerryButton()
	{
		BuyArcBerryButtonAction();
	}

	// 成長素材ウィンドウ
	public GrowthMaterialWindow GrowthMaterial
	{
		get
		{
			// Created with no root; GetUIs supplies the root right after the first access.
			if( m_cGrowthMaterialWindow == null )
			{
				m_cGrowthMaterialWindow = new GrowthMaterialWindow();
			}
			
			return m_cGrowthMaterialWindow;
		}
	}

	/// <summary>
	/// The object is a LineupWindow_b2 typed as the base class, so the virtual SetUIRoot and
	/// SetItemData calls run the subclass versions. The caller must still call SetUIRoot on it.
	/// </summary>
	public LineupWindow Lineup
	{
		get
		{
			if( m_cLineup == null )
			{
				m_cLineup = new LineupWindow_b2();
			}
			
			return m_cLineup;
		}
	}


	/// <summary>
	/// On first access, SetTransform also runs GetUI, which caches the scroll item container, the
	/// Item00 template and the scroll threshold from the fixed GachaSelect path.
	/// </summary>
	public GachaSelectWindow GachaSelect
	{
		get
		{
			if( m_cGachaSelectWindow == null )
			{
				m_cGachaSelectWindow = new GachaSelectWindow();
				m_cGachaSelectWindow.SetTransform( Ord.Client.Menu.CMenuMan.Instance.GetGUIParts( "MenuPanel/Prize/UI_Item_Exchange/GachaSelect" ).transform );
			}
			
			return m_cGachaSelectWindow;
		}
	}

	/// <summary>
	/// On first access, SetTransform caches the GrowthUnitList parts and destroys any leftover
	/// clones.
	/// </summary>
	public UnitListWindow UnitList
	{
		get
		{
			if( cUnitList == null )
			{
				cUnitList = new UnitListWindow();
				cUnitList.SetTransform( Ord.Client.Menu.CMenuMan.Instance.GetGUIParts( "MenuPanel/Prize/UI_Item_Exchange/GrowthUnitList" ).transform );
			}
			return cUnitList;
		}
	}

	/// <summary>
	/// Reads GachaSelect.SelectedGachaID, which a GachaSelectButton click sets; it is -1 before any
	/// click. It looks up the gacha's sprite id in the master data, loads that texture into
	/// GachaSelectDisplay/base, writes the gacha name text into GachaSelectDisplay/Label, then
	/// shows GachaSelectDisplay. All paths are searched under this component's transform.
	/// </summary>
	public void ResetGachaSelectDisplay()
	{
		Ord.Common.MGachaListMasterData data;
		Ord.Common.MGachaListMaster.Instance.TryGetMasterData( GachaSelect.SelectedGachaID, out data );
		
		string gacha_id = data.Gacha_sprite_id;
		Transform trans_gachaSelectIcon = transform.FindChild( "GachaSelectDisplay/base" );
		trans_gachaSelectIcon.GetComponent<CLoadTexture>().LoadAssetBundle( gacha_id );

		string gachaName = Ord.Common.TextManager.Instance.GetText( Ord.Common.eTEXT.GACHA_NAME, GachaSelect.SelectedGachaID );
		Transform trans_gachaSelectIconLabel = transform.FindChild( "GachaSelectDisplay/Label" );
		trans_gachaSelectIconLabel.GetComponent<UILabel>().text = gachaName;

		transform.FindChild( "GachaSelectDisplay" ).gameObject.SetActive( true );
	}

	/// <summary>
	/// ガチャボタン.
	/// </summary>
	public class GachaButton
	{
		/// <summary>
		/// Root of one gacha button. GetUIs sets it, and ViewRoot and ViewFingerTap act on it.
		/// </summary>
		Transform	m_tUIRoot;
		/// <summary>
		/// Pull count (1 or 10), set by the outer properties that create the button.
		/// </summary>
		public int	m_iNum;
		public bool	m_bPremium;
		UIButton	m_cButton;
		UILabel		m_cLabel;
		UISprite	m_cArcBerrySprite;
		UILabel		m_cArcBeryyLabel;
		UILabel		m_cCautionlabel;
		
		GameObject  m_gCaution;
		
		/// <summary>
		/// Stored by SetFunc and called by OnClickButton when it is not null.
		/// </summary>
		System.Action m_actOnClick;
		
		public GachaButton()
		{
		}

		/// <summary>
		/// Expects the children Label, ArcBerryIcon, ArcBerryIcon/Label, CautionLabel and
		/// CautionLabel/Label under Root, and a UIButton on Root itself. It only caches them; no
		/// click handler is bound here.
		/// </summary>
		public void GetUIs( Transform Root )
		{
			m_tUIRoot				= Root;
			m_cButton				= m_tUIRoot.GetComponent<UIButton>();
			m_cLabel				= m_tUIRoot.FindChild( "Label" ).GetComponent<UILabel>();
			m_cArcBerrySprite		= m_tUIRoot.FindChild( "ArcBerryIcon" ).GetComponent<UISprite>();
			m_cArcBeryyLabel		= m_tUIRoot.FindChild( "ArcBerryIcon/Label" ).GetComponent<UILabel>();
			m_gCaution				= m_tUIRoot.FindChild( "CautionLabel" ).gameObject;
			m_cCautionlabel			= m_tUIRoot.FindChild( "CautionLabel/Label" ).GetComponent<UILabel>();
		}

		void OnClickButton()
		{
			if( m_actOnClick != null ) { m_actOnClick(); }
		}

		/// <summary>
		/// Only this method registers OnClickButton on the button, so the button does nothing until
		/// SetFunc is called. A later call replaces both the action and the registration.
		/// </summary>
		public void SetFunc( System.Action action )
		{
			m_actOnClick = action;
			EventDelegate.Set( m_cButton.onClick, OnClickButton );
		}

		/// <summary>
		/// The bView request is honoured only while the prize screen reports its main section; in
		/// any other section the button is hidden whatever bView is.
		/// </summary>
		public void ViewRoot( bool bView )
		{
			if( Ord.Client.Menu.CHomeTown_Prize.s_instance.IsMainSection() ) {
				m_tUIRoot.gameObject.SetActive( bView );
			} else {
				m_tUIRoot.gameObject.SetActive( false );
			}
		}

		public void SetCaution( string text )
		{
			m_cCautionlabel.text = text;
		}

		/// <summary>
		/// Active means full white; inactive means a 0.25 grey. The grey is also written to
		/// disabledColor so NGUI's disabled state shows the same grey. The caution label is shown
		/// only while inactive. The button sprite, label, berry icon and berry label all share one
		/// colour.
		/// </summary>
		public void Activate( bool active )
		{
			m_cButton.enabled = active;
			m_gCaution.SetActive( !active );
			Color color;
			if( active ) {
				color = new Color( 1.0f, 1.0f, 1.0f );
				m_cButton.GetComponent<UISprite>().color = color;
			} else {
				color = new Color( 0.25f, 0.25f, 0.25f );
				m_cButton.GetComponent<UISprite>().color = color;
				// Only the inactive branch writes disabledColor; activating leaves it at the grey
				// set here.
				m_cButton.disabledColor = color;
			}
			m_cLabel.color			= color;
			m_cArcBerrySprite.color = color;
			m_cArcBeryyLabel.color = color;
		}

		/// <summary>
		/// Toggles the UI_FingerTap child under this button's root.
		/// </summary>
		public void ViewFingerTap( bool bView )
		{
			m_tUIRoot.FindChild( "UI_FingerTap" ).gameObject.SetActive( bView ) ;
		}
	}

	//==========================================
	/// <summary>
	/// マテリアル用ウィンドウ.
	/// </summary>	
	public class GrowthMaterialWindow
	{
		Transform						m_tUIRoot;
		
		GameObject						m_gScrollBar;

		/// <summary>
		/// Item00 in the scroll view. It is slot 0 of the icon list and also the source every clone
		/// copies, so its current state is duplicated into new clones.
		/// </summary>
		GameObject 						m_gOriginalItemIcon;
		List< GameObject >				m_gItemIconList;			// 表示する分のアイコン
		Transform 						m_tItems;
		/// <summary>
		/// Set after the first SetItemData builds the list. Later calls only append clones when
		/// more icons are needed.
		/// </summary>
		bool							m_bCreatedIcons;			// 表示する分のアイコンを生成済みかどうか
		
		/// <summary>
		/// Item00's frame colour captured once in SetUIRoot. SetItemData scales it to dim frames,
		/// and CloseWindow restores it.
		/// </summary>
		Color							m_cFrameColor;
		
		GameObject						m_gBG;
		
		GameObject						m_gTitleLabel;
		GameObject						m_gLongTapLabel;
		
		UISprite						m_cScrollBackSprite;

		/// <summary>
		/// Optional callback run first by CloseWindow.
		/// </summary>
		System.Action					OnCloseAction;
		
		public GrowthMaterialWindow()
		{
		}
		
		public void SetOnCloseAction( System.Action onClose )
		{
			OnCloseAction = onClose;
		}
		
		/// <summary>
		/// Runs when the window's TweenScale finishes. It pins the tween at its end and the scale
		/// at 1, then turns each icon, the scroll bar, the background and both labels off and on,
		/// and toggles the scroll back sprite's enabled flag. Unity then runs their OnDisable and
		/// OnEnable at full scale. SetItemData must have run first, since this loop walks
		/// m_gItemIconList.
		/// </summary>
		void OnFinishTweenScale()
		{
			TweenScale tweenScale = m_tUIRoot.GetComponent<TweenScale>();
			tweenScale.tweenFactor = 1.0f;
			m_tUIRoot.localScale = new Vector3( 1.0f,1.0f,1.0f );
			
			foreach( GameObject itemIcon in m_gItemIconList )
			{
				itemIcon.SetActive( false );
				itemIcon.SetActive( true );
			}
			
			m_gScrollBar.SetActive( false );
			m_gScrollBar.SetActive( true );
			
			m_gBG.SetActive( false );
			m_gBG.SetActive( true );
			
			m_gTitleLabel.SetActive( false );
			m_gTitleLabel.SetActive( true );
			
			m_gLongTapLabel.SetActive( false );
			m_gLongTapLabel.SetActive( true );
			
			m_cScrollBackSprite.enabled = false;
			m_cScrollBackSprite.enabled = true;
		}
		
		/// <summary>
		/// Fills icons in display order. It walks SortedItemDataKey buckets from index 5 down to 0,
		/// and each bucket from its last key to its first, skipping items with m_iViewFlag 0.
		/// Example with every item visible: bucket 5 holds keys [3, 7] and bucket 4 holds [2]. Icon
		/// 0 gets item 7, icon 1 item 3, icon 2 item 2.
		/// </summary>
		public void SetItemData( Ord.Client.Menu.CGrowthItemDataCollection ItemDataCollection )
		{
			// Icons are built once, on the first call. Item00 is reused as slot 0 and cloned for
			// the rest. Later calls reuse the same icons and add clones if the viewable count grew.
			if( !m_bCreatedIcons )
			{
				// 表示できるアイテムの数まで増やしていく
				int iItemMax = ItemDataCollection.Data.Count;
				// Only m_iViewableItemNum decides the count. For example, 5 gives the template
				// plus four clones.
				iItemMax = ItemDataCollection.m_iViewableItemNum;
				m_gItemIconList = new List< GameObject >();
				m_gItemIconList.Add( m_gOriginalItemIcon );
				for( int i = 1 ; i < iItemMax ; i++ )
				{
					GameObject gameObj = (GameObject)Object.Instantiate( m_gOriginalItemIcon );
					// SetParent with worldPositionStays false keeps the clone's local layout, so
					// the UIGrid can place it.
					gameObj.transform.SetParent( m_tItems, false );
					m_gItemIconList.Add( gameObj );
				}
				
				m_bCreatedIcons = true;
			}
			// On later calls, clones are appended until the list reaches the current
			// m_iViewableItemNum; the list never shrinks.
			for( int i = m_gItemIconList.Count ; i < ItemDataCollection.m_iViewableItemNum ; i++ )
			{
				GameObject gameObj = (GameObject)Object.Instantiate( m_gOriginalItemIcon );
				gameObj.transform.SetParent( m_tItems, false );
				m_gItemIconList.Add( gameObj );
			}
		
			int iItemNum = 0;
			// Six buckets are read, so SortedItemDataKey must hold at least six lists.
			int RENZOKU_MAX_SIZE = 6;
			for( int i = RENZOKU_MAX_SIZE - 1 ; i >= 0; i-- )
			{
				for( int j = ItemDataCollection.SortedItemDataKey[ i ].Count - 1 ; j >= 0; j-- )
				{				
					int ItemNo = ItemDataCollection.SortedItemDataKey[ i ][ j ];

					Ord.Client.Menu.CGrowthItemData data = ItemDataCollection.Data[ ItemNo ];
				// A hidden item uses no icon, so iItemNum does not advance for it.
				if( data.m_iViewFlag == 0 ) {
					continue;
				}
				
					// iItemNum grows only for shown items. It must stay below the icon count
					// (m_iViewableItemNum), or the list index throws.
					Transform trans = m_gItemIconList[ iItemNum ].transform;
					
					// The collider and the long-press component are added only once per icon, so
					// repeated calls reuse them. nextTime 0.2 is set only when the component is
					// first added.
					if( trans.GetComponent<BoxCollider>() == null )
					{
						trans.gameObject.AddComponent<BoxCollider>();
					}
					
					if( trans.GetComponent<Ord.Client.Menu.CLongPressFunction>() == null )
					{
						trans.gameObject.AddComponent<Ord.Client.Menu.CLongPressFunction>();
						trans.GetComponent<Ord.Client.Menu.CLongPressFunction>().nextTime = 0.2f;
					}
					
					// Copied into per-iteration locals, so each icon's long press shows its own
					// item's text.
					string infoText = data.m_sItemInfo;
					string nameText = data.m_sItemName;
					// Holding an icon opens the shared explanation window with this item's info
					// and name; releasing closes it.
					trans.GetComponent<Ord.Client.Menu.CLongPressFunction>().SetLongPressFunc(
						delegate(){
							Ord.Client.Render.UI.SharePanel.CUIExplanationWindow.Instance.Open( infoText, nameText, 0 );
						}
					);

					trans.GetComponent<Ord.Client.Menu.CLongPressFunction>().SetReleaseFunc(
						delegate(){
							Ord.Client.Render.UI.SharePanel.CUIExplanationWindow.Instance.Close();
						}
					);
					
					if( trans.GetComponent<CLoadTexture>() == null )
					{
						trans.gameObject.AddComponent<CLoadTexture>();
					}
					
					// The old texture is cleared before the asset bundle load, so a reused icon
					// shows nothing of the previous item while the new image loads.
					trans.GetComponent<UITexture>().mainTexture = null;
					trans.GetComponent<CLoadTexture>().targetTexture = trans.GetComponent<UITexture>();
					trans.GetComponent<CLoadTexture>().LoadAssetBundle(data.m_sSpriteName);
					
					// Kurikiyo is shown only for items flagged as in the lineup.
					if( data.m_bInLineup )
					{
						trans.FindChild( "Kurikiyo" ).gameObject.SetActive( true );
					}
					else
					{
						trans.FindChild( "Kurikiyo" ).gameObject.SetActive( false );
					}
					
					// Rarity 4 and above uses RareFrame in place of Frame.
					if( data.m_iRarity >= 4 )
					{
						trans.FindChild( "Frame" ).gameObject.SetActive( false );
						trans.FindChild( "RareFrame" ).gameObject.SetActive( true );
					}
					else
					{
						trans.FindChild( "Frame" ).gameObject.SetActive( true );
						trans.FindChild( "RareFrame" ).gameObject.SetActive( false );
					}
					
					// An item with count 0 is drawn at half brightness. Unity's Color times float
					// also scales alpha: a captured frame colour (1, 0.8, 0.2, 1) becomes (0.5,
					// 0.4, 0.1, 0.5).
					if( data.m_iNum == 0 )
					{
						trans.GetComponent<UITexture>().color = new Color( 0.5f, 0.5f, 0.5f );
						trans.FindChild( "Frame" ).GetComponent<UISprite>().color = m_cFrameColor * 0.5f;
						trans.FindChild( "RareFrame" ).GetComponent<UISprite>().color = new Color( 0.5f, 0.5f, 0.5f );
					}
					else
					{
						trans.GetComponent<UITexture>().color = new Color( 1.0f, 1.0f, 1.0f );
						trans.FindChild( "Frame" ).GetComponent<UISprite>().color = m_cFrameColor * 1.0f;
						trans.FindChild( "RareFrame" ).GetComponent<UISprite>().color = new Color( 1.0f, 1.0f, 1.0f );
					}
					
					// NewLabel replaces Label when the count rose since the last refresh.
					// m_iNum_Old is then overwritten, so the highlight shows once: old 2 and now 5
					// gives NewLabel "x5", and the next call shows Label "x5".
					if( data.m_iNum > data.m_iNum_Old )
					{
						trans.FindChild( "Label" ).gameObject.SetActive( false );
						trans.FindChild( "NewLabel" ).gameObject.SetActive( true );
					}
					else
					{
						trans.FindChild( "Label" ).gameObject.SetActive( true );
						trans.FindChild( "NewLabel" ).gameObject.SetActive( false );			
					}
					
					if( data.m_bNew )
					{
						trans.FindChild( "New" ).gameObject.SetActive( true );
					}
					else
					{
						trans.FindChild( "New" ).gameObject.SetActive( false );
					}
					
					// CUseMaterialWindow.Open reads m_iNum_Old as the held count, so that window
					// sees the count from this refresh.
					data.m_iNum_Old = data.m_iNum;
					
					// Both labels carry the same "x<count>" text, so whichever one is active is
					// correct.
					trans.FindChild( "Label" ).GetComponent<UILabel>().text = "x" + data.m_iNum.ToString();
					trans.FindChild( "NewLabel" ).GetComponent<UILabel>().text = "x" + data.m_iNum.ToString();
					
					++iItemNum;
				}
			}
		}
		
		/// <summary>
		/// Must run before SetItemData and OpenWindow, which use the template, m_tItems and these
		/// cached objects. Clicking BlackPlate closes the window, and the end of the root's
		/// TweenScale calls OnFinishTweenScale.
		/// </summary>
		public void SetUIRoot( Transform tRoot )
		{
			m_tUIRoot = tRoot;
			
			EventDelegate.Set( m_tUIRoot.FindChild( "BlackPlate" ).GetComponent<UIButton>().onClick, OnCloseButton );
			
			m_gOriginalItemIcon = m_tUIRoot.FindChild( "Lineup/UI_ScrollView_Template/ScrollView/Items/Item00" ).gameObject;
			m_cFrameColor = m_gOriginalItemIcon.transform.FindChild( "Frame" ).GetComponent<UISprite>().color;
			m_tItems  = m_tUIRoot.FindChild( "Lineup/UI_ScrollView_Template/ScrollView/Items" );
			
			m_gScrollBar = m_tUIRoot.FindChild( "Lineup/UI_ScrollView_Template/ScrollBar" ).gameObject;
			
			m_gBG = m_tUIRoot.FindChild( "Lineup/BG" ).gameObject;
			m_gTitleLabel = m_tUIRoot.FindChild( "Lineup/TitleLabel" ).gameObject;
			m_gLongTapLabel = m_tUIRoot.FindChild( "Lineup/LongTapLabel" ).gameObject;
			
			m_cScrollBackSprite = m_tUIRoot.FindChild( "Lineup/UI_ScrollView_Template" ).GetComponent<UISprite>();
			
			EventDelegate.Set( m_tUIRoot.GetComponent<TweenScale>().onFinished,  OnFinishTweenScale );
		}
		
		/// <summary>
		/// Activates the root, restarts every scale and alpha tween on it from the beginning, then
		/// repositions the grid so clones added by SetItemData line up.
		/// </summary>
		public void OpenWindow()
		{
			GameObject nuts = m_tUIRoot.gameObject;
			if( null == nuts )
			{
				CLogMan.Log( "★名前指定ミスです" );
				return ;
			}
			nuts.SetActive( true );
			
			TweenScale[] components = nuts.GetComponents<TweenScale>();
			foreach( var Scale in components )
			{
				Scale.enabled = true;
				Scale.ResetToBeginning();
				Scale.Play( true );
			}
			
			TweenAlpha[] components_alpha = nuts.GetComponents<TweenAlpha>();
			foreach( var Alpha in components_alpha )
			{
				Alpha.enabled = true;
				Alpha.ResetToBeginning();
				Alpha.Play( true );
			}
			
			m_tItems.GetComponent<UIGrid>().Reposition();
		}
		
		/// <summary>
		/// Runs OnCloseAction, closes any open explanation window, restores Item00's frame colour
		/// and hides the root. Only the template is restored, because later clones copy it;
		/// existing clones keep their dimmed colours until the next SetItemData recolours them.
		/// </summary>
		public void CloseWindow()
		{
			if( OnCloseAction != null ) { OnCloseAction(); }
			
			Ord.Client.Render.UI.SharePanel.CUIExplanationWindow.Instance.Close();
			
			// 色を戻しておく
			m_gOriginalItemIcon.transform.FindChild( "Frame" ).GetComponent<UISprite>().color = m_cFrameColor;
			
			GameObject nuts = m_tUIRoot.gameObject;
			if( null == nuts )
			{
				CLogMan.Log( "★名前指定ミスです" );
				return ;
			}
			nuts.SetActive( false );
		}
		
		void OnCloseButton()
		{
			CloseWindow();
		}
	}

	//==========================================
	/// <summary>
	/// ラインナップウィンドウ.
	/// </summary>	
	public class LineupWindow
	{
		protected Transform						m_tUIRoot;

		/// <summary>
		/// Slots 0 to 2 are Rea/Item1 to Item3. Slot i+3 is common/ItemList/Item with i as two
		/// digits.
		/// </summary>
		protected GameObject [] 						m_gItems;
		/// <summary>
		/// Set only for slots whose collider SetUIRoot added itself. Other entries stay null and
		/// are skipped by OnFinishTweenScale.
		/// </summary>
		protected UISprite []							m_cItemSprites;
		protected UILabel[]								m_cNumLabels;
		protected UILabel[]								m_cStockLabels;

		/// <summary>
		/// One-shot close callback. OnCloseButton clears it after calling it.
		/// </summary>
		protected Func							OnCloseFunc;

		/// <summary>
		/// SetItemInfoDataList accepts infoID from 0 to 19 only.
		/// </summary>
		protected static int					MAXLIST = 20;
		
		/// <summary>
		/// Runs when the root's TweenScale ends. It pins the tween at its end and the scale at 1,
		/// then resizes each cached sprite's collider to the full-size sprite and toggles the slot
		/// off and on. Both loops do the same work; they are split at slot 3, where the cached
		/// sprite moves from the slot root to its Frame child.
		/// </summary>
		protected void OnFinishTweenScale()
		{
			TweenScale tweenScale = m_tUIRoot.GetComponent<TweenScale>();
			tweenScale.tweenFactor = 1.0f;
			m_tUIRoot.localScale = new Vector3( 1.0f,1.0f,1.0f );
			
			for( int i = 0 ; i < 3 ; i++ )
			{
				if( m_cItemSprites[ i ] == null ) { continue; }
				m_cItemSprites[ i ].ResizeCollider();
				m_gItems[ i ].SetActive( false );
				m_gItems[ i ].SetActive( true );
			}
			
			for( int i = 3 ; i < m_gItems.Length ; i++ )
			{
				if( m_cItemSprites[ i ] == null ) { continue; }
				
				m_cItemSprites[ i ].ResizeCollider();
				
				m_gItems[ i ].SetActive( false );
				m_gItems[ i ].SetActive( true );
			}
		}
		
		public void SetOnCloseFunc( Func onClose )
		{
			OnCloseFunc = onClose;
		}

		/// <summary>
		/// Calls the stored callback and clears it, so a second click does nothing until
		/// SetOnCloseFunc is called again. It does not hide the window itself.
		/// </summary>
		protected void OnCloseButton()
		{
			if( OnCloseFunc != null )
			{
				OnCloseFunc();
				OnCloseFunc = null;
			}
			else {

			}
		}

		/// <summary>
		/// Opening enables and rewinds every TweenScale on the root; closing also sets the scale to
		/// zero.
		/// </summary>
		public void Open( bool bOpen )
		{
			if( m_tUIRoot == null ) {
				// debug(RSC捨て)ビルドでInit前にここに来る可能性がある
				return;
			}
			GameObject nuts = m_tUIRoot.gameObject;
			nuts.SetActive( bOpen );
			if( bOpen )
			{
				TweenScale[] components = nuts.GetComponents<TweenScale>();
				foreach( var Scale in components )
				{
					Scale.enabled = true;
					Scale.ResetToBeginning();
				}
			}
			
			if( !bOpen )
			{
				m_tUIRoot.localScale = new Vector3( 0.0f, 0.0f, 0.0f );
			}
		}

		/// <summary>
		/// Only the first call does any work. maxNum must be at least 3, because slots 0 to 2 are
		/// written directly. The collider check doubles as an "already set up" marker.
		/// </summary>
		public virtual void SetUIRoot( Transform tRoot, int maxNum )
		{
			if( m_tUIRoot != null ) { return ; }

			m_tUIRoot = tRoot;
			
			m_gItems = new GameObject[ maxNum ];
			
			m_cNumLabels = new UILabel[ maxNum ];
			m_cStockLabels = new UILabel[ maxNum ];
			
			m_gItems[ 0 ] = m_tUIRoot.FindChild( "Lineup/All_List/Rea/Item1" ).gameObject;
			m_gItems[ 1 ] = m_tUIRoot.FindChild( "Lineup/All_List/Rea/Item2" ).gameObject;
			m_gItems[ 2 ] = m_tUIRoot.FindChild( "Lineup/All_List/Rea/Item3" ).gameObject;
			m_cItemSprites = new UISprite[ maxNum ];
			
			for( int i = 0 ; i < 3 ; i++ )
			{
				if( m_gItems[ i ].GetComponent<BoxCollider>() == null )
				{
					m_gItems[ i ].AddComponent<BoxCollider>();
					m_gItems[ i ].AddComponent<Ord.Client.Menu.CLongPressFunction>();
					m_gItems[ i ].GetComponent<Ord.Client.Menu.CLongPressFunction>().nextTime = 0.2f;
					m_cItemSprites[ i ] = m_gItems[ i ].GetComponent<UISprite>();
				}
			}
			
			for( int i = 0 ; i < ( maxNum - 3 ) ; i++ )
			{
				int n = i;
				string number = string.Empty;
				// Two-digit numbering: i = 4 gives "Item04", and i = 12 gives "Item12". With
				// maxNum 20 the common slots are Item00 to Item16.
				if( n >= 10 ) { number = n.ToString(); }
				else { number = "0" + n.ToString(); }
				
				m_gItems[ i + 3 ] = m_tUIRoot.FindChild( "Lineup/All_List/common/ItemList/Item" + number ).gameObject;
				// For common slots, the collider and long-press component live on the Frame child
				// rather than the slot root.
				if( m_gItems[ i + 3 ].transform.FindChild( "Frame" ).GetComponent<BoxCollider>() == null )
				{
					m_gItems[ i + 3 ].transform.FindChild( "Frame" ).gameObject.AddComponent<BoxCollider>();
					m_gItems[ i + 3 ].transform.FindChild( "Frame" ).gameObject.AddComponent<Ord.Client.Menu.CLongPressFunction>();
					m_gItems[ i + 3 ].transform.FindChild( "Frame" ).GetComponent<Ord.Client.Menu.CLongPressFunction>().nextTime = 0.2f;
					m_cItemSprites[ i + 3 ] = m_gItems[ i + 3 ].transform.FindChild( "Frame" ).GetComponent<UISprite>();
				}
			}
			
			// The close button label and the BlackPlate both lead to OnCloseButton.
			EventDelegate.Set( m_tUIRoot.FindChild( "Lineup/CloseButton/Label" ).GetComponent<UIButton>().onClick, OnCloseButton );
			EventDelegate.Set( m_tUIRoot.FindChild( "BlackPlate" ).GetComponent<UIButton>().onClick, OnCloseButton );
			EventDelegate.Set( m_tUIRoot.GetComponent<TweenScale>().onFinished,  OnFinishTweenScale );
			
			
			// The number and stock labels are looked up on the slot root for all slots, including
			// common ones.
			for( int i = 0 ; i < maxNum ; i++ )
			{
				m_cNumLabels[ i ] = m_gItems[ i ].transform.FindChild( "SetNumber" ).GetComponent<UILabel>();
				m_cStockLabels[ i ] = m_gItems[ i ].transform.FindChild( "Remaining" ).GetComponent<UILabel>();
			}
			
			// Leaves every slot blank until item data arrives.
			HideIcon();
		}

		/// <summary>
		/// infoID is the slot index. Entries flagged as errors are logged and skipped, and
		/// out-of-range ids are dropped silently. When an id repeats, the later entry overwrites
		/// the earlier one.
		/// </summary>
		public void SetItemInfoDataList( List<Ord.Client.Menu.CHomeTown_Prize.ItemInfoData> IIDList )
		{
			foreach( var v in IIDList ) {
				if( v.ErrorFlag ) {
					CLogMan.Log( "InfoID " + v.infoID.ToString() + ":マスターデータに不具合あり" );
				}
				else if( v.infoID < MAXLIST && v.infoID >= 0 ) {
					SetItemData( v.infoID, v );
				}
			}
		}

		/// <summary>
		/// Writes the count as "x" plus itemNum (itemNum 3 shows "x3"), blanks the stock label and
		/// loads the sprite. It then sets the long-press behaviour on the same object SetUIRoot
		/// gave the component: the slot root for ids below 3, the Frame child otherwise.
		/// </summary>
		protected virtual void SetItemData( int ID, Ord.Client.Menu.CHomeTown_Prize.ItemInfoData IID ) {
			
		    string stockFormat = Ord.Common.TextManager.Instance.GetText(Ord.Common.eTEXT.COMMON_WINDOW, 263);
			string stock = stockFormat.Replace( "{0}", IID.stock.ToString() );
			if( IID.stock <= 0 ) {
				stock = "[ff0000]" + stockFormat.Replace( "{0}", IID.stock.ToString() ) + "[-]";
			}
			
			stock = string.Empty;

			m_cNumLabels[ ID ].text = "x" + IID.itemNum.ToString();
			m_cStockLabels[ ID ].text = string.Empty;

			m_gItems[ ID ].GetComponent<CLoadTexture>().LoadAssetBundle(IID.spriteName);
			Ord.Client.Menu.CLongPressFunction lpf;
			if( ID < 3 ) {
				lpf = m_gItems[ ID ].GetComponent<Ord.Client.Menu.CLongPressFunction>();
			} else {
				lpf = m_gItems[ ID ].transform.FindChild( "Frame" ).GetComponent<Ord.Client.Menu.CLongPressFunction>();
			}

			// CARD entries open the unit details panel at once (nextTime 0) and do nothing on
			// release. Every other category opens the explanation window after 0.2 and closes it
			// on release.
			switch( IID.eCategory ){
			case Ord.Common.Enum.eREWARD_CATEGORY.CARD: // ユニット
				{
					lpf.nextTime = 0.0f;
					lpf.SetLongPressFunc(
						delegate(){
							// Builds a temporary unit from IID.itemID and shows it in the shared
							// unit details panel at the origin, with no move.
							Ord.Client.PlayerData.COneUnitData unit = new Ord.Client.PlayerData.COneUnitData( 0, IID.itemID, 0, 0, 0, 0, new short[ 8 ], 1, false, 0 );
							(Ord.Client.Render.UI.SharePanel.CUIUnitDetails.Instance).SetUnitDetails( unit, new Vector3( 0.0f, 0.0f, 0.0f ), Ord.Client.Render.UI.SharePanel.CUIUnitDetails.eDETAILSTYPE.ALLUNIT, Ord.Client.Render.UI.SharePanel.CUnitDetailsFlic.eMOVETYPE.NOMOVE, false );
						}
					);
					lpf.SetReleaseFunc(
						delegate(){
						}
					);	
				}
				break;
			default:
				{
					lpf.nextTime = 0.2f;
					lpf.SetLongPressFunc(
						delegate(){
							Ord.Client.Render.UI.SharePanel.CUIExplanationWindow.Instance.Open( IID.sItem_outline, IID.name, 0 );
						}
					);
					lpf.SetReleaseFunc(
						delegate(){
							Ord.Client.Render.UI.SharePanel.CUIExplanationWindow.Instance.Close();
						}
					);	
				}
				break;
			}
		}
		
		/// <summary>
		/// Overload for callers with preformatted strings. It writes sNum unchanged and leaves
		/// nextTime as it was. Like SetItemData, it chooses the long-press object by whether ID is
		/// below 3.
		/// </summary>
		public void SetItemData( int ID, string sNum, string sStock, string sSpriteName, string sOutline, string name )
		{
			m_cNumLabels[ ID ].text = sNum;
			m_cStockLabels[ ID ].text = sStock;
			
			m_cStockLabels[ ID ].text = string.Empty;
			
			m_gItems[ ID ].GetComponent<CLoadTexture>().LoadAssetBundle( sSpriteName );
			
			if( ID < 3 )
			{
				m_gItems[ ID ].GetComponent<Ord.Client.Menu.CLongPressFunction>().SetLongPressFunc(
					delegate(){
						Ord.Client.Render.UI.SharePanel.CUIExplanationWindow.Instance.Open( sOutline, name, 0 );
					}
				);

				m_gItems[ ID ].GetComponent<Ord.Client.Menu.CLongPressFunction>().SetReleaseFunc(
					delegate(){
						Ord.Client.Render.UI.SharePanel.CUIExplanationWindow.Instance.Close();
					}
				);
			}
			else
			{
				m_gItems[ ID ].transform.FindChild( "Frame" ).GetComponent<Ord.Client.Menu.CLongPressFunction>().SetLongPressFunc(
					delegate(){
						Ord.Client.Render.UI.SharePanel.CUIExplanationWindow.Instance.Open( sOutline, name, 0 );
					}
				);

				m_gItems[ ID ].transform.FindChild( "Frame" ).GetComponent<Ord.Client.Menu.CLongPressFunction>().SetReleaseFunc(
					delegate(){
						Ord.Client.Render.UI.SharePanel.CUIExplanationWindow.Instance.Close();
					}
				);
			}
		}

		/// <summary>
		/// Resets the texture and empties both labels on every non-null slot. A missing label is
		/// logged and the other label is still cleared.
		/// </summary>
		public void HideIcon()
		{
			if( m_tUIRoot == null ) {
				// debug(RSC捨て)ビルドでInit前にここに来る可能性がある
				return;
			}

			foreach( GameObject go in m_gItems )
			{
				if( go != null )
				{
					go.GetComponent<CLoadTexture>().ResetTexture();
					
					UILabel labelStock = go.transform.FindChild( "Remaining" ).GetComponent<UILabel>();
					if( labelStock == null ) {
						CLogMan.Log( "在庫表示用のラベルがない" );
					} else {
						labelStock.text = string.Empty;
					}
					
					UILabel labelNum = go.transform.FindChild( "SetNumber" ).GetComponent<UILabel>();
					if( labelNum == null ) {
						CLogMan.Log( "獲得数のラベルがない" );
					} else {
						labelNum.text = string.Empty;
					}
				}
			}
		}

		public delegate void Func();
	}

	/// <summary>
	/// Differs from the base in three ways: the three Rea items are forced active, null slots are
	/// skipped, and SetItemData writes the item name into the Remaining label instead of leaving it
	/// empty.
	/// </summary>
	public class LineupWindow_b2 : LineupWindow
	{
		public override void SetUIRoot( Transform tRoot, int maxNum )
		{
			if( m_tUIRoot != null ) { return ; }

			m_tUIRoot = tRoot;
			
			m_gItems = new GameObject[ maxNum ];
			
			m_cNumLabels = new UILabel[ maxNum ];
			m_cStockLabels = new UILabel[ maxNum ];
			
			m_gItems[ 0 ] = m_tUIRoot.FindChild( "Lineup/All_List/Rea/Item1" ).gameObject;
			m_gItems[ 1 ] = m_tUIRoot.FindChild( "Lineup/All_List/Rea/Item2" ).gameObject;
			m_gItems[ 2 ] = m_tUIRoot.FindChild( "Lineup/All_List/Rea/Item3" ).gameObject;
			
			// Forced active here, so the Rea slots show even if the prefab has them off.
			m_gItems[ 0 ].SetActive( true );
			m_gItems[ 1 ].SetActive( true );
			m_gItems[ 2 ].SetActive( true );
			
			m_cItemSprites = new UISprite[ maxNum ];
			
			for( int i = 0 ; i < 3 ; i++ )
			{
				if( m_gItems[ i ] == null ) { continue; }
				
				if( m_gItems[ i ].GetComponent<BoxCollider>() == null )
				{
					m_gItems[ i ].AddComponent<BoxCollider>();
					m_gItems[ i ].AddComponent<Ord.Client.Menu.CLongPressFunction>();
					m_gItems[ i ].GetComponent<Ord.Client.Menu.CLongPressFunction>().nextTime = 0.2f;
					m_cItemSprites[ i ] = m_gItems[ i ].GetComponent<UISprite>();
				}
			}
			
			for( int i = 0 ; i < ( maxNum - 3 ) ; i++ )
			{
				int n = i;
				string number = string.Empty;
				if( n >= 10 ) { number = n.ToString(); }
				else { number = "0" + n.ToString(); }
				
				m_gItems[ i + 3 ] = m_tUIRoot.FindChild( "Lineup/All_List/common/ItemList/Item" + number ).gameObject;
				if( m_gItems[ i + 3 ].transform.FindChild( "Frame" ).GetComponent<BoxCollider>() == null )
				{
					m_gItems[ i + 3 ].transform.FindChild( "Frame" ).gameObject.AddComponent<BoxCollider>();
					m_gItems[ i + 3 ].transform.FindChild( "Frame" ).gameObject.AddComponent<Ord.Client.Menu.CLongPressFunction>();
					m_gItems[ i + 3 ].transform.FindChild( "Frame" ).GetComponent<Ord.Client.Menu.CLongPressFunction>().nextTime = 0.2f;
					m_cItemSprites[ i + 3 ] = m_gItems[ i + 3 ].transform.FindChild( "Frame" ).GetComponent<UISprite>();
				}
			}
			
			EventDelegate.Set( m_tUIRoot.FindChild( "Lineup/CloseButton/Label" ).GetComponent<UIButton>().onClick, OnCloseButton );
			EventDelegate.Set( m_tUIRoot.FindChild( "BlackPlate" ).GetComponent<UIButton>().onClick, OnCloseButton );
			EventDelegate.Set( m_tUIRoot.GetComponent<TweenScale>().onFinished,  OnFinishTweenScale );
			
			
			for( int i = 0 ; i < maxNum ; i++ )
			{
				if( m_gItems[ i ] == null ) { continue; }
				
				m_cNumLabels[ i ] = m_gItems[ i ].transform.FindChild( "SetNumber" ).GetComponent<UILabel>();
				m_cStockLabels[ i ] = m_gItems[ i ].transform.FindChild( "Remaining" ).GetComponent<UILabel>();
			}

			HideIcon();
		}

		/// <summary>
		/// Same count, sprite and long-press setup as the base. The Remaining label ends up holding
		/// IID.name; for example, an item named "Potion" shows "x3" and "Potion".
		/// </summary>
		protected override void SetItemData( int ID_Original, Ord.Client.Menu.CHomeTown_Prize.ItemInfoData IID ) {

			int ID = ID_Original;
			
		    string stockFormat = Ord.Common.TextManager.Instance.GetText(Ord.Common.eTEXT.COMMON_WINDOW, 263);
			string stock = stockFormat.Replace( "{0}", IID.stock.ToString() );
			if( IID.stock <= 0 ) {
				stock = "[ff0000]" + stockFormat.Replace( "{0}", IID.stock.ToString() ) + "[-]";
			}
			
			stock = string.Empty;
			
			m_cNumLabels[ ID ].text = "x" + IID.itemNum.ToString();
			m_cStockLabels[ ID ].text = stock;
			
			m_gItems[ ID ].GetComponent<CLoadTexture>().LoadAssetBundle( IID.spriteName );
			
			// Overwrites the stock text written two lines above, so the name is what stays on
			// screen.
			m_cStockLabels[ ID ].text = IID.name;
			
			Ord.Client.Menu.CLongPressFunction lpf;
			if( ID < 3 ) {
				lpf = m_gItems[ ID ].GetComponent<Ord.Client.Menu.CLongPressFunction>();
			} else {
				lpf = m_gItems[ ID ].transform.FindChild( "Frame" ).GetComponent<Ord.Client.Menu.CLongPressFunction>();
			}
			
			switch( IID.eCategory ){
			case Ord.Common.Enum.eREWARD_CATEGORY.CARD: // ユニット
				{
					lpf.nextTime = 0.0f;
					
					lpf.SetLongPressFunc(
						delegate(){
							Ord.Client.PlayerData.COneUnitData unit = new Ord.Client.PlayerData.COneUnitData( 0, IID.itemID, 0, 0, 0, 0, new short[ 8 ], 1, false, 0 );
							(Ord.Client.Render.UI.SharePanel.CUIUnitDetails.Instance).SetUnitDetails( unit, new Vector3( 0.0f, 0.0f, 0.0f ), Ord.Client.Render.UI.SharePanel.CUIUnitDetails.eDETAILSTYPE.ALLUNIT, Ord.Client.Render.UI.SharePanel.CUnitDetailsFlic.eMOVETYPE.NOMOVE, false );
						}
					);
					lpf.SetReleaseFunc(
						delegate(){
						}
					);
				}
				break;
			default:
				{
					lpf.nextTime = 0.2f;
					
					lpf.SetLongPressFunc(
						delegate(){
							Ord.Client.Render.UI.SharePanel.CUIExplanationWindow.Instance.Open( IID.sItem_outline, IID.name, 0 );
						}
					);
					lpf.SetReleaseFunc(
						delegate(){
							Ord.Client.Render.UI.SharePanel.CUIExplanationWindow.Instance.Close();
						}
					);	
				}
				break;
			}
		}
	}

	//==========================================
	/// <summary>
	/// 殻登録ウィンドウ.
	/// </summary>	
	public class UnitListWindow
	{
		Transform		m_tUIRoot;
		Transform		m_tMaterial;
		Transform 		m_tScrollObjects;
		
		GameObject 		m_gOriginalStone;
		
		/// <summary>
		/// Scroll threshold from CNGUIScrollViewController. Drag scrolling is turned on when the
		/// visible entries reach this count.
		/// </summary>
		int				scrollCount;
		
		public delegate void FuncVoidFromInt( int id );
		
		/// <summary>
		/// Called with the unit id of the clicked stone. The click lambda calls it without a null
		/// check, so it must be set before any stone is clicked.
		/// </summary>
		FuncVoidFromInt onClickStoneFunc;
		
		CUseMaterialWindow m_cUseMaterialWindow;
		
		public UnitListWindow()
		{
		}
		
		public void SetOnClickStoneFunc( FuncVoidFromInt func )
		{
			onClickStoneFunc = func;
		}
		
		/// <summary>
		/// Must run before SetUnitDataList and before UseMaterialWindow is first read, since both
		/// use parts cached here. It also destroys any clones left from earlier.
		/// </summary>
		public void SetTransform( Transform trans )
		{
			m_tUIRoot = trans;
			
			m_tMaterial		= m_tUIRoot.FindChild( "UnitMaterial" );
			
			m_tScrollObjects = m_tUIRoot.FindChild( "ScrollView/Items" );
			scrollCount = m_tUIRoot.GetComponent<CNGUIScrollViewController>().m_ScrollCount;
			
			m_gOriginalStone = m_tScrollObjects.FindChild( "Item00" ).gameObject;
			
			ClearObjects();
		}
		
		/// <summary>
		/// Ignored while the connection reports online. Otherwise it closes the list and switches
		/// the menu section to CSect_GachaSelect.
		/// </summary>
		void OnClickCloseButton()
		{
			if( Ord.Client.Menu.CCLConnect.Instance.IsOnline ) { return;  }
			
			Close();
			Ord.Client.Menu.CMenuMan.Instance.ChangeSect( "CSect_GachaSelect" );
		}
		
		/// <summary>
		/// Reading UseMaterialWindow creates the material window if needed. The collection is only
		/// stored there, and Open reads it later.
		/// </summary>
		public void SetGrowthItemCollection( Ord.Client.Menu.CGrowthItemDataCollection GrowthItem )
		{
			UseMaterialWindow.SetItemData( GrowthItem );
		}
		
		/// <summary>
		/// Counts the visible entries first to decide scrolling: with scrollCount 4 and five
		/// visible entries, every stone gets drag scrolling. It then fills Item00 and one clone per
		/// further visible entry. Existing clones are not removed here; SetTransform or Close clear
		/// them.
		/// </summary>
		public void SetUnitDataList( List< Ord.Client.Menu.CHomeTown_Prize.CUnitGrowthData > unitDataList )
		{
			// Hidden first, so with no visible entries the template stays hidden.
			m_gOriginalStone.SetActive(false);
			int childcount = 0;
			bool bscroll = false;
			int ln = 0;
			foreach( var data in unitDataList )
			{
				if( !data.CanView() ) continue;
				++ln;
			}
			if( ln >= scrollCount ) bscroll = true;
			else bscroll = false;
			
			/// 石をリストに突っ込んでいく
			foreach( var data in unitDataList ){
				if( !data.CanView() ) continue;
				
				Transform trans;
				// childcount counts only visible entries, so the first visible entry always reuses
				// the template.
				if( childcount == 0 ){
					m_gOriginalStone.SetActive(true);
					trans = m_gOriginalStone.transform;
				} else {
					GameObject clone = (GameObject)Object.Instantiate( m_gOriginalStone );
					// Assigning parent keeps world scale, so the local scale is set back to 1
					// afterwards.
					clone.transform.parent = m_tScrollObjects;
					trans = clone.transform;
					trans.localScale = new Vector3( 1, 1, 1 );
				}
				
				trans.FindChild( "UI_Stone" ).GetComponent<UIDragScrollView>().enabled = bscroll;
				
				CLoadTexture illust_texture = trans.FindChild( "UI_Stone/Unit_Illust" ).GetComponent<CLoadTexture>();
				if( illust_texture == null ){
					illust_texture = trans.FindChild("UI_Stone/Unit_Illust").gameObject.AddComponent<CLoadTexture>();
				}
				illust_texture.targetTexture = trans.FindChild( "UI_Stone/Unit_Illust" ).GetComponent< UITexture >();
				illust_texture.LoadAssetBundle( data.s_imageName );
				
				trans.FindChild( "UI_Stone/Frame" ).GetComponent< UISprite >().spriteName = data.s_FrameName;
				
				illust_texture.LoadMaterial( data.s_MaterialName );
				
				// A two-digit cost is split into two sprites. Cost 12 gives Cost10_10 "Cost_1" and
				// Cost10_1 "Cost_2"; below 10, only Cost1 shows.
				if( data.i_cost >= 10 ){
					trans.FindChild( "UI_Stone/Status/Cost/Cost1" ).gameObject.SetActive( false );
					trans.FindChild( "UI_Stone/Status/Cost/Cost10_1" ).gameObject.SetActive( true );
					trans.FindChild( "UI_Stone/Status/Cost/Cost10_10" ).gameObject.SetActive( true );
					trans.FindChild( "UI_Stone/Status/Cost/Cost10_1" ).gameObject.GetComponent<UISprite>().spriteName = "Cost_" + (data.i_cost%10).ToString();
					trans.FindChild( "UI_Stone/Status/Cost/Cost10_10" ).gameObject.GetComponent<UISprite>().spriteName = "Cost_" + (data.i_cost/10).ToString();
				} else {
					trans.FindChild( "UI_Stone/Status/Cost/Cost1" ).gameObject.SetActive( true );
					trans.FindChild( "UI_Stone/Status/Cost/Cost10_1" ).gameObject.SetActive( false );
					trans.FindChild( "UI_Stone/Status/Cost/Cost10_10" ).gameObject.SetActive( false );
					trans.FindChild( "UI_Stone/Status/Cost/Cost1" ).gameObject.GetComponent<UISprite>().spriteName = "Cost_" + data.i_cost.ToString();
				}
				
				// Attack digits are split the same way. Attack 235 gives num100 "Num_Small_2",
				// num10 235 % 100 / 10 = 3 and num1 5; attack 7 shows only num1 "Num_Small_7".
				if( data.i_atk >= 100 ){
					trans.FindChild( "UI_Stone/Status/Attack/num100" ).gameObject.SetActive( true );
					trans.FindChild( "UI_Stone/Status/Attack/num100" ).GetComponent<UISprite>().spriteName = "Num_Small_" + (data.i_atk/100);
				} else {
					trans.FindChild( "UI_Stone/Status/Attack/num100" ).gameObject.SetActive( false );
				}
				
				if( data.i_atk >= 10 ){
					trans.FindChild( "UI_Stone/Status/Attack/num10" ).gameObject.SetActive( true );
					trans.FindChild( "UI_Stone/Status/Attack/num10" ).GetComponent<UISprite>().spriteName = "Num_Small_" + (data.i_atk%100/10);
				} else {
					trans.FindChild( "UI_Stone/Status/Attack/num10" ).gameObject.SetActive( false );
				}
				
				trans.FindChild( "UI_Stone/Status/Attack/num1" ).GetComponent<UISprite>().spriteName = "Num_Small_" + (data.i_atk%10);
				
				// HP uses the same three-digit split as attack.
				if( data.i_hp >= 100 ){
					trans.FindChild( "UI_Stone/Status/HP/num100" ).gameObject.SetActive( true );
					trans.FindChild( "UI_Stone/Status/HP/num100" ).GetComponent<UISprite>().spriteName = "Num_Small_" + (data.i_hp/100);
				} else {
					trans.FindChild( "UI_Stone/Status/HP/num100" ).gameObject.SetActive( false );
				}
				
				if( data.i_hp >= 10 ){
					trans.FindChild( "UI_Stone/Status/HP/num10" ).gameObject.SetActive( true );
					trans.FindChild( "UI_Stone/Status/HP/num10" ).GetComponent<UISprite>().spriteName = "Num_Small_" + (data.i_hp%100/10);
				} else {
					trans.FindChild( "UI_Stone/Status/HP/num10" ).gameObject.SetActive( false );
				}
				
				trans.FindChild( "UI_Stone/Status/HP/num1" ).GetComponent<UISprite>().spriteName = "Num_Small_" + (data.i_hp%10);
				
				// Units not owned are drawn at half brightness.
				if( data.b_Have ){
					trans.FindChild( "UI_Stone/Unit_Illust" ).GetComponent<UITexture>().color = new Color( 1.0f, 1.0f, 1.0f );
					trans.FindChild( "UI_Stone/Frame" ).GetComponent<UISprite>().color = new Color( 1.0f, 1.0f, 1.0f );
				} else {
					trans.FindChild( "UI_Stone/Unit_Illust" ).GetComponent<UITexture>().color = new Color( 0.5f, 0.5f, 0.5f );
					trans.FindChild( "UI_Stone/Frame" ).GetComponent<UISprite>().color = new Color( 0.5f, 0.5f, 0.5f );
				}

				if( !data.CanView() ) continue;
				// Copied into a loop-local variable, so each stone's click lambda keeps its own
				// unit id.
				int n = data.i_unitID;

				EventDelegate.Set( trans.FindChild( "UI_Stone" ).GetComponent<UIEventTrigger>().onClick, 
				                  ()=>{
					onClickStoneFunc( n );
				}
				);
				childcount++;
			}
			// Lays out the template and the new clones in the grid.
			m_tScrollObjects.GetComponent<UIGrid>().Reposition();
		}
		
		/// <summary>
		/// Destroys every child except the Item00 template. Unity defers Destroy to the end of the
		/// frame, so the children remain in the hierarchy until then.
		/// </summary>
		private void ClearObjects()
		{
			foreach( Transform child in m_tScrollObjects )
			{
				if( child.name != "Item00" ){
					GameObject.Destroy( child.gameObject );
				}
			}
		}
		
		/// <summary>
		/// Shows the list and hides the material sub-window, creating it on first use.
		/// </summary>
		public void Open()
		{
			m_tUIRoot.gameObject.SetActive( true );
			UseMaterialWindow.Close();
		}
		
		public void Close()
		{
			m_tUIRoot.gameObject.SetActive( false );
			ClearObjects();
		}
		
		/// <summary>
		/// Created on first read from the UnitMaterial child cached by SetTransform.
		/// </summary>
		public CUseMaterialWindow UseMaterialWindow
		{
			get
			{
				if( m_cUseMaterialWindow == null )
				{
					m_cUseMaterialWindow = new CUseMaterialWindow();
					m_cUseMaterialWindow.GetUIs( m_tMaterial );
				}
				
				return m_cUseMaterialWindow;
			}
		}
		
		/// <summary>
		/// 素材を呼び出す用.
		/// </summary>	
		public class CUseMaterialWindow
		{
			Transform						m_tUIRoot;
			
			GameObject						m_gOriginalObject;
			
			Transform						m_tScrollRoot;
			
			UIGrid 							m_cGrid;
			
			/// <summary>
			/// Stored by SetItemData. Open indexes its Data by material item id and reads
			/// m_iNum_Old, which GrowthMaterialWindow.SetItemData sets to the current count on each
			/// refresh.
			/// </summary>
			Ord.Client.Menu.CGrowthItemDataCollection m_cItemDataCollection;
			
			public CUseMaterialWindow()
			{
			}
			
			/// <summary>
			/// Clicking CloseCollider hides this window.
			/// </summary>
			public void GetUIs( Transform tRoot )
			{
				m_tUIRoot = tRoot;
				
				m_tScrollRoot = m_tUIRoot.FindChild( "ScrollView/Items" );
				m_cGrid = m_tScrollRoot.GetComponent<UIGrid>();
				
				m_gOriginalObject	= m_tScrollRoot.FindChild( "Item00" ).gameObject;
				
				EventDelegate.Set( m_tUIRoot.FindChild( "CloseCollider" ).GetComponent<UIEventTrigger>().onClick, Close );
			}
			
			public void SetItemData( Ord.Client.Menu.CGrowthItemDataCollection ItemDataCollection )
			{
				m_cItemDataCollection = ItemDataCollection;
			}
			
			private void ClearObjects()
			{
				foreach( Transform child in m_tScrollRoot )
				{
					if( child.name != "Item00" ){
						GameObject.Destroy( child.gameObject );
					}
				}
			}

			/// <summary>
			/// Builds one row per release level: row n is labelled "Lv" n+1 and shows three
			/// material slots. SetItemData must have run first, and cUseItemsData needs
			/// iReleaseLevel entries with three items each. With iReleaseLevel 0 no row is built,
			/// and Item00 keeps whatever it showed before.
			/// </summary>
			public void Open( Ord.Client.Menu.CHomeTown_Prize.CUnitGrowthData unitData )
			{
				m_tUIRoot.gameObject.SetActive( true );
				m_tUIRoot.FindChild( "TitleLabel" ).GetComponent<UILabel>().text = unitData.s_UnitName;
				
				ClearObjects();
				
				for( int n = 0; n < unitData.iReleaseLevel; n++ ){
					Transform trans;
					if( n == 0 ){
						trans = m_gOriginalObject.transform;
					}else{
						GameObject clone = (GameObject)Object.Instantiate( m_gOriginalObject );
						clone.transform.parent = m_tScrollRoot;
						clone.transform.localScale = new Vector3( 1, 1, 1 );
						trans = clone.transform;
					}
					
					trans.FindChild( "LvLabel" ).GetComponent<UILabel>().text = "Lv" + (n+1).ToString();
					
					for( int i = 0; i < 3; i++ ){
						Transform icons = trans.FindChild("Material/Icon" + (i+1).ToString());
						Transform numLabel   = trans.FindChild("Material/Number" + (i+1).ToString());
						
						// A material id of 1 hides the slot's icon and count.
						if( unitData.cUseItemsData[n].items[i].itemId == 1 ){
							icons.gameObject.SetActive( false );
							numLabel.gameObject.SetActive( false );
						} else {
							icons.gameObject.SetActive( true );
							numLabel.gameObject.SetActive( true );
							
							// スプライトNameをHaveから取る
							string spriteName = Ord.Client.Render.CRenderDef.GetItemNo2Name( unitData.cUseItemsData[n].items[i].itemId );
							icons.GetComponent<CLoadTexture>().LoadAssetBundle( spriteName );
							
							// Haveに持っている数
							int have = m_cItemDataCollection.Data[ unitData.cUseItemsData[ n ].items[ i ].itemId ].m_iNum_Old;
							
							// Shows held over needed. Held 2 and needed 5 gives "2/5" in red (1,
							// 36/256, 36/256), about (1, 0.14, 0.14); held 5 or more shows white.
							string countText = have + "/" + unitData.cUseItemsData[ n ].items[ i ].num;
							
							numLabel.GetComponent<UILabel>().text = countText;
							
							if( m_cItemDataCollection.Data[ unitData.cUseItemsData[ n ].items[ i ].itemId ].m_iNum_Old < unitData.cUseItemsData[ n ].items[ i ].num ) {
								numLabel.GetComponent<UILabel>().color = new Color( 1.0f, 36.0f/256.0f, 36.0f/256.0f );
							}
							else {
								numLabel.GetComponent<UILabel>().color = new Color( 1.0f, 1.0f, 1.0f );
							}
						}
					}
				}
				
				// The grid is enabled before Reposition so the rows are laid out even if it was
				// turned off.
				m_cGrid.enabled = true;
				m_cGrid.Reposition();
			}
			
			public void Close()
			{
				m_tUIRoot.gameObject.SetActive( false );
			}
		}
	}

	//==========================================
	/// <summary>
	/// ガチャ選択ウィンドウ.
	/// </summary>	
	public class GachaSelectWindow
	{
		Transform		m_tUIRoot;

		Transform 		m_tScrollObjects;
		
		GameObject 		m_gOriginalObject;
		
		/// <summary>
		/// One wrapper per entry of GachaIDList, in the same order. SetGachaIDList rebuilds it.
		/// </summary>
		List< GachaSelectButton > GachaSelectButtonList;
		
		List< int >						GachaIDList;
		
		int scrollCount;
		
		public Func OpenUnitListFunc;
		
		/// <summary>
		/// Set by a select button just before its callback runs; it stays -1 until the first click.
		/// </summary>
		public int SelectedGachaID = -1;

		public GachaSelectWindow()
		{
		}

		private void ClearObjects()
		{
			foreach( Transform child in m_tScrollObjects )
			{
				if( child.name != "Item00" ){
					GameObject.Destroy( child.gameObject );
				}
			}
		}
		
		/// <summary>
		/// Requires SetTransform first, since it needs the template and scrollCount. It keeps the
		/// caller's list reference, destroys old clones, then uses Item00 for the first id and one
		/// clone for each further id. Drag scrolling is on for every button when the id count
		/// reaches scrollCount. An empty list builds no wrappers and leaves the template untouched.
		/// </summary>
		public void SetGachaIDList( List< int > gachaIDs )
		{
			GachaIDList = gachaIDs;
			
			GachaSelectButtonList = new List< GachaSelectButton >();
			
			ClearObjects();
			
			for( int i = 0 ; i < GachaIDList.Count ; i++ )
			{
				GachaSelectButtonList.Add( new GachaSelectButton() );
				
				Transform trans;
				
				if( i >= 1 )
				{
					GameObject obj = (GameObject)Object.Instantiate( m_gOriginalObject );
					trans = obj.transform;
					trans.parent = m_tScrollObjects;
					trans.localScale = new Vector3( 1, 1, 1 );
				}
				else
				{
					trans = m_gOriginalObject.transform;
				}
				
				// Binds the button's click to OnClickSelectButton, which forwards to the callback
				// from SetFunc.
				GachaSelectButtonList[ i ].Set( trans, GachaIDList[ i ], OnClickSelectButton );
				
				// The button's click handlers write SelectedGachaID through parent, so parent must
				// be set before any click.
				GachaSelectButtonList[ i ].parent = this;
				
				// スクロールボタンを禁止
				if( GachaIDList.Count >= scrollCount ){
					trans.GetComponent<UIDragScrollView>().enabled = true;
				}else{
					trans.GetComponent<UIDragScrollView>().enabled = false;
				}
				
				// Routes the button's unit-list handler through OpenUnitList to OpenUnitListFunc.
				GachaSelectButtonList[i].SetUnitListFunc( OnClickUnitListButton );
			}
		}
		
		private void OnClickUnitListButton()
		{
			OpenUnitList();
		}
		
		public void SetOpenUnitListFunc( Func func )
		{
			OpenUnitListFunc = func;
		}
		
		private void OpenUnitList()
		{
			if( OpenUnitListFunc != null ) { OpenUnitListFunc(); }
		}
		
		/// <summary>
		/// All three lookups are fixed paths under Gasha_Lineup.
		/// </summary>
		public void GetUI()
		{
			m_tScrollObjects 	= m_tUIRoot.FindChild( "Gasha_Lineup/ScrollView/Items" );
			m_gOriginalObject = m_tUIRoot.FindChild( "Gasha_Lineup/ScrollView/Items/Item00" ).gameObject;
			
			scrollCount = m_tUIRoot.FindChild( "Gasha_Lineup" ).GetComponent<CNGUIScrollViewController>().m_ScrollCount;
		}
		
		Func OnClickSelectFunc;

		public void SetFunc( Func onClick )
		{
			OnClickSelectFunc = onClick;
		}
		
		void OnClickSelectButton()
		{
			if( OnClickSelectFunc != null ) { OnClickSelectFunc(); }
		}

		public void SetTransform( Transform root )
		{
			m_tUIRoot = root;
			GetUI();
		}

		/// <summary>
		/// Repositions the grid for the clones built by SetGachaIDList. While m_iTutorialState is
		/// below 86, every button shows its finger-tap hint.
		/// </summary>
		public void Open()
		{
			m_tUIRoot.gameObject.SetActive( true );
			
			m_tScrollObjects.GetComponent<UIGrid>().Reposition();
			
			if( Ord.Client.Menu.CCLConnect.Instance.m_iTutorialState < 86 ) {
				foreach( var v in GachaSelectButtonList ) {
					v.ViewFingerTap( true );
				}
			}
		}

		/// <summary>
		/// Only the first button's tween and hint are reset, since the clones are then destroyed
		/// and Item00 alone survives to be reused. The root is hidden last.
		/// </summary>
		public void Close()
		{
			if( GachaSelectButtonList != null && GachaSelectButtonList.Count > 0 && GachaSelectButtonList[ 0 ] != null ) {
				GachaSelectButtonList[ 0 ].ResetTween();
				GachaSelectButtonList[ 0 ].ViewFingerTap( false );
			}
			ClearObjects();
			m_tUIRoot.gameObject.SetActive( false );
		}

		/// <summary>
		/// ガチャ選択ボタン.
		/// </summary>
		public class GachaSelectButton
		{
			Transform						m_tUIRoot;

			int								GachaID;
			string							spriteID;
			string							gachaName;
			
			public GachaSelectWindow		parent;
			
			Func							OnClickFunc;
			Func							OnClickUnitListFunc;

			public GachaSelectButton()
			{
			}

			public void ViewFingerTap( bool bView )
			{
				m_tUIRoot.FindChild( "UI_FingerTap" ).gameObject.SetActive( bView ) ;
			}
			
			/// <summary>
			/// Adds a CLoadTexture to IconTexture if it has none, points it at that object's
			/// UITexture and loads the named bundle.
			/// </summary>
			private void SetTopicIcon( string textureName )
			{
				CLoadTexture texture = m_tUIRoot.FindChild( "IconTexture" ).GetComponent<CLoadTexture>();
				if( texture == null ){
					texture = m_tUIRoot.FindChild("IconTexture").gameObject.AddComponent<CLoadTexture>();
				}
				texture.targetTexture = m_tUIRoot.FindChild( "IconTexture" ).GetComponent< UITexture >();
				
				texture.LoadAssetBundle( textureName );
			}

			/// <summary>
			/// Same pattern as SetTopicIcon, applied to the base child.
			/// </summary>
			private void SetMainTexture( string textureName )
			{
				CLoadTexture texture = m_tUIRoot.FindChild( "base" ).GetComponent<CLoadTexture>();
				if( texture == null ){
					texture = m_tUIRoot.FindChild("base").gameObject.AddComponent<CLoadTexture>();
				}
				texture.targetTexture = m_tUIRoot.FindChild( "base" ).GetComponent< UITexture >();

				texture.LoadAssetBundle( textureName );
			}

			/// <summary>
			/// Looks up the gacha's sprite id in the master data, loads it into base, writes the
			/// gacha name text into RegionLabel and hides the lineup button. A later call replaces
			/// the click binding.
			/// </summary>
			public void Set( Transform trans, int id, Func onClick )
			{
				m_tUIRoot = trans;
				GachaID = id;
				
				OnClickFunc = onClick;
				
				EventDelegate.Set( m_tUIRoot.GetComponent<UIButton>().onClick, OnClickButton );
				
				Ord.Common.MGachaListMasterData data;
				Ord.Common.MGachaListMaster.Instance.TryGetMasterData( GachaID, out data );
				
				spriteID = data.Gacha_sprite_id;
				
				SetMainTexture( spriteID );
				
				gachaName = Ord.Common.TextManager.Instance.GetText( Ord.Common.eTEXT.GACHA_NAME, GachaID );
				
				m_tUIRoot.FindChild( "RegionLabel" ).GetComponent<UILabel>().text = gachaName;
				
				ViewUnitLineupButton( false );
			}
			
			private void ViewUnitLineupButton( bool bView )
			{
				m_tUIRoot.FindChild( "GashaLineupButton" ).gameObject.SetActive( bView );
			}
			
			/// <summary>
			/// Records this gacha as selected before running the callback, so code reached through
			/// the callback, such as ResetGachaSelectDisplay, reads the new id.
			/// </summary>
			private void OnClickButton()
			{
				parent.SelectedGachaID = GachaID;
				OnClickFunc();
			}
			
			public  void SetUnitListFunc( Func func )
			{
				OnClickUnitListFunc = func;
			}

			private void OnClickUnitListButton()
			{
				parent.SelectedGachaID = GachaID;
				OnClickUnitListFunc();
			}

			/// <summary>
			/// Rewinds and enables the scale and alpha tweens on IconTexture without playing them;
			/// a missing IconTexture is skipped.
			/// </summary>
			public void ResetTween()
			{
				Transform trans = m_tUIRoot.FindChild( "IconTexture" );
				if( trans != null ) {
					TweenScale[] components = trans.GetComponents<TweenScale>();
					foreach( var Scale in components ) {
						Scale.enabled = true;
						Scale.ResetToBeginning();
					}
					
					TweenAlpha[] components_alpha = trans.GetComponents<TweenAlpha>();
					foreach( var Alpha in components_alpha ) {
						Alpha.enabled = true;
						Alpha.ResetToBeginning();
					}
				}
			}
		}

		/// <summary>
		/// Parameterless callback type used for the select, unit-list and click handlers in this
		/// window.
		/// </summary>
		public delegate void Func();
	}
}
