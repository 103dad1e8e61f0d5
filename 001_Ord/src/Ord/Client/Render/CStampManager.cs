using UnityEngine;
using Ord.Common.Enum;

namespace Ord.Client.Render
{
	/// <summary>
	/// Stamps in battle: the stamp selector of the battle UI and the stamps placed on the field and
	/// the minimap. Sits on RenderManager.
	/// </summary>
	public class CStampManager : MonoBehaviour
	{
		/// <summary>
		/// Sets the stamps the selector offers.
		/// </summary>
		public void SetNGUIStampIcon(eSTAMP_NAME[] peStamp)
		{
			CRenderManager.UIBattlePanelManager.StampSelect.SetStampIcon(peStamp);
		}

		/// <summary>
		/// Opens the selector at a screen position.
		/// </summary>
		public void OnRenderStampSelect(Vector2 vPos)
		{
			CRenderManager.UIBattlePanelManager.StampSelect.OnRenderStampSelect(vPos);
		}

		/// <summary>
		/// Closes the selector; returns the stamp chosen (1 = first), 0 or less for none.
		/// </summary>
		public int OffRenderStampSelect()
		{
			if (CRenderManager.UIBattlePanelManager == null)
			{
				return 0;
			}
			return CRenderManager.UIBattlePanelManager.StampSelect.OffRenderStampSelect();
		}

		/// <summary>
		/// Places a stamp on the field at vPos and shows it on the minimap.
		/// </summary>
		public void CreateStampObject(eSTAMP_NAME eStamp, Vector3 vPos)
		{
			CRenderManager.FieldObject.CreateStampObject(eStamp, vPos);
			CRenderManager.MinimapStampInform(vPos, eStamp);
		}
	}
}
