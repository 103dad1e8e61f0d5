/*
 * Plays a tap effect at each new press of input 0, using a static pool of five instances shared by
 * all managers. Update returns early when s_bDisp or the render setting turns the effect off. It
 * then converts the cursor to an aspect-scaled coordinate for SetTapEffect, which fetches the
 * prefab, builds the pool once and restarts one entry. StopTapEffect deactivates the pool, and
 * OnDestroy drops the static references.
 */
using UnityEngine;

namespace Ord.Client.Render.UI.SystemPanel
{
    /// <summary>
    /// 画面タップエフェクトのオーナー
    /// </summary>
    public class CTapEffectManager : MonoBehaviour
    {
        //静的オブジェクト（メモリ節約のためにインスタンス化しない）
        private static GameObject[] s_aryoTapObject = null;
        private GameObject m_oTapEffect = null;

        //静的なのでトグルフラグも静的に
        public static bool s_bDisp = true;

        private Transform m_tParent = null;

        void Awake()
        {
            m_tParent = this.transform;
        }

        //終了時が静的なので　※Destroyすれば良いのだが、起動し続けるので静的にReleaseを行う
        void OnDestroy()
        {
            m_oTapEffect = null;
            s_aryoTapObject = null;
        }

        void Update()
        {
            if (s_bDisp == false || CRenderSetting.Instance.NoTapEffect == true)
            {
                return;
            }

            if (CInputMan.Instance.IsJustPush(0))
            {
                //マウスカーソルのポジションを取得

                //※マウスボタン押下中はワールド座標を取得できないので1フレに1回必須
                Vector3 v1 = CInputMan.Instance.CursorPosition();

                // Maps pixels to -aspect..+aspect across and -1..1 up; on 1920 by 1080 the aspect
                // is about 1.78, and the centre pixel (960, 540) becomes (0, 0).
                float aspect = (float)Screen.width / (float)Screen.height;

                v1.x = (v1.x / Screen.width * aspect * 2 - aspect);
                v1.y = (v1.y / Screen.height * 2 - 1);

                SetTapEffect(v1);
            }
        }

        void GetEffect(System.Object obj)
        {
            m_oTapEffect = (GameObject)obj;
        }

        private void SetTapEffect(Vector2 vPos)
        {
            if (m_oTapEffect == null)
            {
                // GetEffect is passed as the callback and stores whatever object it receives as
                // the prefab, so a tap that finds no prefab yet is simply skipped.
                m_oTapEffect = CAssetBundleManager.Instance.DownloadAndGetAsset("skilleffectprefabs", "Tap_2D", GetEffect, 100f, true) as GameObject;
            }
            if (m_oTapEffect == null)
                return;

			ParticleSystem[] objsP;

            // Built once and kept in the static array, so every manager and every later tap reuses
            // the same five objects until OnDestroy clears the reference.
            if (s_aryoTapObject == null)
            {
                //※objects初期化省略
                s_aryoTapObject = new GameObject[5];

                for (int i = 0; i < 5; ++i)
                {
                    GameObject tap_obj = Instantiate(m_oTapEffect, Vector3.zero, Quaternion.identity) as GameObject;

                    //子供にする
                    tap_obj.transform.parent = m_tParent;

                    //パーティクルのどれか選んでシェーダの深度を設定
					objsP = tap_obj.GetComponentsInChildren<ParticleSystem>();
					foreach(ParticleSystem objP in objsP)
                    {
						Renderer renderer = objP.GetComponent<Renderer>();
                        renderer.sortingOrder = 1;

						UIUnityRenderer objR = objP.gameObject.AddComponent<UIUnityRenderer>();
                        objR.depth = 999;
                        objP.transform.transform.localPosition = Vector3.zero;
                    }

                    //自壊コントローラを仕込んでおく
                    CAutoActiveController ctrl = tap_obj.AddComponent<CAutoActiveController>();
                    ctrl.m_FalseTime = 0.5f;

                    s_aryoTapObject[i] = tap_obj;
                    tap_obj.SetActive(false);
                }
            }

            Vector3 vPos2 = vPos;

			// ポジション変更処理
			for (int i = 0; i < 5; ++i)
			{
				//非アクティブ者を見つけたら終了
				if (s_aryoTapObject[i].activeInHierarchy == false)
				{
					// The first inactive slot takes the tap, and the loop stops there.
					s_aryoTapObject[i].SetActive(true);

					//パーティクルだけ動かしたい
					objsP = s_aryoTapObject[i].GetComponentsInChildren<ParticleSystem>();
					foreach(ParticleSystem objP in objsP )
					{
						objP.transform.parent.position = vPos2;
					}
					break;

                }
				else
				{
					// 起動中の場合はパーティクルが終了していないかチェックする
					objsP = s_aryoTapObject[i].GetComponentsInChildren<ParticleSystem>();
					foreach( ParticleSystem objP in objsP )
					{
						// 自分が再生中でない場合はポジション変更と同時に再生を開始する
						if( objP.isPlaying == false || i == 4 )
						{
							// A busy slot is reused when any of its particles has stopped; when
							// the first four are all still playing, the fifth slot (i == 4) is
							// restarted at the new point.
							objP.transform.parent.position = vPos2;

							//殺して点ける
							objP.transform.parent.gameObject.SetActive(false);
							// Toggling the object off and on is how the effect is restarted here.
							objP.transform.parent.gameObject.SetActive(true);
							return;
						}
					}
				}
			}
        }

        public static void StopTapEffect()
        {
            // Does nothing until the pool has been built by a first tap.
            if (s_aryoTapObject == null)
            {
                return;
            }

            foreach (GameObject o in s_aryoTapObject )
            {
                o.SetActive( false );
            }
        }
    }
}
