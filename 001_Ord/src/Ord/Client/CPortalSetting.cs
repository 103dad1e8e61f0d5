/*
 * Serialisable portal option holding only whether the portal is displayed, defaulting to true.
 */
using System;
using UnityEngine;
using Ord.Common;
using Ord.Client.Network;
using Ord.Client.Menu;
using Ord.Client.Render;
using Ord.Common.Enum;

namespace Ord.Client
{
	[Serializable]
	public class CPortalSetting {
		public Boolean m_bDisplay = true;

		public CPortalSetting() {
			m_bDisplay = true;
		}
	}
}
