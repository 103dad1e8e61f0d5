// Stand-in for Unity IAP (UnityEngine.Purchasing): the App Store extension.
using System;

namespace UnityEngine.Purchasing
{
	public interface IAppleExtensions
	{
		void RestoreTransactions(Action<bool> callback);
	}
}
