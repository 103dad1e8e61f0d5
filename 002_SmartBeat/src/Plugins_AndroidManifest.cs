using UnityEngine;

public class PackageInfo{
	public string packageName;
	public string versionName;
	public int versionCode;
	
	/// <summary>
	/// Constructors are internal so only this assembly's bridge code builds these records.
	/// </summary>
	internal PackageInfo(){
	}
}

public class BatteryInfo{
	public enum BatteryState{
		/// <summary>
		/// Zero means no status has been reported, which is separate from a reported but unknown
		/// status.
		/// </summary>
		STATUS_NONE = 0,		// none
		STATUS_UNKNOWN,			// unknown
		STATUS_CHARGING,		// charging
		STATUS_DISCHARGING,		// discharging
		STATUS_NOT_CHARGING,	// not charging
		STATUS_FULL,			// full
	};
	public BatteryState state;
	public int level;
	
	internal BatteryInfo(){
	}
}

public class NetworkInfo{
	public enum NetworkType{
		// Network type
		  TYPE_MOBILE = 0		// mobile
		, TYPE_WIFI				// wifi
		, TYPE_NONE		= 15    // The lowest numerical value to be assigned from android.net.ConnectivityManager.
	};
	public NetworkType type;
	public int level;
	
	internal NetworkInfo(){
	}
}

public class DialogResult{
	public byte dialogID;
	public int selectedNum;
	public string selected;
	
	internal DialogResult(){}
}

public class AuthInfo{
	public enum AuthState{
		/// <summary>
		/// Negative, so it falls outside both the in-progress and the error ranges.
		/// </summary>
		STATE_JSON_ERROR = -1,				// JSON Parse Error

		STATE_NONE = 0,						// A not selected "fKey and authId".
		STATE_SELECTING_AUTHID,				// "fKey and authId" choose now.
		STATE_GETTING_AUTHTOKEN,			// in transmission of the authToken of the transmission.
		STATE_GETTING_ACSID,				// get the acsId.
		STATE_GETTING_GARNOREXTOKEN,			// in transmission of the garnorexToken.
		STATE_CHECKING_GARNOREXTOKEN,		// in transmission of the network correct.
		STATE_GETTING_GARNOREXID,			// getting the garnorexId

		/// <summary>
		/// Left at 10 so the in-progress steps from 1 to 6 can grow without reaching the completion
		/// value.
		/// </summary>
		STATE_COMPLETE = 10,				// Authentication was completed successfully.

		// Error code
		STATE_ERROR_MIN = 100,				// The minimum number of error.
		STATE_AUTHID_NOTFOUND = 110,		// "authId" not found.
		STATE_AUTHTOKEN_USER_DISALLOW = 120,	// User does not allow get the "authToken".
		STATE_AUTHTOKEN_ERROR = 129,		// "authToken" acquisition error general.
		STATE_ACSID_NETWORK_ERROR = 130,	// Network error.
		STATE_ACSID_HTTP_ERROR,				// HTTP protocol error.
		STATE_ACSID_COOKIE_ERROR,			// error for Cookie.
		STATE_ACSID_ERROR = 139,			// Error in acsid transmission.
		STATE_GARNOREXTOKEN_NETWORK_ERROR = 140,		// Network error.
		STATE_GARNOREXTOKEN_HTTP_ERROR,				// HTTP protocol error.
		STATE_GARNOREXTOKEN_NOTFOUND,				// garnorexToken not found
		STATE_GARNOREXTOKEN_ERROR = 149,		// Error in garnorexToken transmission
		STATE_CHECKTOKEN_NETWORK_ERROR = 150,	// Verification error of network correct.
		STATE_GARNOREXID_NETWORK_ERROR = 160,	// Network error.
		STATE_GARNOREXID_HTTP_ERROR,				// HTTP protocol error
		STATE_GARNOREXID_NOTFOUND,				// garnorexId not found
		STATE_GARNOREXID_ERROR = 169,			// Error in garnorexId transmission
	};
	#region fields_public
	/// <summary>
	/// Values from STATE_ERROR_MIN (100) up are failures; each sign-in step owns a band of ten, and
	/// a code ending in 9 is that step's general error, e.g. 139 for acsId.
	/// </summary>
	public AuthState state;				// Status of the authentication process state.
	public string authID;				// "authId" you are using.
	public string garnorexToken;			// garnorexToken
	public string garnorexID;			// garnorexId starting from garnorexToken
	#endregion
	/// <summary>
	/// Strings start empty rather than null so readers can use them before any sign-in step has
	/// filled them.
	/// </summary>
	internal AuthInfo(){
		state			= AuthState.STATE_NONE;
		authID			= string.Empty;
		garnorexToken	= string.Empty;
		garnorexID		= string.Empty;
	}
}
