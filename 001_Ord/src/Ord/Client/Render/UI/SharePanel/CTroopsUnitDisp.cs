/*
 * Shows a shared panel with up to fifteen unit stones for a troop. Instance finds the panel under
 * the menu's GUI parts and runs Awake directly, so the panel works before Unity has awakened it.
 * Awake caches the child objects once and hooks up the back button. Display opens or closes the
 * panel: on opening it saves the camera-move flag and locks the camera, and on closing it restores
 * the flag and closes the details views. SetUnitData opens the panel and fills one stone per unit.
 */
using UnityEngine;
using Ord.Common;
using Ord.Common.Enum;
using Ord.Client.Menu;
using Ord.Client.PlayerData;

namespace Ord.Client.Render.UI.SharePanel
{
public class CTroopsUnitDisp : MonoBehaviour
{
    /// <summary>
    /// The "UI_TroopsUnit" child, which Display activates and deactivates together with this
    /// object.
    /// </summary>
    private static GameObject   s_obj;
    private GameObject          m_oTitle;
    private GameObject          m_oBackButton;
    private GameObject          m_oBlackPlate;
    private Transform           m_tUnitStones;
    private SpringPosition      m_cSpringPos;
    private Vector3             m_vDetailsBegin;
    private string              m_sTexName;
    private int                 m_iDownloadCnt;
    private bool                m_bBaseStatus;

    CTroopsUnitDispStone[]      m_aryStone;
    /// <summary>
    /// The camera-move flag saved when the panel opens and restored when it closes.
    /// </summary>
    bool                        m_bOldCameraMove;
    /// <summary>
    /// Holds the current open state; Display returns early when asked for the state it already has.
    /// </summary>
    public bool                 IsOpen;

    private static CTroopsUnitDisp s_instance;

    //--------------------CTroopsUnitDisp--------------------------
    public bool BlackPlate
    {
        set
        {
            m_oBlackPlate.SetActive(value);
        }
    }

    public static CTroopsUnitDisp Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = CMenuMan.Instance.GetGUIParts("SharePartsPanel/TroopsUnit").GetComponent<CTroopsUnitDisp>();
                // Awake is called here because Unity runs Awake only when an object first becomes
                // active, and the cached references are needed before that.
                s_instance.Awake();
            }

            return s_instance;
        }
    }

    //--------------------イベント--------------------------
    //-------------------------------------------------------
    public void Awake()
    {
        s_instance = this;

        // Guards against running the lookups twice, so a manual call followed by Unity's own Awake
        // does not add a second back-button handler.
        if (m_tUnitStones == null)
        {
            s_obj = transform.FindChild("UI_TroopsUnit").gameObject;
            m_tUnitStones   = s_obj.transform.FindChild("UnitStone");
            m_oBackButton   = m_tUnitStones.FindChild("BackButton").gameObject;
            m_oBlackPlate   = m_tUnitStones.FindChild("BlackPlate").gameObject;
            m_oTitle = s_obj.transform.transform.FindChild("Title").gameObject;

            // The handler is bound by method name, so renaming OnClickBackButton breaks the back
            // button.
            EventDelegate callBack = new EventDelegate(this, "OnClickBackButton");
            m_oBackButton.GetComponent<UIButton>().onClick.Add(callBack);

        }

    }
    public void OnClickBackButton()
    {
        Display(false);
    }
    public void DisplayQuest( bool flg)
    {
        Display(flg);
        // Display hides the title, so the title is turned on afterwards. These lines also run when
        // the panel was already open and Display returned early.
        m_oTitle.SetActive(true);
        SetPosition(Vector3.zero);
    }

    public void DisplayWithTitle(bool flg, string title)
    {
        Display(flg);
        m_oTitle.SetActive(true);
        m_oTitle.transform.FindChild("Label").GetComponent<UILabel>().text = title;
        SetPosition(Vector3.zero);
    }

    //--------------------共通メソッド--------------------------
    //-------------------------------------------------------
    /// <summary>
    /// ユニットを表示する
    /// </summary>
    public void Display(bool flg,bool BackButton = true)
    {
        // With an unchanged state, BackButton is ignored and the title is left as it is.
        if (IsOpen == flg)
        {
            return;
        }

        m_oTitle.SetActive(false);

        IsOpen = flg;

        s_obj.SetActive(flg);
        gameObject.SetActive(flg);

        // Without a back button, the black plate is hidden too, and on opening the stones keep
        // their current position.
        m_oBackButton.SetActive(BackButton);
        m_oBlackPlate.SetActive(BackButton);
        if (BackButton)
        {
            m_tUnitStones.localPosition = Vector3.zero;
        }

        if (flg == false)
        {
            // Closing always recenters the stones and closes the unit details and potential
            // explanation.
            m_tUnitStones.localPosition = Vector3.zero;
            if ((CMenuMan.Instance) != null)
            {
                CMenuMan.Instance.ViewController.SetCameraCanMoveFlag(m_bOldCameraMove);
            }
            
            CUIUnitDetails.Instance.Close();
            CPotentialExplanation.CloseExplanation();
        }
        else
        {
            if ((CMenuMan.Instance) != null)
            {
                // Saves the current flag before locking the camera, so closing returns it to its
                // earlier state.
                m_bOldCameraMove = CMenuMan.Instance.ViewController.GetCameraCanMoveFlag();
                CMenuMan.Instance.ViewController.SetCameraCanMoveFlag(false);
            }
        }
    }
    /// <summary>
    /// ユニットの配置場所
    /// </summary>
    public void SetPosition(Vector3 vPos)
    {
        m_tUnitStones.localPosition = vPos;
    }
    /// <summary>
    /// ユニットの生成
    /// </summary>
    public void SetUnitData(COneUnitData[] aryTroopsData,bool BackButton = true)
    {
        Display(true, BackButton);

        if (m_aryStone == null)
        {
            m_aryStone = new CTroopsUnitDispStone[15];
            m_tUnitStones.gameObject.SetActive(true);

            for (int num = 0; num < 15; num++)
            {
                m_aryStone[num] = m_tUnitStones.FindChild(num.ToString()).GetComponent<CTroopsUnitDispStone>();
            }
        }
        
        for (int num = 0; num < aryTroopsData.Length; num++)
        {
            m_aryStone[num].gameObject.SetActive(true);
            m_aryStone[num].SetStatus(aryTroopsData[num]);
        }
        for (int num = aryTroopsData.Length; num < 15; num++)
        {
            m_aryStone[num].gameObject.SetActive(false);
        }
    }
}
}
