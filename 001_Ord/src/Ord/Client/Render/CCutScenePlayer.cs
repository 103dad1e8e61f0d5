/*
 * Plays an Animator-driven cut scene and hands the main camera to it while it runs. PlayCutScene
 * resets the player, stops the camera's automatic movement, parents the main camera under the
 * CameraSetting child, optionally swaps in m_FogData while saving the current fog, and fires the
 * isStart trigger. CameraTargetPan, StartFadeOut and FinishedCutScene are public steps called
 * after it. FinishedCutScene undoes the camera and fog changes, fades in, hides the player and
 * notifies the receiver given to PlayCutScene. m_isStartCutScene ensures that this restore runs
 * once per PlayCutScene.
 */
using UnityEngine;
using Ord.Client.Render.UI.SystemPanel;

namespace Ord.Client.Render
{
    /// <summary>
    /// Start and LateUpdate also run in the editor, so the LookAt toward the Target child applies
    /// outside play mode too.
    /// </summary>
    [ExecuteInEditMode]
    public class CCutScenePlayer : MonoBehaviour
    {
        ///------------------------------------------
        /// パンのGameObject
        ///------------------------------------------
        [SerializeField]
        private GameObject m_PanGameObject = null;

        /// <summary>
        /// Pan destination used by CameraTargetPan when m_PanGameObject is unset; its y is forced
        /// to 0 there.
        /// </summary>
        [SerializeField]
        private Vector3 m_PanPosition = Vector3.zero;

        /// <summary>
        /// Found and hidden in Start. Shown when the cut scene starts and hidden again by
        /// CameraTargetPan.
        /// </summary>
        private GameObject m_MapNameObject = null;

        /// <summary>
        /// Hidden until CameraTargetPan shows it, and hidden again by Init at the next
        /// PlayCutScene.
        /// </summary>
        private GameObject m_VictoryConditionsObject = null;

        private Transform m_MainCameraTrans = null;

        private CViewerCameraCore m_CViewerCameraCore = null;

        private GameObject m_goCameraSetting = null;

        private Animator m_Animator = null;

        /// シーン遷移通知用
        private GameObject m_MessageObject = null;
        private string m_MessageName = null;

        /// <summary>
        /// When true, LateUpdate turns CameraSetting, and with it the parented main camera, toward
        /// the Target child every frame. UseTargetCamera flips this value.
        /// </summary>
        public bool m_isTargetCamera = false;

        private GameObject m_goCameraTarget = null;

        /// <summary>
        /// Set by PlayCutScene and cleared by FinishedCutScene. If both the skip button and the
        /// normal end call FinishedCutScene, the camera and fog restore runs only for the first
        /// call.
        /// </summary>
        private bool m_isStartCutScene = false;

        /// <summary>
        /// Finds the object tagged MainCamera on first use and caches its transform. If nothing is
        /// tagged, the property returns null and searches again on the next access.
        /// </summary>
        private Transform MainCameraTrans
        {
            get
            {
                if(m_MainCameraTrans == null)
                {
                    if (GameObject.FindWithTag("MainCamera") != null)
                    {
                        m_MainCameraTrans = GameObject.FindWithTag("MainCamera").transform;
                    }
                }
                return m_MainCameraTrans;
            }
        }

        /// <summary>
        /// Caches the CViewerCameraCore on the main camera. MainCameraTrans must already resolve to
        /// a transform.
        /// </summary>
        private CViewerCameraCore CameraCore
        {
            get
            {
                if (m_CViewerCameraCore == null)
                {
                    m_CViewerCameraCore = MainCameraTrans.GetComponent<CViewerCameraCore>();
                }

                return m_CViewerCameraCore;
            }
        }

        /// <summary>
        /// Every child looked up by path here must exist, because .gameObject is read directly on
        /// each FindChild result.
        /// </summary>
        private void Start()
        {
            m_Animator = GetComponent<Animator>();

            m_goCameraSetting = transform.FindChild("CameraSetting").gameObject;

            if (m_MapNameObject == null)
            {
                m_MapNameObject = transform.FindChild("UI_Root/UI_Camera/UI_MapNameSprite").gameObject;
                m_MapNameObject.gameObject.SetActive(false);
            }

            if (m_VictoryConditionsObject == null)
            {
                m_VictoryConditionsObject = transform.FindChild("UI_Root/UI_Camera/UI_VictoryConditions").gameObject;
                m_VictoryConditionsObject.gameObject.SetActive(false);
            }

            m_goCameraTarget = transform.FindChild("Target").gameObject;
        }

        private void LateUpdate()
        {
            // カメラの注視情報を更新処理.
            if (m_isTargetCamera && m_goCameraSetting != null)
            {
                // Running in LateUpdate means the aim is taken after the Animator has moved
                // CameraSetting and Target this frame.
                m_goCameraSetting.transform.LookAt(m_goCameraTarget.transform);
            }
        }

        /// <summary>
        /// Moves the player to the world origin and hides both UI objects. It then reactivates the
        /// object, which a previous FinishedCutScene left inactive.
        /// </summary>
        private void Init()
        {
            this.transform.position = Vector3.zero;

            m_MapNameObject.gameObject.SetActive(false);

            m_VictoryConditionsObject.gameObject.SetActive(false);

            gameObject.SetActive(true);
        }

        /// <summary>
        /// obj and messageName name the receiver that is notified when the cut scene ends. If obj
        /// is null, a receiver stored by an earlier call is kept.
        /// </summary>
        public void PlayCutScene(GameObject obj = null, string messageName = "OnCompleteCutScene")
        {
            // 初期化パス.
            Init();

            m_isStartCutScene = true;

            if (obj != null)
            {
                m_MessageObject = obj;

                m_MessageName = messageName;
            }

            // カメラの移動を停止.
            CameraCore.SetDisableCameraAutoMove(true);

            // 親子設定.
            MainCameraTrans.parent = transform.FindChild("CameraSetting").transform;

            // 位置や角度のリセット.
            MainCameraTrans.localPosition = Vector3.zero;
            // Zeroing the local transform places the camera exactly on CameraSetting, so the
            // animated CameraSetting fully drives the view.
            MainCameraTrans.localRotation = Quaternion.identity;
            MainCameraTrans.localScale = Vector3.one;

            // Fogの設定変更.
            if (m_FogData.isUseFog)
            {
                // The current fog is saved only when the cut scene brings its own fog, and
                // FinishedCutScene restores it under the same condition. m_FogData.isUseFog must
                // therefore not change while a cut scene runs.
                m_DefaultFogData.isUseFog = RenderSettings.fog;
                m_DefaultFogData.FogColor = RenderSettings.fogColor;
                m_DefaultFogData.Mode = RenderSettings.fogMode;
                m_DefaultFogData.FogDensity = RenderSettings.fogDensity;
                m_DefaultFogData.LinearFogStart = RenderSettings.fogStartDistance;
                m_DefaultFogData.LinearFogEnd = RenderSettings.fogEndDistance;

                RenderSettings.fog = m_FogData.isUseFog;
                RenderSettings.fogColor = m_FogData.FogColor;
                RenderSettings.fogMode = m_FogData.Mode;
                RenderSettings.fogDensity = m_FogData.FogDensity;
                RenderSettings.fogStartDistance = m_FogData.LinearFogStart;
                RenderSettings.fogEndDistance = m_FogData.LinearFogEnd;
            }

            // アニメーション開始
            m_Animator.SetTrigger("isStart");

            // 名称Labelの準備.
            if (m_MapNameObject != null)
            {
                m_MapNameObject.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// This toggles instead of setting, so two calls cancel each other out.
        /// </summary>
        public void UseTargetCamera()
        {
            m_isTargetCamera = ! m_isTargetCamera;
        }
        
        /// <summary>
        /// Moves the whole cut-scene root to the pan target. For example, m_PanPosition (5, 3, 8)
        /// places it at (5, 0, 8). It then swaps the map name UI for the victory conditions UI.
        /// </summary>
        public void CameraTargetPan()
        {
            // 特定のオブジェクトに対するパン処理.
            if (m_PanGameObject != null)
            {
                transform.position = m_PanGameObject.transform.position;
            }
            else
            {
                var targetpos = m_PanPosition;
                targetpos.y = 0.0f;

                transform.position = targetpos;
            }

            if (m_MapNameObject != null)
            {
                m_MapNameObject.gameObject.SetActive(false);
            }

            if (m_VictoryConditionsObject != null)
            {
                m_VictoryConditionsObject.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Restores fog and unparents the camera before camera auto-move resumes. The fade-in
        /// starts before this object is deactivated, and the receiver is notified last. When no cut
        /// scene is in progress, the method only hides the object.
        /// </summary>
        public void FinishedCutScene()
        {
            if (m_isStartCutScene)
            {
                m_isStartCutScene = false;

                if (m_FogData.isUseFog)
                {
                    RenderSettings.fog = m_DefaultFogData.isUseFog;
                    RenderSettings.fogColor = m_DefaultFogData.FogColor;
                    RenderSettings.fogMode = m_DefaultFogData.Mode;
                    RenderSettings.fogDensity = m_DefaultFogData.FogDensity;
                    RenderSettings.fogStartDistance = m_DefaultFogData.LinearFogStart;
                    RenderSettings.fogEndDistance = m_DefaultFogData.LinearFogEnd;
                }

                // Setting parent to null keeps the camera's world position where the cut scene
                // left it.
                MainCameraTrans.parent = null;

                // カメラの移動を再開.
                CameraCore.SetDisableCameraAutoMove(false);

                // フェードイン.
                CFadeManager.FadeIn(m_FinishFadeInTime);

                gameObject.SetActive(false);

                if (m_MessageObject != null)
                {
                    m_MessageObject.SendMessage(m_MessageName, SendMessageOptions.DontRequireReceiver);
                }
            }
            else
            {
                gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Fades out over the time left in the current state of layer 0: rest = length × (1 −
        /// normalizedTime). For example, a 4 s state at normalizedTime 0.75 gives a 1 s fade.
        /// </summary>
        public void StartFadeOut()
        {
            var info = m_Animator.GetCurrentAnimatorStateInfo(0);
            var rest = info.length - (info.length * info.normalizedTime);

            CFadeManager.FadeOut(rest);
        }

        public void FadeIn(float time)
        {
            CFadeManager.FadeIn(time);
        }

        /// <summary>
        /// Skipping goes through the same path as a normal end, so the camera, fog and notification
        /// are handled identically.
        /// </summary>
        public void PushSkipButton()
        {
            FinishedCutScene();
        }

        /// <summary>
        /// Call this after Start, because the label lookups go through m_MapNameObject and
        /// m_VictoryConditionsObject, which are found there.
        /// </summary>
        public void SetMapStringData(string mapName, string subMapName, string victoryString)
        {
            SetMapName(mapName);
            SetSubMapName(subMapName);
            SetVictoryConditionsString(victoryString);
        }

        private void SetMapName(string mapName)
        {
            // Passing true includes inactive labels, so they get the text even while the map name
            // object is hidden.
            var labels = m_MapNameObject.transform.FindChild("MapNameLabels").GetComponentsInChildren<UILabel>(true);

            foreach(var label in labels)
            {
                label.text = mapName;
            }
        }

        private void SetSubMapName(string subMapName)
        {
            var labels = m_MapNameObject.transform.FindChild("MapNameLabelsSub").GetComponentsInChildren<UILabel>(true);

            foreach (var label in labels)
            {
                label.text = subMapName;
            }
        }

        private void SetVictoryConditionsString(string victoryString)
        {
            var labels = m_VictoryConditionsObject.transform.FindChild("Labels").GetComponentsInChildren<UILabel>(true);

            foreach (var label in labels)
            {
                label.text = victoryString;
            }
        }

        ///------------------------------------------
        /// クラスとしてまとめてみました
        ///------------------------------------------
        [System.Serializable]
        public class FogSetting
        {
            public bool isUseFog;
            public Color FogColor;
            public FogMode Mode;
            public float FogDensity;
            public float LinearFogStart;
            public float LinearFogEnd;
        }
        /// <summary>
        /// Fog values that were in effect before PlayCutScene; FinishedCutScene puts them back.
        /// </summary>
        private FogSetting m_DefaultFogData = new FogSetting();
        /// <summary>
        /// Fog used during the cut scene. With isUseFog off, the scene fog is left untouched and
        /// nothing is saved or restored.
        /// </summary>
        public FogSetting m_FogData = new FogSetting();
        /// <summary>
        /// Duration in seconds of the fade-in started by FinishedCutScene.
        /// </summary>
        private float m_FinishFadeInTime = 0.5f;
    }
}
