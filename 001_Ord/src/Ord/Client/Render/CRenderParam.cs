/*
 * Holds inspector-tuned colours for names, unit edges, top rank and battle points, plus mana
 * display offsets, and exposes them to other code through the static Instance.
 */
using UnityEngine;


namespace Ord.Client.Render
{
	/// <summary>
	/// レンダリングに使うパラメータ
	/// </summary>
    public class CRenderParam : MonoBehaviour
    {
        //インスタンス
        private static CRenderParam s_instance = null;

        //各種描画で使用するカラーパラメータ
        [Header("パラメータ上限値を示すカラー")]
        public Color ParameterMaxColor = Color.red;

        [Header("バトルユーザーカラー")]
        public Color PlayerNameColor = Color.white;
        public Color UserNameColor = Color.white;
        public Color GhostNameColor = Color.white;

        //ユニットポップアップ用
        [Header("ユニットエッジカラー")]
        public Color PlayerSelectEdgeColor = Color.green;
        public Color PlayerBattleEdgeColor = Color.yellow;
        public Color EnemyEdgeColor = Color.red;

        //ウェーブゲートのトップ獲得用
        [Header("トップを取った時のカラー")]
        public Color TopGetColor = Color.yellow;

        //ユニットポップアップ用(バトルポイント)
        [Header("バトルポイントカラー")]
        public Color CaptureColor = Color.cyan;
        public Color BattleColor = Color.red;
        public Color SupportColor = Color.magenta;
        public Color EtcColor = Color.yellow;

        [Header("マナ値ポジション")]
        public Vector3 m_PlayerManaPos = new Vector3( -9f, 15, 0 );
        public Vector3 m_BossManaPos = new Vector3( -9f, 15, 0 );
        public Vector3 m_OtherManaPos = new Vector3( -6f, 15, 0 );
        
        /// <summary>
        /// Returns null until some instance has run Awake.
        /// </summary>
        public static CRenderParam Instance {
            get {
                return s_instance;
            }
        }

		/// <summary>
		/// Every Awake overwrites the static reference, so when several copies exist, the last one
		/// to wake is the one returned.
		/// </summary>
		void Awake()
		{
			//インスタンスに格納
			s_instance = this;
		}
    }
}
