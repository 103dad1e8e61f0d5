using UnityEngine;
using Ord.Common;

namespace Ord.Client.Menu
{
	/// <summary>
	/// The explanation window of a unit's potentials: it keeps the potentials of the unit shown in the details and is closed when that view changes.
	/// </summary>
	public class CPotentialExplanation : MonoBehaviour
	{
		public static CPotentialExplanation Instance { get; private set; }

		/// <summary>
		/// The shown unit's potentials in slot order, three base then the extra ones; null for an empty slot.
		/// </summary>
		private static MPotentialMasterData[] s_acPotential = new MPotentialMasterData[0];

		void Awake()
		{
			Instance = this;
		}

		void OnDestroy()
		{
			if (Instance == this) { Instance = null; }
		}

		/// <summary>
		/// Takes the potentials of a newly shown unit; an explanation of the previous unit is closed.
		/// </summary>
		public static void SetUnitPotential(MPotentialMasterData[] acPotential)
		{
			s_acPotential = acPotential;
			CloseExplanation();
		}

		/// <summary>
		/// Hides the explanation window if one is open.
		/// </summary>
		public static void CloseExplanation()
		{
			if (Instance != null) {
				Instance.gameObject.SetActive(false);
			}
		}
	}
}
