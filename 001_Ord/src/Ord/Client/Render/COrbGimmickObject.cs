/*
 * Orb-shaped supply object that shows its mesh child when the controller resupplies it and hides
 * it once occupation completes. The occupation flag is updated first by the base class.
 */
using UnityEngine;
using Ord.Common;

namespace Ord.Client.Render
{
	public class COrbGimmickObject : CSupplyGimmickObjectBase {

		[SerializeField]
		private GameObject m_MainObject; // メッシュ

		protected override void Awake() 
		{
			base.Awake ();
			// 未設定の場合、子オブジェクトから検索して取得
			m_MainObject = m_MainObject ?? transform.FindChild (gameObject.name).gameObject;
			ResetData();
		}

		public override void ResetData()
		{
			base.ResetData ();
		}
			
		public override void PlayRefleshAction(int gimmickNo)
		{
			base.PlayRefleshAction (gimmickNo);

			m_MainObject.SetActive (true);
		}

		public override void PlayCompleteOccupationAction()
		{
			base.PlayCompleteOccupationAction ();

			m_MainObject.SetActive (false);
		}
	}
}
