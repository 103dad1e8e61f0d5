/*
 * Holds snapshots of every party's state and builds Photon operation responses from codes,
 * dictionaries or packet objects. COneFC and COneAT each map a party ID string to its COneNotify,
 * the first tagged with m_iFieldCount and the second with m_iAbsTime, each with a weapon array.
 * Either one can be pre-filled with 30 blank slots, copied from another snapshot, or built from an
 * existing dictionary. COperationResponseFactory is a set of static helpers that wrap results into
 * OperationResponse objects, putting a non-zero packet result into the return code instead of the
 * parameters.
 */
using System;
using System.Collections.Generic;
using Ord.Common;
using Ord.Common.Packet;
using ExitGames.Client.Photon;
using UnityEngine;

namespace Ord.Client.Network
{
	/// <summary>
	/// A snapshot holding each party's COneNotify under its party ID string, tagged with
	/// m_iFieldCount and carrying the m_weapon array.
	/// </summary>
	[Serializable]
	public class COneFC 
	{									// 1 フレーム分
	public	int				m_iFieldCount;
	public	Dictionary< string,COneNotify >	m_dtParties;
	public ReqWeapon[] m_weapon;
   /// <summary>
   /// Fills indices 0 to 29, each keyed by the string CDef.PartyID_ItoS gives for that index, with
   /// a COneNotify built from that ID, an empty string and zeros. Any of those 30 IDs therefore
   /// finds an entry. m_weapon stays null.
   /// </summary>
   public COneFC( int iFieldCount )
		{
			m_iFieldCount = iFieldCount;
			m_dtParties = new Dictionary<string,COneNotify>( );
			for ( int i = 0; i < 30; i++ )
			{
				string sPartyID			= CDef.PartyID_ItoS( i );
				m_dtParties[ sPartyID ] = new COneNotify(sPartyID,string.Empty,0,0,0,0,0 );
			}
		}
		/// <summary>
		/// Builds a new dictionary with the same entries, so SetNotify on the copy leaves the
		/// source's dictionary unchanged. The m_weapon array reference is shared with the source,
		/// not duplicated.
		/// </summary>
		public	COneFC( COneFC pFC )
		{
			m_iFieldCount		= pFC.m_iFieldCount;
			m_dtParties			= new Dictionary<string,COneNotify>( );
			m_weapon			= pFC.m_weapon;
			foreach ( KeyValuePair< string,COneNotify > pair in pFC.m_dtParties )
			{
				m_dtParties[ pair.Key ] = pair.Value;
			}
		}
		/// <summary>
		/// Copies only the given entries, without the 30 default slots, so only IDs present in
		/// dtParties exist. m_weapon is left null.
		/// </summary>
		public	COneFC( int iFieldCount, Dictionary< string, COneNotify > dtParties )
		{
			m_iFieldCount		= iFieldCount;
			m_dtParties			= new Dictionary<string,COneNotify>( );
			foreach ( KeyValuePair< string,COneNotify > pair in dtParties )
			{
				m_dtParties[ pair.Key ] = pair.Value;
			}
		}
		public	void	SetNotify( COneNotify pNotify )
		{
			// Adds or replaces the entry under the notify's own party ID, so a second notify for
			// the same party overwrites the first.
			m_dtParties[ pNotify.m_sPartyID ] = pNotify;
		}
		public	void	Log( )
		{
			foreach ( KeyValuePair< string, COneNotify > pair in m_dtParties )
			{																						
				// Writes one line per party: the current time, the party ID, the owner ID, and
				// position and angle to two decimals, with the Y column filled from m_fAbsZ.
				// m_iTapStateRecv is printed as eight hex digits, so 255 shows as 000000FF.
				Debug.Log( string.Format( "{0} PID:{1} UID:{2} X:{3:0.00} Y:{4:0.00} R:{5:0.00} T:{6:X8}", 
						DateTime.Now, 
						m_dtParties[ pair.Key ].m_sPartyID,
						m_dtParties[ pair.Key ].m_sOwnerUserID,
						m_dtParties[ pair.Key ].m_fAbsX,
						m_dtParties[ pair.Key ].m_fAbsZ,
						m_dtParties[ pair.Key ].m_fAbsAngle,
						m_dtParties[ pair.Key ].m_iTapStateRecv ) );
			}
		}
		public override string ToString()
		{
			string tmp = string.Empty;
			foreach ( KeyValuePair< string, COneNotify > pair in m_dtParties )
			{																						
				// Uses the same format as Log, with each line ending in a newline. The result is
				// empty when the dictionary has no entries.
				tmp += string.Format( "{0} PID:{1} UID:{2} X:{3:0.00} Y:{4:0.00} R:{5:0.00} T:{6:X8}\n", 
						DateTime.Now, 
						m_dtParties[ pair.Key ].m_sPartyID,
						m_dtParties[ pair.Key ].m_sOwnerUserID,
						m_dtParties[ pair.Key ].m_fAbsX,
						m_dtParties[ pair.Key ].m_fAbsZ,
						m_dtParties[ pair.Key ].m_fAbsAngle,
						m_dtParties[ pair.Key ].m_iTapStateRecv );
			}
			return tmp;
		}
	}


	/// <summary>
	/// Same layout as COneFC, but tagged with m_iAbsTime and carrying m_pWeaponChange.
	/// </summary>
	public class COneAT 
	{									// 絶対時刻での情報
		public	int				m_iAbsTime;
		public	Dictionary< string,COneNotify >	m_dtParties;
		public ReqWeapon[] m_pWeaponChange;

		public	COneAT( int iAbsTime )
		{
			m_iAbsTime			= iAbsTime;
			m_dtParties			= new Dictionary<string,COneNotify>( );
			for ( int i = 0; i < 30; i++ )
			{
				string sPartyID			= CDef.PartyID_ItoS( i );
				m_dtParties[ sPartyID ] = new COneNotify(sPartyID,string.Empty,0,0,0,0,0 );
			}
			m_pWeaponChange		= null;
		}
		/// <summary>
		/// Copies the entries into a new dictionary and shares the m_pWeaponChange array reference
		/// with the source.
		/// </summary>
		public	COneAT( COneAT pAT )
		{
			m_iAbsTime			= pAT.m_iAbsTime;
			m_dtParties			= new Dictionary<string,COneNotify>( );
			foreach ( KeyValuePair< string,COneNotify > pair in pAT.m_dtParties )
			{
				m_dtParties[ pair.Key ] = pair.Value;
			}
			m_pWeaponChange		= pAT.m_pWeaponChange;
		}

		/// <summary>
		/// Only the given entries are present, and m_pWeaponChange stays at its default of null.
		/// </summary>
		public	COneAT( int iAbsTime, Dictionary< string, COneNotify > dtParties )
		{
			m_iAbsTime			= iAbsTime;
			m_dtParties			= new Dictionary<string,COneNotify>( );
			foreach ( KeyValuePair< string,COneNotify > pair in dtParties )
			{
				m_dtParties[ pair.Key ] = pair.Value;
			}
		}
		public	void	Log( )
		{
			foreach ( KeyValuePair< string, COneNotify > pair in m_dtParties )
			{																						
				// Like COneFC.Log, but the line carries no timestamp.
				Debug.Log( string.Format( "1128g  PID:{0} UID:{1} X:{2:0.00} Y:{3:0.00} R:{4:0.00} T:{5:X8}", 
						m_dtParties[ pair.Key ].m_sPartyID,
						m_dtParties[ pair.Key ].m_sOwnerUserID,
						m_dtParties[ pair.Key ].m_fAbsX,
						m_dtParties[ pair.Key ].m_fAbsZ,
						m_dtParties[ pair.Key ].m_fAbsAngle,
						m_dtParties[ pair.Key ].m_iTapStateRecv ) );
			}
		}
	}
}

namespace Ord.Client.Network
{
	/// <summary>
	/// Every helper is static, and the constructor does nothing.
	/// </summary>
	public class COperationResponseFactory
	{
		public COperationResponseFactory()
		{
		}

		public static OperationResponse CreateOperationResponse( byte operationCode, Dictionary<byte,object> responseData )
		{
			return new OperationResponse(){ OperationCode = operationCode, Parameters = responseData };
		}

		public static OperationResponse CreateOperationResponse( Garnorex.Photon.Packet.PacketBase responsePacket )
		{
			return new OperationResponse(){ OperationCode = responsePacket.Code, Parameters = (Dictionary<byte,object>)responsePacket.GetPacket() };
		}

		/// <summary>
		/// The error helpers set ReturnCode and DebugMessage. The three-argument form leaves
		/// Parameters unset.
		/// </summary>
		public static OperationResponse CreateOperationErrorResponse( byte operationCode, Dictionary<byte,object> responseData, short errorCode, string debugMessage )
		{
			return new OperationResponse(){ OperationCode = operationCode, Parameters = responseData, ReturnCode = errorCode, DebugMessage = debugMessage };
		}

		public static OperationResponse CreateOperationErrorResponse( byte operationCode, short errorCode, string debugMessage )
		{
			return new OperationResponse(){ OperationCode = operationCode, ReturnCode = errorCode, DebugMessage = debugMessage };
		}

		public static OperationResponse CreateOperationResponse( ResPacketBase responsePacket )
		{
			// A result of 0 sends the packet's parameters with the default return code. Any other
			// result, for example 5, becomes ReturnCode 5 with no parameters.
			if( responsePacket.Result == 0 )
			{
				return new OperationResponse(){ OperationCode = responsePacket.Code, Parameters = (Dictionary<byte,object>)responsePacket.GetPacket() };
			}
			else
			{
				return new OperationResponse(){ OperationCode = responsePacket.Code, ReturnCode = (short)responsePacket.Result };
			}
		}
	}
}
