/*
 * Shows a finger-tap marker on the hometown nameplate or menu button that fits the current
 * tutorial progress number, and runs PlayMaker tutorial and help sequences. Awake makes three
 * hidden templates. Each CheckIcon method first clears the old marker through DeleteIcon, then
 * clones one template under a transform picked by the range that
 * CCLConnect.Instance.m_iTutorialState falls in. StartPlaymakerFSM saves the camera and
 * header-button states, blocks input and starts a child FSM. Update polls that FSM's END flag,
 * restores the saved states, reports a progress value picked by the FSM's name, and then runs the
 * stored callback. ChangeTroops runs a separate coroutine that switches the current troop number
 * through two network calls.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Ord.Client;
using Ord.Client.Menu;
using Ord.Client.Render.UI.SharePanel;
using Ord.Common.PlayerData;
using Ord.Client.PlayerData;

/// <summary>
/// Works as a scene singleton: Awake stores the instance, so the component that woke last is the
/// one that Instance returns.
/// </summary>
public class CTutorial : MonoBehaviour {

    /// <summary>
    /// Local offsets for the marker clones. Each CheckIcon branch picks one of them after
    /// reparenting, so changing a value moves the marker only for the branches that use it.
    /// </summary>
    public Vector3 GateOffset;
    public Vector3 StoryOffset;
    public Vector3 SortieOffset;
    public Vector3 TempleOffset;
    public Vector3 UnitCraftOffset;
    public Vector3 TreeButtonOffset;
    public Vector3 IanOffset;
    public Vector3 MakeUnitOffset;
    public Vector3 FacilityOffset;
    public Vector3 GodGameOffset;

    /// <summary>
    /// Prefabs set in the inspector. They are never shown directly; Awake clones them once into the
    /// m_o template fields.
    /// </summary>
    public GameObject Tap3D;
    public GameObject Tap2D;
    public GameObject Tap2DCraftMake;

    /// <summary>
    /// Inactive templates owned by this object. Every marker is cloned from one of these, so each
    /// clone starts inactive and must be activated.
    /// </summary>
    GameObject m_oTap3D;
    GameObject m_oTap2D;
    GameObject m_oTap2DCraftMake;
    //ボタンおしたときに用いるGameObj
    GameObject m_oCreate;
    //オンオフで動かしたいLayer
    GameObject m_oOnOff;
    /// <summary>
    /// True from StartPlaymakerFSM until Update sees the FSM's END flag. Update does nothing while
    /// it is false.
    /// </summary>
    public bool m_bTutorialPlay;

    //チュートリアルが終わったやつ当たれー。めそっどを保存しとく変数
    System.Action CallBack;
    /// <summary>
    /// The FSM most recently started. Update reads its END variable and its name, so starting a new
    /// FSM replaces the one being watched.
    /// </summary>
    PlayMakerFSM m_cPlayMakerFSM;
    Transform m_Trans;
    /// <summary>
    /// Header-button and camera states saved when an FSM starts and put back by Update when it
    /// ends.
    /// </summary>
    bool m_bHelpButton;
    bool m_bHomeButton;
    bool m_bCameraMove;
    /// <summary>
    /// True during a tutorial run started through StartPlaymakerFSMTutorial. While it is set,
    /// StartPlaymakerFSM keeps the already saved camera flag and leaves the header buttons visible.
    /// </summary>
    bool m_bTutorial;
    static CTutorial s_instance;
    /// <summary>
    /// Set for the whole CoChangeTroops run, including both network waits. It is cleared on error
    /// or on completion, so callers can poll it.
    /// </summary>
    public bool m_bChangeTroops;

    /// <summary>
    /// Null until some instance has run Awake.
    /// </summary>
    public static CTutorial Instance
    { get { return s_instance; } }

    /// <summary>
    /// Uses half-open ranges of the progress number that never overlap, so at most one marker is
    /// made. For example, state 40 puts it on the Gate nameplate with FacilityOffset, while states
    /// 45 to 47 fall in a gap and leave no marker at all. It needs a "Hometown Root" object in the
    /// scene, because the result of GameObject.Find is used without a null check.
    /// </summary>
    public void CheckIconHomeTown()
    {
        if (CDebugParam.Instance.Tutorial.TutorialOn)
        {
            // Clears first, so a state outside every range still removes the previous marker.
            DeleteIcon();

            if (CCLConnect.Instance.m_iTutorialState >= 39 && CCLConnect.Instance.m_iTutorialState < 45)
            {
                // The clone inherits the template's inactive state, which is why each branch ends
                // with SetActive(true).
                m_oCreate = Instantiate(m_oTap3D) as GameObject;
                m_oCreate.transform.parent = GameObject.Find("Hometown Root").transform.FindChild("3DUI_Hometown/UI_NamePlate_Gate").transform;
                // Assigning transform.parent keeps the world transform, so scale and position are
                // reset to local values right after it.
                m_oCreate.transform.localScale = Vector3.one;
                m_oCreate.transform.localRotation.eulerAngles.Set(0.0f, 0.0f, 0.0f);
                m_oCreate.transform.localPosition = FacilityOffset;
                m_oCreate.SetActive(true);
            }
            else if (CCLConnect.Instance.m_iTutorialState >= 48 && CCLConnect.Instance.m_iTutorialState < 53)
            {
                m_oCreate = Instantiate(m_oTap3D) as GameObject;
                m_oCreate.transform.parent = GameObject.Find("Hometown Root").transform.FindChild("3DUI_Hometown/UI_NamePlate_Tank").transform;
                m_oCreate.transform.localScale = Vector3.one;
                m_oCreate.transform.localRotation.eulerAngles.Set(0.0f, 0.0f, 0.0f);
                m_oCreate.transform.localPosition = FacilityOffset;
                m_oCreate.SetActive(true);
            }
            else if (CCLConnect.Instance.m_iTutorialState >= 58 && CCLConnect.Instance.m_iTutorialState < 64)
            {
                // The Temple branches use TempleOffset, while every other nameplate uses
                // FacilityOffset.
                m_oCreate = Instantiate(m_oTap3D) as GameObject;
                m_oCreate.transform.parent = GameObject.Find("Hometown Root").transform.FindChild("3DUI_Hometown/UI_NamePlate_Temple").transform;
                m_oCreate.transform.localScale = Vector3.one;
                m_oCreate.transform.localRotation.eulerAngles.Set(0.0f, 0.0f, 0.0f);
                m_oCreate.transform.localPosition = TempleOffset;
                m_oCreate.SetActive(true);
            }
            else if (CCLConnect.Instance.m_iTutorialState >= 64 && CCLConnect.Instance.m_iTutorialState < 70)
            {
                m_oCreate = Instantiate(m_oTap3D) as GameObject;
                m_oCreate.transform.parent = GameObject.Find("Hometown Root").transform.FindChild("3DUI_Hometown/UI_NamePlate_Facility").transform;
                m_oCreate.transform.localScale = Vector3.one;
                m_oCreate.transform.localRotation.eulerAngles.Set(0.0f, 0.0f, 0.0f);
                m_oCreate.transform.localPosition = FacilityOffset;
                m_oCreate.SetActive(true);
            }
            else if (CCLConnect.Instance.m_iTutorialState >= 73 && CCLConnect.Instance.m_iTutorialState < 79)
            {
                m_oCreate = Instantiate(m_oTap3D) as GameObject;
                m_oCreate.transform.parent = GameObject.Find("Hometown Root").transform.FindChild("3DUI_Hometown/UI_NamePlate_Gate").transform;
                m_oCreate.transform.localScale = Vector3.one;
                m_oCreate.transform.localRotation.eulerAngles.Set(0.0f, 0.0f, 0.0f);
                m_oCreate.transform.localPosition = FacilityOffset;
                m_oCreate.SetActive(true);
            }
            else if (CCLConnect.Instance.m_iTutorialState >= 82 && CCLConnect.Instance.m_iTutorialState < 88)
            {
                m_oCreate = Instantiate(m_oTap3D) as GameObject;
                m_oCreate.transform.parent = GameObject.Find("Hometown Root").transform.FindChild("3DUI_Hometown/UI_NamePlate_Prize").transform;
                m_oCreate.transform.localScale = Vector3.one;
                m_oCreate.transform.localRotation.eulerAngles.Set(0.0f, 0.0f, 0.0f);
                m_oCreate.transform.localPosition = FacilityOffset;
                m_oCreate.SetActive(true);
            }
            else if (CCLConnect.Instance.m_iTutorialState >= 91 && CCLConnect.Instance.m_iTutorialState < 96)
            {
                m_oCreate = Instantiate(m_oTap3D) as GameObject;
                m_oCreate.transform.parent = GameObject.Find("Hometown Root").transform.FindChild("3DUI_Hometown/UI_NamePlate_Temple").transform;
                m_oCreate.transform.localScale = Vector3.one;
                m_oCreate.transform.localRotation.eulerAngles.Set(0.0f, 0.0f, 0.0f);
                m_oCreate.transform.localPosition = TempleOffset;
                m_oCreate.SetActive(true);
            }

        }
    }

    /// <summary>
    /// Returns at once. Completion is visible only through m_bChangeTroops going back to false.
    /// </summary>
    public void ChangeTroops(int no)
    {
        StartCoroutine(CoChangeTroops(no));
    }

    /// <summary>
    /// Fetches the troop data, then waits each frame while IsOnline is true. It stops early on a
    /// connection error, then builds the troop manager from the listener's packets. A second
    /// request is sent only when the troop number really changes: with no = 2 and a current troop
    /// of 2, nothing more is sent.
    /// </summary>
    IEnumerator CoChangeTroops(int no)
    {
        m_bChangeTroops = true;
        CCLConnect.Instance.ConnectTroopsOrganized();
        while(CCLConnect.Instance.IsOnline)
        {
            yield return null;
        }

        // Clears the flag on error as well, so code polling m_bChangeTroops does not wait forever.
        if (CCLConnect.Instance.m_bConnectError)
        {
            m_bChangeTroops = false;
            yield break;
        }
        CTroopsOrganizedDataManager TroopsOrganizedDataManager = new CTroopsOrganizedDataManager();
        TroopsOrganizedDataManager.SetPacket(CCLConnect.Listener.TroopsData, CCLConnect.Listener.TroopsOrganizedData, null);
        if (TroopsOrganizedDataManager.CurrentTroopNo != no)
        {
            // Only the current troop number is changed before the packet is rebuilt and sent back.
            TroopsOrganizedDataManager.CurrentTroopNo = no;
            PlayerDataTroops sendPacket = TroopsOrganizedDataManager.GetPacket();
            CCLConnect.Instance.ConnectTroopsOrganizedEnd(sendPacket, null, null);
            while (CCLConnect.Instance.IsOnline)
            {
                yield return null;
            }
        }
        m_bChangeTroops = false;
    }


    /// <summary>
    /// State below 45 covers every earlier state, not only a single step. Both branches mark the
    /// same sprite with GodGameOffset.
    /// </summary>
    public void CheckIconBattleMode()
    {
        if (CDebugParam.Instance.Tutorial.TutorialOn)
        {
            DeleteIcon();
            if (CCLConnect.Instance.m_iTutorialState < 45)
            {
                m_oCreate = Instantiate(m_oTap2D) as GameObject;
                m_oCreate.transform.parent = CMenuMan.Instance.GetGUIParts("MenuPanel/BattleMode/UI_Home_BattlemodeSelect/WorldBattle_Sprite").transform;
                m_oCreate.transform.localScale = Vector3.one;
                m_oCreate.transform.localRotation.eulerAngles.Set(0.0f, 0.0f, 0.0f);
                m_oCreate.transform.localPosition = GodGameOffset;
                m_oCreate.SetActive(true);
            }
            else if(CCLConnect.Instance.m_iTutorialState >= 73 && CCLConnect.Instance.m_iTutorialState < 79)
            {
                m_oCreate = Instantiate(m_oTap2D) as GameObject;
                m_oCreate.transform.parent = CMenuMan.Instance.GetGUIParts("MenuPanel/BattleMode/UI_Home_BattlemodeSelect/WorldBattle_Sprite").transform;
                m_oCreate.transform.localScale = Vector3.one;
                m_oCreate.transform.localRotation.eulerAngles.Set(0.0f, 0.0f, 0.0f);
                m_oCreate.transform.localPosition = GodGameOffset;
                m_oCreate.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Its two ranges, 43 to 44 and 76 to 78, lie inside the ranges of CheckIconBattleMode. It uses
    /// the CraftMake template at zero offset on the Select_Yes button of the guide window.
    /// </summary>
    public void CheckIconBattleModeInfo()
    {
        if (CDebugParam.Instance.Tutorial.TutorialOn)
        {
            DeleteIcon();

            if ((43 <= CCLConnect.Instance.m_iTutorialState && CCLConnect.Instance.m_iTutorialState < 45 ) ||
                (76 <= CCLConnect.Instance.m_iTutorialState && CCLConnect.Instance.m_iTutorialState < 79))
            {
                m_oCreate = Instantiate(m_oTap2DCraftMake) as GameObject;
                m_oCreate.transform.parent = CMenuMan.Instance.GetGUIParts("SharePartsPanel/GuideWorldBattleWindow/UI_GuideWorldBattleWindow/List/Buttons/Select_Yes").transform;
                m_oCreate.transform.localScale = Vector3.one;
                m_oCreate.transform.localRotation.eulerAngles.Set(0.0f, 0.0f, 0.0f);
                m_oCreate.transform.localPosition = Vector3.zero;
                m_oCreate.SetActive(true);
            }
        }
    }

    IEnumerator CoSetActiveOn()
    {
        yield return new WaitForEndOfFrame();
        if (m_oOnOff != null)
        {
            var tween = m_oOnOff.GetComponentsInChildren<UITweener>();
            m_oOnOff.SetActive(true);
            foreach (var t in tween)
            {
                t.ResetToBeginning();
            }
        }
    }



    /// <summary>
    /// Unlike the other CheckIcon methods, this runs without the TutorialOn check. The back-button
    /// finger is shown only at state exactly 88.
    /// </summary>
    public void CheckIconPrize()
    {
        DeleteIcon();
        if (CCLConnect.Instance.m_iTutorialState == 88)
        {
            CMenuMan.Header.BackButton.transform.FindChild("UI_FingerTap").gameObject.SetActive(true);
        }
        else
        {
            CMenuMan.Header.BackButton.transform.FindChild("UI_FingerTap").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Only clears markers when the tutorial is on; it adds no new marker.
    /// </summary>
    public void CheckIconChapter()
    {
        if (CDebugParam.Instance.Tutorial.TutorialOn)
        {
            DeleteIcon();
        }
    }

    public void CheckIconStory()
    {
    }

    public void CheckIconSorty()
    {
    }

    /// <summary>
    /// State below 63 marks UnitCraft, and 91 to 95 marks UnitGrowth; both use UnitCraftOffset.
    /// </summary>
    public void CheckIconCraftMode()
    {
        if (CDebugParam.Instance.Tutorial.TutorialOn)
        {
            DeleteIcon();
            if (CCLConnect.Instance.m_iTutorialState < 64)
            {
                m_oCreate = Instantiate(m_oTap2D) as GameObject;
                m_oCreate.transform.parent = CMenuMan.Instance.GetGUIParts("MenuPanel/Craft/UI_CraftMode/UnitCraft").transform;
                m_oCreate.transform.localScale = Vector3.one;
                m_oCreate.transform.localRotation.eulerAngles.Set(0.0f, 0.0f, 0.0f);
                m_oCreate.transform.localPosition = UnitCraftOffset;
                m_oCreate.SetActive(true);
            }
            else if (CCLConnect.Instance.m_iTutorialState >= 91 && CCLConnect.Instance.m_iTutorialState < 96)
            {
                m_oCreate = Instantiate(m_oTap2D) as GameObject;
                m_oCreate.transform.parent = CMenuMan.Instance.GetGUIParts("MenuPanel/Craft/UI_CraftMode/UnitGrowth").transform;
                m_oCreate.transform.localScale = Vector3.one;
                m_oCreate.transform.localRotation.eulerAngles.Set(0.0f, 0.0f, 0.0f);
                m_oCreate.transform.localPosition = UnitCraftOffset;
                m_oCreate.SetActive(true);
            }
        }
    }

    /// <summary>
    /// The marker goes on the first tree button for states below 64. State exactly 64 instead
    /// lights the finger on the home button.
    /// </summary>
    public void CheckIconCraftTreeSelect()
    {
        if (CDebugParam.Instance.Tutorial.TutorialOn)
        {
            DeleteIcon();
            if (CCLConnect.Instance.m_iTutorialState < 64)
            {
                // If that button does not exist yet, the method returns before the home-button
                // step. The home finger then stays off because DeleteIcon already hid it.
                if (CMenuMan.Instance.GetGUIParts("MenuPanel/Craft").transform.FindChild("UI_UnitCraft/Change_Tree/Button/0") == null)
                {
                    return;
                }

                m_oCreate = Instantiate(m_oTap2D) as GameObject;
                m_oCreate.transform.parent = CMenuMan.Instance.GetGUIParts("MenuPanel/Craft").transform.FindChild("UI_UnitCraft/Change_Tree/Button/0");
                m_oCreate.transform.localScale = Vector3.one;
                m_oCreate.transform.localRotation.eulerAngles.Set(0.0f, 0.0f, 0.0f);
                m_oCreate.transform.localPosition = TreeButtonOffset;
                m_oCreate.SetActive(true);
            }
            

            if (CCLConnect.Instance.m_iTutorialState == 64)
            {
                CMenuMan.Header.HomeButton.transform.FindChild("UI_FingerTap").gameObject.SetActive(true);
            }
            else
            {
                CMenuMan.Header.HomeButton.transform.FindChild("UI_FingerTap").gameObject.SetActive(false);
            }
        }

    }
    /// <summary>
    /// A null tIan skips only the marker; the home-button step below still runs.
    /// </summary>
    public void CheckIconCraftTree(Transform tIan)
    {
        if (CDebugParam.Instance.Tutorial.TutorialOn)
        {
            DeleteIcon();

            if (CCLConnect.Instance.m_iTutorialState < 62 && tIan != null)
            {
                m_oCreate = Instantiate(m_oTap2D) as GameObject;
                m_oCreate.transform.parent = tIan;
                m_oCreate.transform.localScale = Vector3.one;
                m_oCreate.transform.localRotation.eulerAngles.Set(0.0f, 0.0f, 0.0f);
                m_oCreate.transform.localPosition = IanOffset;
                m_oCreate.SetActive(true);
            }

            if (CCLConnect.Instance.m_iTutorialState == 64)
            {
                CMenuMan.Header.HomeButton.transform.FindChild("UI_FingerTap").gameObject.SetActive(true);
            }
            else
            {
                CMenuMan.Header.HomeButton.transform.FindChild("UI_FingerTap").gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// The marker appears only for unit number 14 while the state is below 62. The home-button rule
    /// is the same as in the other craft checks.
    /// </summary>
    public void CheckIconCraftMake(int unitNo)
    {
        if (CDebugParam.Instance.Tutorial.TutorialOn)
        {
            DeleteIcon();

            if (unitNo == 14 && CCLConnect.Instance.m_iTutorialState < 62)
            {
                m_oCreate = Instantiate(m_oTap2DCraftMake) as GameObject;
                m_oCreate.transform.parent = CMenuMan.Instance.GetGUIParts("MenuPanel/Craft/UI_UnitCraft/UI_Unit_details2/Material").transform;
                m_oCreate.transform.localScale = Vector3.one;
                m_oCreate.transform.localRotation.eulerAngles.Set(0.0f, 0.0f, 0.0f);
                m_oCreate.transform.localPosition = MakeUnitOffset;
                m_oCreate.SetActive(true);
            }
            if (CCLConnect.Instance.m_iTutorialState == 64)
            {
                CMenuMan.Header.HomeButton.transform.FindChild("UI_FingerTap").gameObject.SetActive(true);
            }
            else
            {
                CMenuMan.Header.HomeButton.transform.FindChild("UI_FingerTap").gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Hides the finger effects on both header buttons, destroys the one live marker clone and
    /// drops both references. The templates are untouched, so later CheckIcon calls can clone them
    /// again. Destroy takes effect at the end of the frame.
    /// </summary>
    public void DeleteIcon()
    {
        CMenuMan.Header.BackButton.transform.FindChild("UI_FingerTap").gameObject.SetActive(false);
        CMenuMan.Header.HomeButton.transform.FindChild("UI_FingerTap").gameObject.SetActive(false);

        if (m_oCreate != null)
        {
            GameObject.Destroy(m_oCreate);
        }
        m_oCreate = null;

        if (m_oOnOff != null)
        {
            m_oOnOff.SetActive(false);
        }
        m_oOnOff = null;

    }

    /// <summary>
    /// Clones each prefab so the project assets are never changed. It adds a UIUnityRenderer with
    /// depth 999 to every particle system, including inactive ones because GetComponentsInChildren
    /// is passed true. It then deactivates the templates and parents them under this object, so
    /// they stay hidden and live as long as it does.
    /// </summary>
    void Awake()
    {
        s_instance = this;
        m_Trans = transform;
        m_bTutorialPlay = false;
        m_bTutorial = false;
        m_oTap2D = Instantiate(Tap2D);
        {
            var particleObjects = m_oTap2D.GetComponentsInChildren<ParticleSystem>(true);
            for (int i = 0; i < particleObjects.Length; i++)
            {
                var unityRenderer = particleObjects[i].gameObject.AddComponent<UIUnityRenderer>();
                unityRenderer.depth = 999;
            }
        }

        m_oTap3D = Instantiate(Tap3D);
        {
            var particleObjects = m_oTap3D.GetComponentsInChildren<ParticleSystem>(true);
            for (int i = 0; i < particleObjects.Length; i++)
            {
                var unityRenderer = particleObjects[i].gameObject.AddComponent<UIUnityRenderer>();
                unityRenderer.depth = 999;
            }
        }

        m_oTap2DCraftMake = Instantiate(Tap2DCraftMake);
        {
            var particleObjects = m_oTap2DCraftMake.GetComponentsInChildren<ParticleSystem>(true);
            for (int i = 0; i < particleObjects.Length; i++)
            {
                var unityRenderer = particleObjects[i].gameObject.AddComponent<UIUnityRenderer>();
                unityRenderer.depth = 999;
            }
        }

        m_oTap2D.SetActive(false);
        m_oTap3D.SetActive(false);
        m_oTap2DCraftMake.SetActive(false);
        m_oTap2D.transform.parent = m_Trans;
        m_oTap3D.transform.parent = m_Trans;
        m_oTap2DCraftMake.transform.parent = m_Trans;
    }

    void Start()
    {

    }



    /// <summary>
    /// Polls once per frame while an FSM runs. When the FSM sets END, it unblocks input, hides the
    /// quest roots and restores the camera flag and header buttons. It then sends a progress value
    /// picked by the FSM name, then runs the callback.
    /// </summary>
    void Update()
    {
        if (m_bTutorialPlay)
        {
            if (m_cPlayMakerFSM.Fsm.Variables.GetFsmBool("END").Value == true)
            {

                CUITheater.Instance.SetBlockCollider(false);
                m_bTutorial = false;
                CMenuMan.Instance.QuestTheater.SetActive(false);
                CMenuMan.Instance.QuestRoot.SetActive(false);

                if (CMenuMan.Instance.ViewController != null)
                {
                    CMenuMan.Instance.ViewController.SetCameraCanMoveFlag(m_bCameraMove);
                }

                // The home and help buttons get their saved states back, but the back button is
                // always shown again.
                CMenuMan.Header.HomeButton.SetActive(m_bHomeButton);
                CMenuMan.Header.BackButton.SetActive(true);
                CMenuMan.Header.HelpButton.SetActive(m_bHelpButton);


                // Cleared before the switch and the callback, so a callback that starts another
                // FSM sets the flag again and is not undone here.
                m_bTutorialPlay = false;
                // Maps the FSM's object name to a progress value; for example, "GODGAMEHelp" sends
                // 43. TutorialFlow5 and any unlisted name send nothing.
                switch (m_cPlayMakerFSM.name)
                {
                    case "Tutorial01":
                        CCLConnect.Instance.ConnectTutorialProgressUpdate(14);
                        break;
                    case "NewTutorial02":
                        CCLConnect.Instance.ConnectTutorialProgressUpdate(18);
                        break;
                    case "NewTutorial03":
                        CCLConnect.Instance.ConnectTutorialProgressUpdate(36);
                        break;
                    case "TutorialFlow5":
                        break;
                    case "TutorialFlow6":
                        CCLConnect.Instance.ConnectTutorialProgressUpdate(64);
                        break;
                    case "TutorialFlow8":
                        CCLConnect.Instance.ConnectTutorialProgressUpdate(70);
                        break;
                    case "Tutorial03":
                        CCLConnect.Instance.ConnectTutorialProgressUpdate(39);
                        break;
                    case "B_Tutorial01":
                        CCLConnect.Instance.ConnectTutorialProgressUpdate(82);
                        break;
                    case "B_Tutorial02":
                        // Instead of sending progress, this case locks the camera and calls
                        // CheckIconBattleMode to place the battle-mode marker.
                        CMenuMan.Instance.ViewController.SetCameraCanMoveFlag(false);
                        CheckIconBattleMode();
                        break;
                    case "B_Tutorial03":
                        CCLConnect.Instance.ConnectTutorialProgressUpdate(91);
                        break;
                    case "B_Tutorial04":
                        CCLConnect.Instance.ConnectTutorialProgressUpdate(99);
                        break;

                    case "GODGAMEHelp":
                        CCLConnect.Instance.ConnectTutorialProgressUpdate(43);
                        CMenuMan.Instance.ViewController.SetCameraCanMoveFlag(false);
                        break;
                    case "GodRankUpHelp":
                        CCLConnect.Instance.ConnectTutorialProgressUpdate(48);
                        break;
                    case "EnergyGetHelp":
                        CCLConnect.Instance.ConnectTutorialProgressUpdate(55);
                        break;
                    case "GoCraftIanHelp":
                        CCLConnect.Instance.ConnectTutorialProgressUpdate(58);
                        break;
                    case "GoIanDeckHelp":
                        CCLConnect.Instance.ConnectTutorialProgressUpdate(67);
                        break;
                    case "GODGAME3WinHelp":
                        CCLConnect.Instance.ConnectTutorialProgressUpdate(73);
                        break;
                    case "AfterFirstGachaHelp":
                        CCLConnect.Instance.ConnectTutorialProgressUpdate(88);
                        CMenuMan.Instance.ViewController.SetCameraCanMoveFlag(false);
                        break;

                    case "BackHomeTownHelp":
                        CCLConnect.Instance.ConnectTutorialProgressUpdate(96);
                        break;
                    case "GODGAME3WinHelp2":
                        CCLConnect.Instance.ConnectTutorialProgressUpdate(76);
                        break;
                    case "PrizeHelp3":
                        CCLConnect.Instance.ConnectTutorialProgressUpdate(83);
                        CMenuMan.Instance.ViewController.SetCameraCanMoveFlag(false);
                        break;

                    case "TankHelp2":
                        CCLConnect.Instance.ConnectTutorialProgressUpdate(50);
                        break;
                }

                // The callback runs last, after the states are restored and the progress request
                // is made.
                if (CallBack != null)
                {
                    CallBack();
                }
            }
        }
    }

    /// <summary>
    /// Does nothing when the tutorial is off. It saves the camera flag before changing it and sets
    /// m_bTutorial, so StartPlaymakerFSM keeps that saved value and leaves the header buttons
    /// visible. It passes bHelp false, so the help button ends in its current visibility.
    /// </summary>
    public void StartPlaymakerFSMTutorial(string path, System.Action EndCallBack = null)
    {
        if (CDebugParam.Instance.Tutorial.TutorialOn)
        {
            if (CMenuMan.Instance.ViewController != null)
            {
                m_bCameraMove = CMenuMan.Instance.ViewController.GetCameraCanMoveFlag();
                CMenuMan.Instance.ViewController.SetCameraCanMoveFlag(true);
            }
            DeleteIcon();
            m_bTutorial = true;
            StartPlaymakerFSM(path, EndCallBack, false);
        }
    }

    /// <summary>
    /// Closes the web view unless bCloseWV is false, then blocks input with the theater collider.
    /// It records the header and camera states for Update, shows the quest roots and starts the
    /// child at path through CQuestMan. The path must name an existing child of this object,
    /// because FindChild's result is used directly.
    /// </summary>
    public PlayMakerFSM StartPlaymakerFSM(string path, System.Action EndCallBack = null, bool bHelp = true, bool bCloseWV = true)
    {
        if (bCloseWV && CWebViewController.Instance != null)
        {
            CWebViewController.Instance.OnClickCloseButton();
        }

        CUITheater.Instance.SetBlockCollider(true);

        //ヘルプ中は呼ばれても上書きされないように
        if (!m_bTutorial && CMenuMan.Instance.ViewController != null)
        {
            m_bCameraMove = CMenuMan.Instance.ViewController.GetCameraCanMoveFlag();
        }

        // With bHelp true, the help button is shown when the FSM ends, whatever its state now.
        if (bHelp)
        {
            m_bHelpButton = true;
        }
        else
        {
            m_bHelpButton = CMenuMan.Header.HelpButton.activeInHierarchy;
        }


        m_bHomeButton = CMenuMan.Header.HomeButton.activeInHierarchy;

        // Replaces any earlier callback, so only the one from the latest start runs.
        CallBack = EndCallBack;
        CMenuMan.Instance.QuestRoot.SetActive(true);
        CMenuMan.Instance.QuestTheater.SetActive(true);

        if (CMenuMan.Instance.ViewController != null)
        {
            CMenuMan.Instance.ViewController.SetCameraCanMoveFlag(false);
        }

        // Help runs hide all three header buttons; tutorial runs leave them as they are.
        if (!m_bTutorial)
        {
            CMenuMan.Header.HelpButton.SetActive(false);
            CMenuMan.Header.BackButton.SetActive(false);
            CMenuMan.Header.HomeButton.SetActive(false);
        }

        var QuestFsm = m_Trans.FindChild(path).gameObject;
        CQuestMan.Instance.StartQuestFSM(QuestFsm);
        m_cPlayMakerFSM = QuestFsm.GetComponent<PlayMakerFSM>();
        // END is reset before the play flag is set, so Update cannot act on a true value left by
        // the previous run.
        m_cPlayMakerFSM.Fsm.Variables.GetFsmBool("END").Value = false;
        m_bTutorialPlay = true;
        return m_cPlayMakerFSM;
    }

    /// <summary>
    /// Only looks up the FSM under this object; it does not start it or change any tutorial state.
    /// </summary>
    public PlayMakerFSM GetPlaymakerFSM(string path)
    {
        return m_Trans.FindChild(path).gameObject.GetComponent<PlayMakerFSM>();
    }

    //FSMを閉じるやつ呼んでたらその前に消しちゃう
    public void EndPlayMaker()
    {
        // Ends the quest FSM and clears m_bTutorial. m_bTutorialPlay, the saved states and the
        // input blocker are left for Update to handle.
        if (CQuestMan.Instance != null)
        {
            CQuestMan.Instance.EndQuestFSM(null);
            m_bTutorial = false;
        }
    }

}
