/*
 * Drives one unit "stone" in the unit collection grid: an illustration, a frame sprite and a "New"
 * badge. The table calls GetUIParts and then SetData for each stone, so SetData needs the cached
 * parts. Units not yet obtained are drawn dark and their illustration button is disabled. Tapping
 * an obtained stone hides its badge and asks the UnitCollection panel to open that unit's detail.
 */
using UnityEngine;

namespace Ord.Client.Menu
{
	public class CCollectionUnitStone : MonoBehaviour
	{
		private int m_unitID;
		private bool NewFlag;
		private float	posY;

		private GameObject		m_gNewIcon;
		private UISprite		m_cFrameSprite;
		private UITexture		m_cIllustTexture;
		private UIButton		m_cIllustButton;

		public void	GetUIParts()
		{
			m_gNewIcon = transform.FindChild( "New" ).gameObject;
			m_cFrameSprite = transform.FindChild( "Frame" ).GetComponent< UISprite >();
			m_cIllustTexture = transform.FindChild( "Illust" ).GetComponent< UITexture >();
			m_cIllustButton = transform.FindChild( "Illust" ).GetComponent< UIButton >();
		}
		
		public void ViewNewIcon()
		{
			// A unit already in the saved Viewed list never shows the badge, even when SetData set
			// the flag.
			if ( CLocalSaveData.m_SaveData.CollectionUnit.Viewed.Contains( m_unitID ) )
			{
				NewFlag = false;
			}
			
			if ( NewFlag )
			{
				m_gNewIcon.gameObject.SetActive( true );
				// Restarts the badge's scale tween from its first frame each time it is shown.
				m_gNewIcon.GetComponent< TweenScale >().ResetToBeginning();
			}
			else
			{
				m_gNewIcon.gameObject.SetActive( false );
			}
		}

		public void SetData( LocationStoneData Data )
		{
			// The badge starts hidden; ViewNewIcon decides later whether to show it.
			m_gNewIcon.SetActive( false );
			NewFlag = Data.newFlag;
			if ( Data.getFlag )
			{
				m_cIllustButton.enabled = true;
				m_cIllustTexture.color = new Color( 1f, 1f, 1f, 1f );
				m_cFrameSprite.color = new Color( 1f, 1f, 1f, 1f );
			}
			else
			{
				m_cIllustButton.enabled = false;
				m_cIllustTexture.color = new Color( 0.3f, 0.3f, 0.3f, 1f );
				m_cFrameSprite.color = new Color( 0.3f, 0.3f, 0.3f, 1f );
				// An unobtained unit never counts as new.
				NewFlag = false;
			}

			// GetTexture is passed as the load callback, so a texture that is not available yet
			// can still be set once it arrives.
			Texture texture = CAssetBundleManager.Instance.DownloadAndGetAsset( Data.illustName, Data.illustName, GetTexture, 100f, true ) as Texture;
			if ( texture == null )
			{
				// Clears the texture so a recycled stone does not keep the previous unit's
				// illustration.
				m_cIllustTexture.mainTexture = null;
			}
			if ( texture != null )
			{
				m_cIllustTexture.mainTexture = texture;
			}
			
			m_cFrameSprite.spriteName = Data.frameName;
			
			m_unitID = Data.unitID;
			
			EventDelegate.Set( m_cIllustButton.onClick, OpenDetail );
		}
		
		/// <summary>
		/// Load callback; a null object leaves the current texture unchanged.
		/// </summary>
		private void	GetTexture( UnityEngine.Object obj )
		{
			if (obj != null )
			{
				m_cIllustTexture.mainTexture = ( Texture )obj;
			}
		}

		// Use this for initialization
		void Start ()
		{		
		}
		
		// Update is called once per frame
		void Update ()
		{
			posY = transform.position.y;
			// When the stone's world y leaves the band from -1.1 to 1.1, its illustration and
			// frame are deactivated; they come back once it is inside again.
			if ( posY > 1.1f || posY < -1.1 )
			{
				m_cIllustTexture.gameObject.SetActive( false );
				m_cFrameSprite.gameObject.SetActive( false );
			}	
			else
			{
				m_cIllustTexture.gameObject.SetActive( true );
				m_cFrameSprite.gameObject.SetActive( true );
			}
		}
		
		private void	OpenDetail()
		{
			m_gNewIcon.SetActive ( false );
			CMenuMan.Instance.GetGUIParts( "MenuPanel/UnitCollection" ).GetComponent< CCollectionUnit >().OpenUnitDetail( m_unitID );
		}
	}
	
	/// <summary>
	/// Plain holder for the values SetData applies to one stone.
	/// </summary>
	public class LocationStoneData
	{
		public int		unitID;
		public string	illustName;
		public bool		getFlag;
		public bool		newFlag;
		public string	frameName;
		
		public LocationStoneData( int unit, string illust, bool get, bool bNew, string frame )
		{
			unitID = unit;
			illustName = illust;
			getFlag = get;
			newFlag = bNew;
			frameName = frame;
		}
	}
}
