using System.Collections.Generic;
using UnityEngine;

namespace Ord.Client.Render.Effect
{
	/// <summary>
	/// Gives the skill effect sets (asset bundles named after the set, efc_set_*) by name, keeping
	/// each once it is loaded. Sits on RM_Effect.
	/// </summary>
	public class CSkillEffectManager : MonoBehaviour
	{
		private Dictionary<string, CSkillEffectSet> m_dicSkillEffectSet = new Dictionary<string, CSkillEffectSet>();

		/// <summary>
		/// The set named sName, or null while its bundle is not loaded yet.
		/// </summary>
		public CSkillEffectSet GetSkillEffectSet(string sName)
		{
			CSkillEffectSet cSet;
			if (m_dicSkillEffectSet.TryGetValue(sName, out cSet) && cSet != null)
			{
				return cSet;
			}
			Object oAsset = CAssetBundleManager.Instance.DownloadAndGetAsset(sName, sName, _asset => Keep(sName, _asset));
			return Keep(sName, oAsset);
		}

		private CSkillEffectSet Keep(string sName, Object oAsset)
		{
			GameObject oSet = oAsset as GameObject;
			if (oSet == null)
			{
				return null;
			}
			CSkillEffectSet cSet = oSet.GetComponent<CSkillEffectSet>();
			m_dicSkillEffectSet[sName] = cSet;
			return cSet;
		}
	}
}
