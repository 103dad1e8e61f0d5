/*
 * Shows one unit's card illustration inside a frame for a unit list master number, and opens the
 * unit details panel when its button is clicked. SetUnitInfo looks up the list and status master
 * records, builds a COneUnitData, hides the frame and illustration, then requests the card texture
 * and the type-specific mask material from CAssetBundleManager. Each asset either comes back at
 * once or arrives later through GetUnitTex or GetMaskMaterial; both paths set a flag and call
 * CheckDisp, which shows the widgets only once both flags are set. RegistrationButton must be
 * called before clicks reach OnClickDetails, which hands the COneUnitData from SetUnitInfo to the
 * details panel.
 */
using UnityEngine;
using Ord.Client.Render.UI.SharePanel;
using Ord;
using Ord.Common;
using Ord.Client.Menu;
using Ord.Common.Enum;
using Ord.Client.PlayerData;

public class CUIUnitDisp : MonoBehaviour
{

    //----------------------------------------------------------------------
    // 定義
    //----------------------------------------------------------------------
	public UISprite m_spFrame = null;
    public UITexture m_texUnit = null;
    public UIButton m_Button = null;

    /// <summary>
    /// Names the two assets were requested under; the load callbacks compare each delivered asset's
    /// name to these and ignore any other asset.
    /// </summary>
    private string sSetUnitName;
    private string sSetMaskName;

    private COneUnitData cUnitdata;
    private Transform m_Trans;

    //ユニットイラスト--------------------------
    private bool getUnitTex = false;
    /// <summary>
    /// Both flags must be true before CheckDisp shows anything; they are cleared at the start of
    /// each SetUnitInfo, so assets loaded for an earlier unit don't count.
    /// </summary>
    private bool getMaskMat = false;

    /// <summary>
    /// Passed on to the details panel; TOKEN_SHOP also makes OnClickDetails send a zero offset
    /// instead of this widget's screen position.
    /// </summary>
    private CUIUnitDetails.eDETAILSTYPE eDetailsType = CUIUnitDetails.eDETAILSTYPE.ALLUNIT;

    //Collider--------------------------------
    private BoxCollider m_BoxCollider;

    //----------------------------------------------------------------------
    // 関数
    //----------------------------------------------------------------------
    void Start()
    {
        m_Trans = transform;
    }

	/// <summary>
	/// If either master lookup fails, the method returns with the previous unit data and display
	/// left as they were; only eDetailsType has already been replaced.
	/// </summary>
	public void SetUnitInfo( int UnitListMasterNo, CUIUnitDetails.eDETAILSTYPE eType = CUIUnitDetails.eDETAILSTYPE.ALLUNIT, byte[] aryExPoteID = null )
    {
        eDetailsType = eType;

        //****ユニットリストマスターデータ****
        MUnitListMasterData masterData_list;
        MUnitListMaster.Instance.TryGetMasterData( UnitListMasterNo, out masterData_list );
        if (masterData_list == null)
        {
            return;
        }

        //****ユニットマスターデータ****
        MUnitMasterData masterData_status;
        MUnitMaster.Instance.TryGetMasterData( (int)masterData_list.Id_from_unit_status, out masterData_status );
        if (masterData_status == null)
        {
            return;
        }

        // With no aryExPoteID, the four extra values are zero. Skills are always an empty array of
        // eight entries, as elsewhere.
        if(aryExPoteID == null)
        {
            cUnitdata = new COneUnitData( (int)masterData_status.ID, (int)masterData_list.ID, 0, 0, 0, 0, new short[8], 0, false, 0 );
        }
        else
        {
            cUnitdata = new COneUnitData((int)masterData_status.ID, (int)masterData_list.ID, aryExPoteID[0], aryExPoteID[1], aryExPoteID[2], aryExPoteID[3], new short[8], 0, false, 0);
        }

		//資源非表示
        m_spFrame.enabled = false;
        m_texUnit.enabled = false;

        //********************
        //フレームセット
        //********************
        //ユニットイラストフレームセット
        getMaskMat = false;
        getUnitTex = false;

        Texture2D UnitTex = null;
        // A non-null return is used immediately; an asset that arrives later is handled by the
        // GetUnitTex callback.
        if ( CAssetBundleManager.Instance != null ) {
          UnitTex = ( Texture2D )CAssetBundleManager.Instance.DownloadAndGetAsset( masterData_list.Id_card, masterData_list.Id_card, GetUnitTex, 100, true );
        }

        if ( UnitTex )
        {
            getUnitTex = true;
            m_texUnit.mainTexture = UnitTex;
        }
        else
        {
            // The crd_base texture is shown in the card's place, but getUnitTex stays false and
            // the callback's name check ignores it, because its name differs from sSetUnitName;
            // the widgets stay hidden until the real card arrives.
            if ( CAssetBundleManager.Instance != null ) {
              m_texUnit.mainTexture = ( Texture2D )CAssetBundleManager.Instance.DownloadAndGetAsset( "crd_base", "crd_base", GetUnitTex, 100, true );
            }
        }

        //プロジェクションマッピング描画
        sSetUnitName = masterData_list.Id_card;
        // The mask depends only on the unit type, so units of the same type share one mask
        // material.
        sSetMaskName = CUnitStoneUtil.GetUnitMaskName( (Ord.Common.Enum.eUNIT_TYPE)masterData_status.Type );

        Material UnitMaterial = null;
        if ( CAssetBundleManager.Instance != null ) {
          UnitMaterial = ( Material )CAssetBundleManager.Instance.DownloadAndGetAsset("framemask", sSetMaskName, GetMaskMaterial, 100, true );
        }

        if (UnitMaterial)
        {
            getMaskMat = true;
            m_texUnit.material = UnitMaterial;
        }

        //****ユニットフレームセット****
        m_spFrame.spriteName = CUnitStoneUtil.GetUnitFrameName((eUNIT_TYPE)masterData_status.Type, (eRARITY)masterData_status.Rarity);
        // The button's idle sprite is set to the same frame sprite, so the button keeps the
        // frame's look.
        m_Button.normalSprite = m_spFrame.spriteName;

        // Covers the case where both assets were returned synchronously above, since no callback
        // will then call CheckDisp.
        CheckDisp();
    }

    /// <summary>
    /// 読み込みが終わったら描画する
    /// </summary>
    private void CheckDisp()
    {
        if( getMaskMat == true && getUnitTex == true)
        {
            if (m_texUnit != null)
                m_texUnit.enabled = true;

            if (m_spFrame != null)
                m_spFrame.enabled = true;
        }
    }

    public void RegistrationButton()
    {
        EventDelegate.Set(m_Button.onClick, OnClickDetails);
    }

    //ボタンでユニット詳細を開く(関数ポインタ用
    public void OnClickDetails()
    {

        if ( cUnitdata == null )
        {
            return;
        }

        Vector3 OffsetPos = Vector3.zero;

        // For other types the details panel gets this widget's position in NGUI coordinates.
        if (eDetailsType != CUIUnitDetails.eDETAILSTYPE.TOKEN_SHOP)
        {
            OffsetPos = World2NGUIScreenPos(m_Trans.position);
        }

        CUIUnitDetails.Instance.SetUnitDetails(cUnitdata, OffsetPos, eDetailsType );
    }

    /// <summary>
    /// 3Dです
    /// </summary>
    /// <param name="worldPos">World position.</param>
    public static Vector3 World2NGUIScreenPos( Vector3 worldPos)
    {
        // Returns Vector3.zero when there is no UI camera or no UIRoot.
        if ( UICamera.mainCamera == null || UIRoot.list == null ) return Vector3.zero;
          Vector3 screenPos = UICamera.mainCamera.WorldToScreenPoint( worldPos );

        // Moves the origin from the bottom-left corner to the screen centre. Example: on a
        // 1920x1080 screen, point (1440, 810) becomes (480, 270).
        screenPos.Set( screenPos.x - Screen.width /2.0f, screenPos.y - Screen.height/2.0f,0);

        int height = UIRoot.list[0].activeHeight;

        // Scales pixels to UIRoot units. With activeHeight 720 on a 1080-pixel screen, the ratio
        // is 0.667, so (480, 270) becomes (320, 180).
        var ratio = (float)(height)/Screen.height;

        screenPos *= ratio;

        return screenPos;
    }

    /// <summary>
    /// ユニットイラスト読み込みのコールバック関数
    /// </summary>
    /// <param name="tex"></param>
    public void GetUnitTex(UnityEngine.Object tex)
    {
        // Only the asset named by the current SetUnitInfo is accepted; anything else, including
        // crd_base, leaves the flag unchanged.
        if ( tex.name == sSetUnitName )
        {
            m_texUnit.mainTexture = tex as Texture2D;
            getUnitTex = true;
            CheckDisp();
        }
    }

    /// <summary>
    /// マスクイラスト読み込みのコールバック関数
    /// </summary>
    /// <param name="mat"></param>
    public void GetMaskMaterial( UnityEngine.Object mat )
    {
        if ( mat.name == sSetMaskName )
        {
            m_texUnit.material = mat as Material;
            getMaskMat = true;
            CheckDisp();
        }
    }

    /// <summary>
    /// Collider制御
    /// </summary>
    /// <param name="isEnabled"></param>
    public void EnableCollider(bool isEnabled)
    {
        // The collider is looked up on the button only once and cached; if the button has none,
        // the call does nothing.
        if (m_BoxCollider == null)
        {
            m_BoxCollider = m_Button.GetComponent<BoxCollider>();
        }

        if (m_BoxCollider != null)
        {
            m_BoxCollider.enabled = isEnabled;
        }
    }
}
