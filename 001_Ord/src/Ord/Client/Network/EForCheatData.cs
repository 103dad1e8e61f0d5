using UnityEngine;
using Ord.Common;

namespace Ord.Client.Network
{
	/// <summary>
	/// Values the offline server (CHandlerManager) gives the session it makes for the player in place of the login server's.
	/// </summary>
	public static class EForCheatData
	{
		/// <summary>
		/// The ePLATFORM number of the device the app runs on; UNKNOWN off Android and iOS.
		/// </summary>
		public static int PlatformId
		{
			get
			{
				switch (Application.platform) {
				case RuntimePlatform.Android:
					return (int)ePLATFORM.ANDROID;
				case RuntimePlatform.IPhonePlayer:
					return (int)ePLATFORM.IOS;
				default:
					return (int)ePLATFORM.UNKNOWN;
				}
			}
		}
	}
}
