/*
 * Shows one unit's detail card in the crafting menu. Awake caches the child frames, their
 * materials and the illustration texture, so it must run before InitDisp. InitDisp shows the one
 * frame that matches the unit type, and takes its texture and mask material from static CCraft
 * resources. SetIllust then requests the large illustration through the asset bundle manager, and
 * a callback applies it. m_sDetailsTexName holds the most recent request, so results that arrive
 * late are not shown, and failed downloads are retried.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Ord.Common;
using Ord.Common.Enum;

namespace Ord.Client.Menu
{
	public class CCraftUnitStone : MonoBehaviour
	{


		public Transform m_Trans;
		public UITexture m_texDetailsIllust;		// 詳細のイラスト↑と同場所。
		GameObject m_oDetailsFrameAttack;			// 詳細フレーム[Attack]
		GameObject m_oDetailsFrameRange;			// 詳細フレーム[Range]
		GameObject m_oDetailsFrameSupport;			// 詳細フレーム[Support]
		Material m_matFrameAttack;					// 詳細フレームマテリアル[Attack]
		Material m_matFrameRange;					// 詳細フレームマテリアル[Range]
		Material m_matFrameSupport;					// 詳細フレームマテリアル[Support]

		/// ダウンロード処理中の詳細イラストテクスチャ名
		string m_sDetailsTexName;

		/// ダウンロードに失敗した回数
		int m_iDownloadCnt;

		void Awake()
		{
			m_Trans = transform;
			m_texDetailsIllust = m_Trans.FindChild("IllustTexture").GetComponent<UITexture>();								// 詳細のイラスト↑と同場所。
			m_oDetailsFrameAttack = m_Trans.FindChild("AttackFrame").gameObject;											// 詳細フレーム[Attack]
			m_oDetailsFrameRange = m_Trans.FindChild("RangeFrame").gameObject;												// 詳細フレーム[Range]
			m_oDetailsFrameSupport = m_Trans.FindChild("SupportFrame").gameObject;											// 詳細フレーム[Support]
			// Reading .material on a renderer gives that renderer its own material copy, so
			// setting mainTexture later changes only this frame.
			m_matFrameAttack = m_Trans.FindChild("AttackFrame").GetComponent<MeshRenderer>().material;						// 詳細フレームマテリアル[Attack]
			m_matFrameRange = m_Trans.FindChild("RangeFrame").GetComponent<MeshRenderer>().material;						// 詳細フレームマテリアル[Range]
			m_matFrameSupport = m_Trans.FindChild("SupportFrame").GetComponent<MeshRenderer>().material;					// 詳細フレームマテリアル[Support]
		}



		/// <summary>
		/// 初期化表示
		/// </summary>
		/// <param name="mUnitData"></param>
		public void InitDisp(MUnitMasterData mUnitData)
		{
			// Resetting the count here gives each newly shown unit its own set of retries.
			m_iDownloadCnt = 0;

			// フレームの表示切り替え
			string fileName = "";
			// The name depends on both type and rarity, and it must already be a key in
			// s_dicTexFrame, or the lookups below throw.
			fileName = CUnitStoneUtil.GetUnitFrameName((eUNIT_TYPE)mUnitData.Type, (eRARITY)mUnitData.Rarity);

			switch((eUNIT_TYPE)mUnitData.Type) {
			case eUNIT_TYPE.ATTACKER:
				// Attack
				m_oDetailsFrameAttack.SetActive(true);
				m_oDetailsFrameRange.SetActive(false);
				m_oDetailsFrameSupport.SetActive(false);
				m_matFrameAttack.mainTexture = CCraft.s_dicTexFrame[fileName];
				m_texDetailsIllust.material = CCraft.s_matMaskAttack;
				break;
			case eUNIT_TYPE.RANGE:
				// Range
				m_oDetailsFrameAttack.SetActive(false);
				m_oDetailsFrameRange.SetActive(true);
				m_oDetailsFrameSupport.SetActive(false);
				m_matFrameRange.mainTexture = CCraft.s_dicTexFrame[fileName];
				m_texDetailsIllust.material = CCraft.s_matMaskRange;
				break;
			case eUNIT_TYPE.SUPPORT:
				// Support
				m_oDetailsFrameAttack.SetActive(false);
				m_oDetailsFrameRange.SetActive(false);
				m_oDetailsFrameSupport.SetActive(true);
				m_matFrameSupport.mainTexture = CCraft.s_dicTexFrame[fileName];
				m_texDetailsIllust.material = CCraft.s_matMaskSupport;
				break;
			// Any unknown type falls back to the Attack layout.
			default:
				m_oDetailsFrameAttack.SetActive(true);
				m_oDetailsFrameRange.SetActive(false);
				m_oDetailsFrameSupport.SetActive(false);
				m_matFrameAttack.mainTexture = CCraft.s_dicTexFrame[fileName];
				m_texDetailsIllust.material = CCraft.s_matMaskAttack;
				break;
			}
		}

		/// <summary>
		/// イラスト画像の設定
		/// </summary>
		/// <param name="CardName">ユニット名</param>
		public void SetIllust(string CardName)
		{
			// ダウンロード
			StartCoroutine(CoGetDetailsTex(CardName + "_L"));
		}

		/// <summary>
		/// ダウンロード処理
		/// </summary>
		IEnumerator CoGetDetailsTex(string TexName)
		{
			// ＃３７６１対応
			// 既にセットされているユニットの場合は処理をスキップする
			if( m_texDetailsIllust.mainTexture != null &&
			    m_texDetailsIllust.mainTexture.name == TexName)
			{
				// If the requested texture is already shown, for example "Name_L" for the same
				// unit, the request is skipped.
				yield break;
			}

			// テクスチャ変更
			m_sDetailsTexName = TexName;
			// The manager's return value is shown at once. GetDetailsTex receives the downloaded
			// object later.
			m_texDetailsIllust.mainTexture = (Texture2D)CAssetBundleManager.Instance.DownloadAndGetAsset(TexName, TexName, GetDetailsTex, 100.0f, true);
			yield return null;
		}

		/// <summary>
		/// 詳細テクスチャの取得
		/// </summary>
		/// <param name="obj"></param>
		void GetDetailsTex(Object obj)
		{
			if (obj == null) {
				m_iDownloadCnt++;
				// Failures 1 through 5 each schedule a retry, so the sixth failure stops retrying.
				if (m_iDownloadCnt <= 5) {
					StartCoroutine(CoGetDetailsTexWait());
				}
				return;
			}

			// ユニットが変更されていた場合はロードしない
			if (m_sDetailsTexName != obj.name) {
				// A result for a unit that is no longer requested is still passed to CCraft, but
				// it is not displayed.
				CCraft.SetDetailTex(obj.name);
				return;
			}

			CCraft.SetDetailTex(obj.name);
			// データ取得
			m_texDetailsIllust.mainTexture = (Texture2D)obj;
		}
		IEnumerator CoGetDetailsTexWait()
		{
			yield return new WaitForSeconds(1.0f);
			// The retry uses the latest requested name, which may differ from the one that failed.
			StartCoroutine(CoGetDetailsTex(m_sDetailsTexName));
		}
	}//public class CCraftUnitStone : MonoBehaviour
}//namespace Ord.Client.Menu
