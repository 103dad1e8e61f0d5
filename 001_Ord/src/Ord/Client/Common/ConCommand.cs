/*
 * Registers typed console variables (bool, int or float), each tied to a public field of a
 * MonoBehaviour and an optional callback method named by string, in one static dictionary keyed by
 * value name. Console input goes through OnConsoleCommand, which finds the command by value name
 * or short name. OnConsoleExec then parses the parameter, writes the field by reflection and calls
 * OnChangedValue with the force flag set. OnChanged polls a type's fields against the cached
 * values to catch edits made elsewhere. Each constructor registers itself at once through Add.
 */
using UnityEngine;
using System.Reflection;
using System.Collections.Generic;
using Ord.Client.Menu;

namespace Ord.Client.Common
{
	/// <summary>
	/// コンソールコマンド
	/// </summary>
	public class ConCommand
	{
		// インスタンス
		private MonoBehaviour	m_cParent;
		// 呼び出し名
		private string	m_sValueName;
		// ショートカット名
		private string	m_sShortName;
		// コールバック名
		private string	m_sCallback;

		// 数値の型
		private System.Type	m_ValueType;
		/// <summary>
		/// Cached last-seen values; only the one matching m_ValueType is read or updated by the
		/// console path.
		/// </summary>
		private bool		m_bNowValue;
		private int			m_iNowValue;
		private float		m_fNowValue;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public ConCommand(MonoBehaviour cParent, string sValueName, string sShortName, string sCallback, bool		bDefault)
		{
			m_cParent		= cParent;
			m_sValueName	= sValueName;
			m_sShortName	= sShortName;
			m_sCallback		= sCallback;
			m_ValueType		= typeof(bool);
			m_bNowValue		= bDefault;
			// If the value name or short name is already taken, Add logs a message and this
			// instance stays unregistered.
			Add();
		}
		public ConCommand(MonoBehaviour cParent, string sValueName, string sShortName, string sCallback, int		iDefault)
		{
			m_cParent		= cParent;
			m_sValueName	= sValueName;
			m_sShortName	= sShortName;
			m_sCallback		= sCallback;
			m_ValueType		= typeof(int);
			m_iNowValue		= iDefault;
			Add();
		}
		public ConCommand(MonoBehaviour cParent, string sValueName, string sShortName, string sCallback, float	fDefault)
		{
			m_cParent		= cParent;
			m_sValueName	= sValueName;
			m_sShortName	= sShortName;
			m_sCallback		= sCallback;
			m_ValueType		= typeof(float);
			m_fNowValue		= fDefault;
			Add();
		}

		// コマンドリスト
		private static Dictionary<string, ConCommand> s_dtCommand = new Dictionary<string, ConCommand>();
		/// <summary>
		/// 数値の変化を確認する
		/// </summary>
		public static void OnChanged(MonoBehaviour cParent, System.Type sParentType)
		{
			// Polling does nothing unless CMenuMan.BootSection() returns true.
			if( !CMenuMan.BootSection() )
			{
				return;
			}
			// GetFields returns only public fields, and only those whose names match a registered
			// value name are compared.
			FieldInfo[] cInfoList = sParentType.GetFields();
			for( int ii = 0 ; ii < cInfoList.Length ; ii ++ )
			{
				if (s_dtCommand.ContainsKey(cInfoList[ii].Name)
					&& s_dtCommand[cInfoList[ii].Name].OnChangedValue(
					cParent, cInfoList[ii].GetValue(cParent), sParentType.GetMethod(s_dtCommand[cInfoList[ii].Name].m_sCallback), false)) {
					// Stops at the first field whose value changed, so if two fields changed, the
					// second is reported on a later call.
					break;
				}
			}
		}

		/// <summary>
		/// ConsoleInputからのコマンド取得
		/// </summary>
		public static void OnConsoleCommand(string sCommandLine)
		{
			// "speed 2.5" splits into ["speed","2.5"]; tokens after the second are ignored.
			string[] ary = sCommandLine.Split(' ');
			if( ary == null || ary.Length < 1 )
			{
				ConsoleInput.AddText( string.Format("cmd [{0}] is not available.",sCommandLine ));
				return;
			}

			ConCommand	cmd = null;

			// An exact value-name match wins; otherwise the short names are scanned in dictionary
			// order.
			if (s_dtCommand.ContainsKey(ary[0]))
			{
				cmd = s_dtCommand[ary[0]];
			}
			else
			{
				foreach( ConCommand ccmd in s_dtCommand.Values)
				{
					if( ccmd.m_sShortName == ary[0] )
					{
						cmd = ccmd;
						break;
					}
				}
			}
			if( cmd == null )
			{
				ConsoleInput.AddText( string.Format("cmd [{0}] is not found.",sCommandLine ));
				return;
			}
			// With no second token an empty parameter is passed, which only bool commands accept,
			// as a toggle.
			if( ary.Length > 1 )
			{
				cmd.OnConsoleExec(ary[0],ary[1]);
			}
			else
			{
				cmd.OnConsoleExec(ary[0],string.Empty);
			}
		}
		/// <summary>
		/// 登録
		/// </summary>
		public void Add()
		{
			// Both names are checked against every registered command, and the first clash ends
			// registration.
			foreach( ConCommand tmp in s_dtCommand.Values )
			{
				if( m_sValueName == tmp.m_sValueName )
				{
					ConsoleInput.AddText( string.Format( "ConCommand valuename {0} is multiple defined!", m_sValueName ));
					return;
				}
				else if( m_sShortName == tmp.m_sShortName )
				{
					ConsoleInput.AddText( string.Format( "ConCommand shortname {0} is multiple defined!", m_sShortName ));
					return;
				}
			}
			s_dtCommand.Add( m_sValueName, this );
		}
		/// <summary>
		/// 値を操作する（すでに値が変わっているので確認のみ）
		/// </summary>
		public bool OnChangedValue(MonoBehaviour cParent, object oValue, MethodInfo method, bool bChanged )
		{
			// Dispatch uses the runtime type of the field value, not m_ValueType.
			if( oValue.GetType() == typeof(bool ))
			{
				bool bValue = (bool)oValue;
				// bChanged forces the echo and callback even when the value equals the cache; the
				// console path relies on this.
				if( bChanged || m_bNowValue != bValue )
				{
					m_bNowValue = bValue;
					if( method != null )
					{
						ConsoleInput.AddText( string.Format("{0} = {1}",method.Name,bValue ));
						// The callback gets the new value as its single argument, so it must take
						// one parameter of the matching type.
						method.Invoke(cParent,new object[]{ m_bNowValue });
					}
					return true;
				}
			}
			else if( oValue.GetType() == typeof(int ))
			{
				int iValue = (int)oValue;
				if( bChanged || m_iNowValue != iValue )
				{
					m_iNowValue = iValue;
					if( method != null )
					{
						ConsoleInput.AddText( string.Format("{0} = {1}",method.Name,iValue ));
						method.Invoke(cParent,new object[]{ m_iNowValue });
					}
					return true;
				}
			}
			else if( oValue.GetType() == typeof(float ))
			{
				float fValue = (float)oValue;
				if( bChanged || m_fNowValue != fValue )
				{
					m_fNowValue = fValue;
					if( method != null )
					{
						ConsoleInput.AddText( string.Format("{0} = {1}",method.Name,fValue ));
						method.Invoke(cParent,new object[]{ m_fNowValue });
					}
					return true;
				}
			}
			else if( oValue.GetType() == typeof(string ))
			{
			}
			// False means the value was unchanged or its type is not handled, including string.
			return false;
		}
		/// <summary>
		/// コンソールから値を操作する
		/// </summary>
		public void OnConsoleExec( string sCom, string sParam="" )
		{
			// Commands other than bool need a parameter.
			if( sParam.Length == 0 && m_ValueType != typeof(bool ) )
			{
				ConsoleInput.AddText( "no param.");
				return;
			}
			if( m_ValueType == typeof(bool ))
			{
				bool bValue;
				if( sParam.Length == 0 )
				{
					// The toggle starts from the cached value, not from a fresh read of the field.
					bValue = m_bNowValue ? false :true ;
					ConsoleInput.AddText( string.Format( "flip {0} = {1}", sCom, bValue ) );
				}
				else
				{
					// Only "1" gives true; "0" or "2" give false, and non-numeric text makes
					// int.Parse throw.
					bValue = int.Parse(sParam) == 1 ? true : false;
					ConsoleInput.AddText( string.Format( "change {0} = {1}", sCom, bValue ) );
				}
				System.Type cType = m_cParent.GetType();
				// The field is looked up by value name on the parent's runtime type; if it is
				// missing, only the echo line is printed.
				FieldInfo	cField = cType.GetField( m_sValueName );
				if( cField != null )
				{
					cField.SetValue(m_cParent,bValue);
					if( cType == typeof(CDebugParam )) //DEBUG_CAS このクラスは、CDebugParamで使用します
					{
						// When the parent is a CDebugParam, the same field is also written on
						// CDebugParam.Instance.
						cField.SetValue(CDebugParam.Instance,bValue);
					}

					// Passing true makes the cache update and the callback run even if the value
					// did not change.
					OnChangedValue(m_cParent,cField.GetValue(m_cParent),cType.GetMethod(m_sCallback),true );
				}
			}
			else if( m_ValueType == typeof(int ))
			{
				int iValue = int.Parse(sParam);
				ConsoleInput.AddText( string.Format( "change {0} = {1}", sCom, iValue ) );
				System.Type cType = m_cParent.GetType();
				FieldInfo	cField = cType.GetField( m_sValueName );
				if( cField != null )
				{
					cField.SetValue(m_cParent,iValue);
					if( cType == typeof(CDebugParam ))  //DEBUG_CAS このクラスは、CDebugParamで使用します
					{
						cField.SetValue(CDebugParam.Instance,iValue);
					}
					OnChangedValue(m_cParent,cField.GetValue(m_cParent),cType.GetMethod(m_sCallback),true );
				}
			}
			else if( m_ValueType == typeof(float ))
			{
				// float.Parse uses the current culture, so "2.5" and "2,5" may be read
				// differently.
				float fValue = float.Parse(sParam);
				ConsoleInput.AddText( string.Format( "change {0} = {1}", sCom, fValue ) );
				System.Type cType = m_cParent.GetType();
				FieldInfo	cField = cType.GetField( m_sValueName );
				if( cField != null )
				{
					cField.SetValue(m_cParent,fValue);
					if( cType == typeof(CDebugParam ))  //DEBUG_CAS このクラスは、CDebugParamで使用します
					{
						cField.SetValue(CDebugParam.Instance,fValue);
					}
					OnChangedValue(m_cParent,cField.GetValue(m_cParent),cType.GetMethod(m_sCallback),true );
				}
			}
			else if( m_ValueType == typeof(string ))
			{
			}
		}
	}
}
