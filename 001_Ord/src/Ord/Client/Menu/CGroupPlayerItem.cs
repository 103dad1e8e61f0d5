/*
 * Represents one member row in the waiting room. Awake finds the labels, face texture and rank
 * icon under fixed child paths and resets them, and SetPlayerData later fills them from a member's
 * level, icon ID and name. The face texture is reloaded only when the requested name differs from
 * the current one.
 */
using System;

using UnityEngine;
using Ord.Common;
using Ord.Common.Packet;


namespace Ord.Client.Menu
{
	public class CGroupPlayerItem : MonoBehaviour
	{
		public UILabel			lPlayerName;
		public UILabel			lGodLevel;
		public Ord.Client.Render.UI.CUIGodRankIcon m_cGodRankIcon;
		public UITexture		texIcon;

		/// <summary>
		/// The level value is passed to the rank icon.
		/// </summary>
		public int GodLevel { set { m_cGodRankIcon.SetGodRankIcon(value); } }
		public string PlayerName { set { lPlayerName.text = value; } }

		public string Icon
		{
			set
			{
				// Skips the reload when the current texture already has this name, so repeated
				// updates for the same member do not fetch it again. The returned texture is shown
				// at once, and GetABUnitIllust replaces it when the callback receives a non-null
				// object.
				if (texIcon.mainTexture == null || texIcon.mainTexture.name != value)
				{
					texIcon.mainTexture = (Texture)Ord.Client.Render.CRenderDef.GetABTexture(value, GetABUnitIllust);
				}
			}
		}

		private void GetABUnitIllust(UnityEngine.Object obj)
		{
			if (obj != null)
			{
				texIcon.mainTexture = (Texture2D)obj;
			}
		}

		void Awake()
		{
			lGodLevel = this.transform.FindChild("GodLv").GetComponent<UILabel>();
			lPlayerName = this.transform.FindChild("Name").GetComponent<UILabel>();
			texIcon = this.transform.FindChild("FaceIcon/Texture").GetComponent<UITexture>();
			m_cGodRankIcon = this.transform.FindChild("GodRankIcon").GetComponent<Ord.Client.Render.UI.CUIGodRankIcon>();

			GodLevel = 0;
			PlayerName = string.Empty;
			Icon = "crd_base";
		}
		public void ResetData()
		{
			GodLevel = 0;
			PlayerName = string.Empty;
			Icon = "crd_base";
		}
		public void SetPlayerData(int godLv, int iconId, string playerName)
		{
			GodLevel = godLv;
			PlayerName = playerName;
			// The numeric icon ID is converted to a card name before Icon compares it and loads
			// it.
			Icon = Ord.Client.Render.CRenderDef.GetCardNo2Name(iconId);
		}
	}
}
