/*
 * Holds a per-platform set of camera values edited in the Unity inspector, and applies them to the
 * camera on the same GameObject each time the component is enabled. OnEnable calls Initialize,
 * which asks GetNowPlatformParam for the current set and stops if it gets null. Otherwise it
 * writes the field of view to the Camera and the Bloom threshold and intensity to a BloomOptimized
 * component, each only when that component is present on the GameObject.
 */
using UnityEngine;
using Ord.Client;


/// <summary>
/// プラットフォーム毎のカメラの設定を管理するスクリプト
/// </summary>
public class CCameraPlatformParamManager : MonoBehaviour {
    [System.Serializable]
    public class CameraPlatformParam
    {
        [SerializeField]
        float m_fFOV = 15.0f;//視野角
        [SerializeField]
        bool m_bCantDrag = false;//ドラッグ操作不可
        [SerializeField]
        bool m_bCantPinch = false;//ピンチ操作不可

        /// <summary>
        /// The Range attributes only limit the inspector sliders, to 0 to 1.5 for the threshold and
        /// 0 to 2.5 for the intensity, so values assigned from code are not clamped.
        /// </summary>
        [Header("Bloom設定")]
        [Range(0, 1.5f)]
        [SerializeField]
        public float m_Threshold = 0.3f;//Bloomエフェクトのしきい値
        [Range(0, 2.5f)]
        [SerializeField]
        public float m_Intensity = 1.0f;//光量

        //クラスへのアクセス
        public float FOV
        {
            get { return m_fFOV; }
        }

        public bool CantDrag
        {
            get { return m_bCantDrag; }
        }

        public bool CantPinch
        {
            get { return m_bCantPinch; }
        }
    }

    //設定情報をプラットフォーム毎に作る
    [SerializeField]
    public CameraPlatformParam m_Param_WebPlayer;

    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    void OnEnable()
    {
        Initialize();
    }

    public CameraPlatformParam GetNowPlatformParam()
    {
        return null;
    }

    void Initialize()
    {
        CameraPlatformParam tempPlatformParam = GetNowPlatformParam();

        //取れなかったらスルー
        if( tempPlatformParam == null )//取れてなければ終了
        {
            return;
        }

        //登録されているパラメータをそれぞれ反映する
        //カメラFOV設定
        Camera tempCam = this.gameObject.GetComponent<Camera>();
        if( tempCam != null )
        {
            tempCam.fieldOfView = tempPlatformParam.FOV;
        }

        //Bloom設定
        if(GetComponent<UnityStandardAssets.ImageEffects.BloomOptimized>() != null)
        {        
            GetComponent<UnityStandardAssets.ImageEffects.BloomOptimized>().threshold = tempPlatformParam.m_Threshold;
            GetComponent<UnityStandardAssets.ImageEffects.BloomOptimized>().intensity = tempPlatformParam.m_Intensity;
        }
    }
}
