/*
 * Holds the controllers for the quest theater UI: a window of up to five choices, cloned arrows,
 * cloned UI prefabs, two kinds of talk window, the Opeko sprite, and a reset for the talk text.
 * Each controller looks up its objects by child name under a root taken from the CMenuMan or
 * CUITheater singleton inside Initialize. The other methods use those cached references, so
 * Initialize has to run first. Objects that are cloned at runtime are kept in lists or a
 * dictionary, so that Clear and AllClear can destroy them later.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Ord.Client.Menu;

namespace Ord.Client.Render.UI.SharePanel
{
	public class SelectWindowControll
	{
		private UnityEngine.Transform	m_tUIRoot;
		/// <summary>
		/// Five is the fixed number of choice buttons, and both arrays are sized from it.
		/// </summary>
		private const int	m_iSelectorMax = 5;
		private UnityEngine.GameObject	m_gSelectBase;
		public UnityEngine.GameObject[] m_gSelect = new UnityEngine.GameObject[m_iSelectorMax];
		private UILabel[]	m_cSelectLabel = new UILabel[m_iSelectorMax];

		public void Initialize()
		{
			// The null checks let Initialize run more than once: only the references still missing
			// are looked up again.
			if( m_tUIRoot == null ){
				m_tUIRoot = CMenuMan.Instance.QuestTheater.transform.FindChild("SelectWindow");
			}

			if( m_gSelectBase == null ){
				m_gSelectBase = m_tUIRoot.FindChild("SelectBase").gameObject;
			}

			for( int i = 0; i < m_iSelectorMax; i++ ){
				if( m_gSelect[i] == null ){
					m_gSelect[i] = m_tUIRoot.FindChild(string.Format("Select{0}", i)).gameObject;
					m_cSelectLabel[i] = m_gSelect[i].transform.FindChild("ButtonLabel").GetComponent<UILabel>();
					m_gSelect[i].SetActive(false);

					// A trigger is added, and its handler bound, only when the button has no
					// UIEventTrigger yet. This keeps the handler from being added twice. For
					// example, Select2 is bound to the method named OnClickSelect2 on
					// CQuestMan.Instance.
					UIEventTrigger	cTrigger = m_gSelect[i].GetComponent<UIEventTrigger>();
					if(cTrigger == null){
						cTrigger = m_gSelect[i].AddComponent<UIEventTrigger>();
						EventDelegate.Add(
							cTrigger.onClick,
							new EventDelegate(CQuestMan.Instance, string.Format("OnClickSelect{0}",i))
							);
					}
				}
			}
		}

		/// <summary>
		/// Each of the five slots gets one string in order, and the rest are hidden. For example,
		/// three strings show Select0 to Select2 with those labels and hide Select3 and Select4.
		/// </summary>
		public void Open(string[] sSelectors)
		{
			m_tUIRoot.gameObject.SetActive(true);
			for( int i = 0; i < m_iSelectorMax; i++ ){
				// More than five strings logs and returns on the first pass. By then the root is
				// already active, but no button or SelectBase has been changed.
				if( sSelectors.Length > m_iSelectorMax ){
					CLogMan.Log("ERROR!　過剰な入力");
					return;
				}

				if( i < sSelectors.Length ){
					m_gSelect[i].SetActive(true);
					m_cSelectLabel[i].text = sSelectors[i];
				} else {
					m_gSelect[i].SetActive(false);
				}
			}
			m_gSelectBase.SetActive(true);
		}
		/// <summary>
		/// Only the buttons and SelectBase are hidden; the SelectWindow root itself is set active.
		/// </summary>
		public void Close()
		{
			for( int i = 0; i < m_iSelectorMax; i++ ){
				m_gSelect[i].SetActive(false);
			}
			m_gSelectBase.SetActive(false);
			m_tUIRoot.gameObject.SetActive(true);
		}
	
	}

	/// <summary>
	/// Clones the CreateUI/UI_Arrow template under the theater root and keeps every clone in
	/// arrows, so the clones can be destroyed one at a time or all together.
	/// </summary>
	public class ArrowControll
	{
		private UnityEngine.Transform m_tUIRoot;
		private UnityEngine.Transform m_tUIArrow;
		List<UnityEngine.GameObject> arrows = new List<GameObject>();

		public void Initialize(){
			m_tUIRoot = CUITheater.Instance.m_tUIRoot;
			m_tUIArrow = m_tUIRoot.FindChild("CreateUI/UI_Arrow");
		}

		public void AllClear(){
			if(arrows.Count == 0){
				return;
			}

			foreach(GameObject item in arrows){
				UnityEngine.Object.Destroy(item);
			}
			arrows.Clear();
		}
		/// <summary>
		/// The index is the position in creation order. Removing one arrow shifts every later index
		/// down by one, and an index out of range is ignored.
		/// </summary>
		public void Clear(int index){
			if(index >= 0 && index < arrows.Count){
				UnityEngine.Object.Destroy(arrows[index]);
				arrows.RemoveAt(index);
			}
		}

		public UnityEngine.GameObject Create(UnityEngine.Vector3 pos , UnityEngine.Vector3 scale , UnityEngine.Vector3 angle){
			UnityEngine.GameObject ArrowSprite_obj = UnityEngine.Object.Instantiate(m_tUIArrow.gameObject) as UnityEngine.GameObject;
			ArrowSprite_obj.name = "ArrowSprite";
			ArrowSprite_obj.transform.parent = m_tUIRoot;
			// Assigning parent keeps the world transform, so the clone's local scale is reset to 1
			// afterwards.
			ArrowSprite_obj.transform.localScale = new UnityEngine.Vector3(1,1,1);
			ArrowSprite_obj.SetActive(true);
			arrows.Add(ArrowSprite_obj);

			// The position, scale and angle go to the inner UI_Arrow child, not to the clone.
			// eulerAngles sets world rotation.
			UISprite	uiArrow = (UISprite) ArrowSprite_obj.transform.FindChild("UI_Arrow").GetComponent( "UISprite" );
			uiArrow.transform.localPosition	= pos;
			uiArrow.transform.localScale		= scale;
			uiArrow.transform.eulerAngles		= angle;

			return ArrowSprite_obj;
		}
	}

	/// <summary>
	/// Clones a named prefab found under the quest theater's CreateUI and places it under the
	/// theater root. Each clone is tracked either in dic_UI by id or in the UIs list.
	/// </summary>
	public class CreateUIControll
	{
		private UnityEngine.Transform m_tUIRoot;
		public List<UnityEngine.GameObject> UIs = new List<GameObject>();
		public Dictionary<int , UnityEngine.GameObject> dic_UI = new Dictionary<int , GameObject>();

		public void Initialize(){
			m_tUIRoot = CUITheater.Instance.m_tUIRoot;
		}

		/// <summary>
		/// Id-tracked objects are destroyed first, skipping null entries. The list is handled after
		/// that.
		/// </summary>
		public void AllClear(){
			//辞書をすべてクリアしてから、リストをすべてクリアする
			foreach (var item in this.dic_UI)
			{
				if( item.Value != null ){
					UnityEngine.Object.Destroy( item.Value );
				}
			}
			this.dic_UI.Clear();
			if(UIs.Count == 0){
				return;
			}

			foreach(GameObject item in UIs){
				UnityEngine.Object.Destroy(item);
			}
			UIs.Clear();
		}
		/// <summary>
		/// Only id-tracked objects can be removed singly; objects in the list go only through
		/// AllClear.
		/// </summary>
		public void Clear(int index){
			if( this.dic_UI.ContainsKey( index ) ){
				UnityEngine.Object.Destroy(this.dic_UI[index]);
				this.dic_UI.Remove(index);
			}
		}

		public GameObject Create(string prefabName , UnityEngine.Vector3 localpos , float rot , bool bSizeChange ,float sizeX , float sizeY , bool bSliced , bool bUseID , int id)
		{
			UnityEngine.GameObject CreateUI_obj = UnityEngine.Object.Instantiate(CMenuMan.Instance.QuestTheater.transform.FindChild("CreateUI").FindChild(prefabName).gameObject) as UnityEngine.GameObject;
			CreateUI_obj.SetActive(true);
			CreateUI_obj.name = prefabName;
			CreateUI_obj.transform.parent = m_tUIRoot;
			CreateUI_obj.transform.localScale = new UnityEngine.Vector3(1,1,1);
			CreateUI_obj.SetActive(true);

			CreateUI_obj.transform.localPosition = localpos;
			// rot is a world-space z rotation in degrees.
			CreateUI_obj.transform.eulerAngles   = new UnityEngine.Vector3( 0 , 0 , rot );


			// When resizing, three cases apply. With no Sprite child, the scale is sizeX and sizeY
			// directly. With a Sprite child that is not sliced, the scale is the size divided by
			// the Sprite's atlas size. With a sliced Sprite child, each child sprite is resized
			// instead.
			if( bSizeChange )
			{
				UnityEngine.Transform sprite = CreateUI_obj.transform.FindChild("Sprite");
				if( sprite == null ){
					CreateUI_obj.transform.localScale = new UnityEngine.Vector3(sizeX , sizeY , 1);
				}else{
					UISprite frame_tex = sprite.gameObject.GetComponent<UISprite>();
					if(!bSliced){
						// Example: an atlas sprite of 100x50 and a size of 200x100 give scale (2,
						// 2). The two-argument Vector3 sets z to 0.
						CreateUI_obj.transform.localScale = new UnityEngine.Vector3(sizeX / frame_tex.GetAtlasSprite().width , sizeY / frame_tex.GetAtlasSprite().height);
					}else{
						//※※親の大きさ合わせると子供のTexture大きさが変更されてしまうので、変えないようにしておく。

						UISprite[] sprites = CreateUI_obj.transform.GetComponentsInChildren<UISprite>();
						// The root keeps scale 1, and each child widget is resized to its own
						// atlas size times the frame ratio. For example, with a frame 100 wide, a
						// child 40 wide and sizeX 200, the child becomes 80 wide.
						foreach(UISprite cur_sprite in sprites){
							UISpriteData spritedata  = cur_sprite.GetAtlasSprite();
							UIRect       rect        = cur_sprite.GetComponent<UIRect>();

							// The local position is saved before SetRect and restored after it, so
							// only the size changes.
							UnityEngine.Vector3 cachePos = rect.transform.localPosition;
							rect.SetRect(	0, 
							             	0, 
							             	spritedata.width  * sizeX / frame_tex.GetAtlasSprite().width  , 
							             	spritedata.height * sizeY / frame_tex.GetAtlasSprite().height);
							rect.transform.localPosition = cachePos;
						}
					}
				}
			}

			if(bUseID){
				// An id already in the dictionary makes Dictionary.Add throw.
				this.dic_UI.Add(id,CreateUI_obj);
			}else{
				UIs.Add(CreateUI_obj);
			}
			return CreateUI_obj;
		}
	}

	/// <summary>
	/// Shared parts of a talk window. A subclass must set m_tUIRoot before calling base.Initialize,
	/// which then finds TalkText, FaceLabel, End_Mark and the window sprite. m_cFaceIcon is
	/// assigned by the subclasses.
	/// </summary>
	public class TalkWindowControll_Base
	{
		protected Transform		m_tUIRoot;
		protected UILabel		m_cTalkLabel;
		protected UILabel		m_cNameLabel;
		protected GameObject	m_gEndMark;
		protected UISprite		m_cWindowSprite;
		protected UITexture		m_cFaceIcon;

		public virtual void Initialize()
		{
			m_cTalkLabel   = m_tUIRoot.FindChild("TalkText").GetComponent<UILabel>();
			m_cNameLabel   = m_tUIRoot.FindChild("FaceLabel").GetComponent<UILabel>();
			m_gEndMark     = m_tUIRoot.FindChild("End_Mark").gameObject;
			m_cWindowSprite = m_tUIRoot.GetComponent<UISprite>();
		}

		public void SetFaceTexture( string textureName )	{
			// The texture is loaded by asset bundle name through the CLoadTexture component on the
			// face icon's object.
			m_cFaceIcon.GetComponent<CLoadTexture>().LoadAssetBundle(textureName);
		}
		public void ViewNameLabel( bool bView )				{ m_cNameLabel.gameObject.SetActive( bView ); }
		public void SetNameLabel( string name )				{ m_cNameLabel.text = name; }
		public void SetTalkLabel( string text )				{ m_cTalkLabel.text = text; }
		public void SetTalkLabelRect( float x , float y , float width , float height )	{ m_cTalkLabel.SetRect( x , y , width , height ); }
		public void SetTalkLabelPos( Vector3 pos )			{ m_cTalkLabel.transform.localPosition = pos; }
		public void View( bool bView )						{ m_tUIRoot.gameObject.SetActive( bView ); }
		public bool isActive()
		{
			// This checks activeSelf only, so it reports true even when a parent object is
			// inactive.
			if(m_tUIRoot.gameObject.activeSelf) return true;
			return false;
		}
		public void TweenStart()
		{
			// All three tweens are rewound before being played, so each call restarts them from
			// the beginning. The root needs TweenScale, TweenColor and TweenAlpha.
			m_tUIRoot.GetComponent<TweenScale>().ResetToBeginning();
			m_tUIRoot.GetComponent<TweenColor>().ResetToBeginning();
			m_tUIRoot.GetComponent<TweenAlpha>().ResetToBeginning();

			m_tUIRoot.GetComponent<TweenScale>().PlayForward();
			m_tUIRoot.GetComponent<TweenColor>().PlayForward();
			m_tUIRoot.GetComponent<TweenAlpha>().PlayForward();		
		}
		public void Flip( bool bVertical )
		{
			// True flips the window sprite vertically, and false clears any flip.
			if( bVertical ){	SetWindowFlip( UIBasicSprite.Flip.Vertically ); }
			else			{	SetWindowFlip( UIBasicSprite.Flip.Nothing ); }
		}
		private void SetWindowFlip( UIBasicSprite.Flip eFlip ){
			m_cWindowSprite.flip = eFlip; 
		}
		public void SetWindowPos( Vector3 pos )
		{
			m_tUIRoot.localPosition = pos;
		}
		public void ViewEndMark( bool bView ) { m_gEndMark.SetActive( bView ); }
	}

	/// <summary>
	/// Talk window under TalkWindow with a face icon and team color marker. The right and left icon
	/// positions mirror each other at x = ±158.8.
	/// </summary>
	public class TalkWindowControll : TalkWindowControll_Base
	{
		private UISprite	m_cTeamColor;
		private Vector3		iconPosRightTop = new Vector3( 158.8f , 72.4f , 0);
		private Vector3		iconPosLeftTop  = new Vector3(-158.8f , 72.4f , 0);
		private Vector3		messagePosRight = new Vector3( -107.0f , 75.96f , 0);
		private Vector3		messagePosLeft  = new Vector3( -196.1f , 75.96f , 0);

		private Color		friendColor	= new Color(0.05882353f,	1             ,         1 ,1 );
		private Color		enemyColor	= new Color(1,	          0           , 0.0627451f ,1 );

		public override void Initialize()
		{
			m_tUIRoot   = CUITheater.Instance.m_tUIRoot.FindChild("TalkWindow");
			base.Initialize();
			m_cTeamColor = m_tUIRoot.FindChild("Team_colors").GetComponent<UISprite>();
			m_cFaceIcon  = m_tUIRoot.FindChild("FaceIcon").GetComponent<UITexture>();
		}

		public bool IsActive()
		{
			if(m_tUIRoot.gameObject.activeSelf) return true;
			return false;
		}
		/// <summary>
		/// True selects the BG_14 sprite, and false selects BG_14s.
		/// </summary>
		public void SetBalloonMode( bool bBalloon )
		{
			if( bBalloon ){
				m_cWindowSprite.spriteName = "BG_14";
			}else{
				m_cWindowSprite.spriteName = "BG_14s";
			}
		}
		/// <summary>
		/// These endpoints are absolute, whereas the Opeko window adds offsets to its defaults.
		/// </summary>
		public void SetEndMarkTweenPos_Direct( Vector3 from , Vector3 to ){
			m_gEndMark.GetComponent<TweenPosition>().from = from;
			m_gEndMark.GetComponent<TweenPosition>().to = to;
		}
		public void SetIconPosRight()
		{
			m_cFaceIcon.transform.localPosition = iconPosRightTop;
			m_cTeamColor.transform.localPosition = iconPosRightTop;
		}
		public void SetIconPosLeft()
		{
			m_cFaceIcon.transform.localPosition = iconPosLeftTop;
			m_cTeamColor.transform.localPosition = iconPosLeftTop;
		}
		public void ViewIcon( bool bView )
		{
			// This toggles component enabled, not the GameObjects, so any children of those
			// objects keep their own state.
			m_cFaceIcon.enabled = bView;
			m_cTeamColor.enabled = bView;
		}
		private void SetFriendColor(){ SetTeamColor( friendColor ); }
		private void SetEnemyColor(){ SetTeamColor( enemyColor   ); }
		/// <summary>
		/// A belong value other than FRIEND or ENEMY leaves the color as it is.
		/// </summary>
		public void SetTeamColor( HutongGames.PlayMaker.Actions.TalkBelong belong ){
			if( belong == HutongGames.PlayMaker.Actions.TalkBelong.FRIEND ){
				SetFriendColor();
			}else if( belong == HutongGames.PlayMaker.Actions.TalkBelong.ENEMY ){
				SetEnemyColor();
			}
		}
		public void SetTeamColor( UnityEngine.Color color ){
			m_cTeamColor.color = color;
		}
		public void SetMessagePosRight()
		{
			m_cTalkLabel.transform.localPosition = messagePosRight;
		}
		public void SetMessagePosLeft()
		{
			m_cTalkLabel.transform.localPosition = messagePosLeft;
		}
	}

	/// <summary>
	/// Talk window under Opeko_TalkWindow. It can show an Opeko face, a supporter face and a third
	/// face, and it adjusts the label size and position to match.
	/// </summary>
	public class TalkWindowControll_Opeko : TalkWindowControll_Base
	{
		private UILabel			m_cNameLabelNoFace;
		private GameObject		m_gHelpContainer;
		private UISprite		m_cOpekoFaceIcon;
		private Transform		m_tSupporterIcon;
		private GameObject		m_gThirdFaceIcon;
		private Vector3			DefaultEndMarkTweenFrom = new Vector3(  410.40f, -110.67f, 0);
		private Vector3			DefaultEndMarkTweenTo   = new Vector3(  410.40f, -114.00f, 0);
		public Vector2			NoOpekoMessageSize		= new Vector2(  418.00f,   72.00f  );
		public Vector2			OpekoMessageSize		= new Vector2(  322.00f,   72.00f  );
		/// <summary>
		/// When the icon is on the right, the end mark tween is shifted left by this amount.
		/// </summary>
		private float			IconPosModify			= 82;
		public Vector3			OpekoTalkWindowPosTop  = new Vector3( -217.00f,  330.00f, 0);
		public Vector3			OpekoTalkWindowPosDown = new Vector3( -217.00f, -255.00f, 0);
		public Vector3			NoOpekoMessagePos	 = new Vector3(   30,  -47, 0);
		public Vector3			OpekoMessagePosRight = new Vector3(  108,  -47, 0);
		public Vector3			OpekoMessagePosLeft  = new Vector3(   10,  -47, 0);

		private void ViewOpekoFaceParts( bool bView ){
			// Opeko_Head_Parts is deactivated whenever it exists, whatever bView is.
			if( m_tUIRoot.FindChild("Opeko_Head_Parts") != null ){
				m_tUIRoot.FindChild("Opeko_Head_Parts").gameObject.SetActive( false );
			}
		}

		/// <summary>
		/// The new defaults take effect on the next SetEndMark call.
		/// </summary>
		public void SetDefaultTweenPos( Vector3 from , Vector3 to ){
			DefaultEndMarkTweenFrom = from;
			DefaultEndMarkTweenTo = to;
		}
		public void SetMessageSize( bool bWithOpeko ){
			if( bWithOpeko ){ SetTalkLabelRect( 0 , 0 , OpekoMessageSize.x , OpekoMessageSize.y ); }
			else			{ SetTalkLabelRect( 0 , 0 , NoOpekoMessageSize.x , NoOpekoMessageSize.y ); }
		}

		public void SetEndMark( bool bIsRightIcon )
		{
			if( bIsRightIcon ) {
				// Example: with the default from of (410.40, -110.67), a right icon gives from
				// (328.40, -110.67) and to (328.40, -114.00).
				SetEndMarkTweenPos(new Vector3( -IconPosModify , 0 , 0 ) , new Vector3( -IconPosModify , 0      ) );
			}else{
				SetEndMarkTweenPos(new Vector3( 0              , 0 , 0 ) , new Vector3( 0              , 0      ) );
			}
		}
		private void SetEndMarkTweenPos( Vector3 from , Vector3 to ){
			m_gEndMark.GetComponent<TweenPosition>().from = DefaultEndMarkTweenFrom + from;
			m_gEndMark.GetComponent<TweenPosition>().to   = DefaultEndMarkTweenTo   + to;
		}

		public override void Initialize()
		{
			m_tUIRoot   = CUITheater.Instance.m_tUIRoot.FindChild("Opeko_TalkWindow");
			base.Initialize();
			// HelpContainer is a child of the talk label, so it moves whenever the label moves.
			m_gHelpContainer = m_cTalkLabel.transform.FindChild("HelpContainer").gameObject;
			m_cOpekoFaceIcon = m_tUIRoot.FindChild("Opeko_FaceIcon").GetComponent<UISprite>();
			m_tSupporterIcon = m_tUIRoot.FindChild("Supporter_FaceIcon");
			// m_cFaceIcon and m_gThirdFaceIcon both point at Third_FaceIcon, so the base
			// SetFaceTexture loads into the third face.
			m_cFaceIcon = m_tUIRoot.FindChild("Third_FaceIcon").GetComponent<UITexture>();
			m_cNameLabelNoFace = m_tUIRoot.FindChild("FaceLabel_NoFace").GetComponent<UILabel>();
			m_gThirdFaceIcon = m_tUIRoot.FindChild("Third_FaceIcon").gameObject;
		}

		public void ViewHelpIcon( bool bView ,  Vector3 pos )
		{
			m_gHelpContainer.SetActive( bView );
			m_gHelpContainer.transform.localPosition = pos;
		}
		public void SetFaceIcon( string name )
		{
			m_cOpekoFaceIcon.spriteName = name;
		}
		public void SetSupporterFaceTexture( string name ){
			m_tSupporterIcon.GetComponent<CLoadTexture>().LoadAssetBundle(name);
		}
		public void ViewFaceIcon( bool bView , bool bUseSupporterIcon = false )
		{
			// False hides the Opeko face, its head parts and the supporter face. True shows the
			// Opeko face, or the supporter face when bUseSupporterIcon is set. Showing one does
			// not hide the other.
			if( !bView ){
				m_cOpekoFaceIcon.gameObject.SetActive( bView );

				ViewOpekoFaceParts( bView );

				m_tSupporterIcon.gameObject.SetActive( bView );
			}else if( !bUseSupporterIcon ){
				m_cOpekoFaceIcon.gameObject.SetActive( bView );
				ViewOpekoFaceParts( bView );
			}else{
				m_tSupporterIcon.gameObject.SetActive( bView );
			}
		}
		public void ViewThirdFaceIcon( bool bView ){
			m_gThirdFaceIcon.SetActive( bView );
		}
		public void ViewSupporterFaceIcon( bool bView )
		{
			m_tSupporterIcon.gameObject.SetActive( bView );
		}
		public void SetThirdFacePos( Vector3 pos )
		{
			m_gThirdFaceIcon.transform.localPosition = pos;
		}
		public void SetSupporterFacePos( Vector3 pos )
		{
			m_tSupporterIcon.localPosition = pos;
		}
		public void SetNameLabel_NoFace( string name )	{ m_cNameLabelNoFace.text = name; }
		public void ViewNameLabel_NoFace( bool bView )	{ m_cNameLabelNoFace.gameObject.SetActive( bView ); }

		public void SetWindowPos( HutongGames.PlayMaker.Actions.TalkWindowPos pos )
		{
			// UP uses the top position, and any other value uses the lower one.
			if( pos == HutongGames.PlayMaker.Actions.TalkWindowPos.UP ){
				SetWindowPos( OpekoTalkWindowPosTop );
			}else{
				SetWindowPos( OpekoTalkWindowPosDown );
			}
		}
		public void SetMessagePos_NoOpeko()	{ SetTalkLabelPos( NoOpekoMessagePos ); }
		public void SetMessagePos_Right()	{ SetTalkLabelPos( OpekoMessagePosRight ); }
		public void SetMessagePos_Left()	{ SetTalkLabelPos( OpekoMessagePosLeft ); }
	}

	/// <summary>
	/// Controls the Opeko figure under Opeko_Sprite, made of base, parts and special objects. The
	/// face sprite is the UISprite on Opeko_Parts itself, so ViewFaceIcon and ViewParts toggle the
	/// same object.
	/// </summary>
	public class OpekoSpriteControll
	{
		private UnityEngine.Transform m_tUIRoot;
		private UnityEngine.GameObject m_gBase;
		private UnityEngine.GameObject m_gParts;
		private UnityEngine.GameObject m_gSpecial;
		private UISprite m_cFaceSprite;
		private COpekoEffectManager m_cEffectManager;

		public void Initialize()
		{
			m_tUIRoot	= CUITheater.Instance.m_tUIRoot.FindChild("Opeko_Sprite");
			m_gBase		= m_tUIRoot.FindChild("Opeko_base").gameObject;
			m_gParts	= m_tUIRoot.FindChild("Opeko_Parts").gameObject;
			m_gSpecial	= m_tUIRoot.FindChild("Opeko_Special").gameObject;
			m_cFaceSprite = m_gParts.GetComponent<UISprite>();
			m_cEffectManager = m_tUIRoot.GetComponent<COpekoEffectManager>();

			SetEventCostume();
		}

		public void ChangeBaseSprite( string spriteName ){
			m_gBase.GetComponent<UISprite>().spriteName = spriteName;
		}

		private void SetEventCostume()
		{
		}
		private void ViewAdditionalEventParts( bool bView ){
			if( m_tUIRoot.FindChild("Opeko_Head_Parts") != null ){
				m_tUIRoot.FindChild("Opeko_Head_Parts").gameObject.SetActive( false );
			}
		}
		public COpekoEffectManager EffectManager{ get { return m_cEffectManager; } }

		public void View(			bool bView ){ m_tUIRoot.gameObject.SetActive( bView ); }
		public void ViewBase(		bool bView ){
			m_gBase.SetActive( bView );

			// Opeko_Head_Parts is hidden whenever the base is toggled, whether it is shown or
			// hidden.
			ViewAdditionalEventParts( bView );
		}
		public void ViewParts(		bool bView ){ m_gParts.SetActive( bView ); }
		public void ViewSpecial(	bool bView ){ m_gSpecial.SetActive( bView ); }
		public void ViewFaceIcon(	bool bView ){ m_cFaceSprite.gameObject.SetActive( bView ); }
		public void Reverse( bool bReverse ){
			if( bReverse ){
				// An x scale of -1 mirrors the whole figure horizontally.
				SetScale( new Vector3(-1, 1, 1) );
			}else{
				SetScale( new Vector3( 1, 1, 1) );
			}
		}
		private void SetScale(Vector3 scale){ m_tUIRoot.localScale = scale; }

		public void SetFace( string name ){ m_cFaceSprite.spriteName = name; }
	}

	/// <summary>
	/// Clears the talk text and name text of both talk windows through CUITheater, so both windows
	/// must already be initialized.
	/// </summary>
	public class SetTalkControll
	{
		public void Reset()
		{
			CUITheater.Instance.TalkWindow.SetTalkLabel( string.Empty );
			CUITheater.Instance.TalkWindow_Opeko.SetTalkLabel( string.Empty );
			CUITheater.Instance.TalkWindow.SetNameLabel( string.Empty );
			CUITheater.Instance.TalkWindow_Opeko.SetNameLabel( string.Empty );
		}

		public void Initialize()
		{
		}
	}

}
