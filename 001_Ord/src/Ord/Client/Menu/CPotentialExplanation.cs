using UnityEngine;
using Ord.Common;

namespace Ord.Client.Menu
{
	/// <summary>
	/// The explanation window of a unit's potentials: it is closed when the unit shown in the details changes.
	/// </summary>
	public class CPotentialExplanation : MonoBehaviour
	{
		public static CPotentialExplanation Instance { get; private set; }

		void Awake()
		{
			Instance = this;
		}

		void OnDestroy()
		{
			if (Instance == this) { Instance = null; }
		}

		/// <summary>
		/// A newly shown unit (its potentials in slot order): an explanation of the previous unit is closed.
		/// </summary>
		public static void SetUnitPotential(MPotentialMasterData[] acPotential)
		{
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
