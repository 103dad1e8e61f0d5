using System;
using System.Text;
using System.IO;

namespace Ord.Client.Network
{
/// <summary>
/// Static packet logger that echoes to the console when the debug flag is set and buffers text in
/// memory until Dump writes it out.
/// </summary>
public class PacketLog
{
    static StringBuilder	s_cLogWrite		= null;
    static StringBuilder	s_cLogError		= null;
    static StringBuilder s_cLogOne		= null;
    /// <summary>
    /// Clears and hands back the shared scratch builder, so anything built in it earlier is lost on
    /// the next access; it is null until Enable(true) has run.
    /// </summary>
    public static StringBuilder LogBuf{ get{ s_cLogOne.Length=0; return s_cLogOne; } }

    static string	s_Path			= null;

    private static bool		s_bOn			= false;


	public static void Write( object message )
	{
        if( CDebugParam.Instance != null && CDebugParam.Instance.ConsolePacketLog ) {
            UnityEngine.Debug.Log("[packet:o]" + message);
            ConsoleInput.AddText(message as string);
        }
		// The console echo above happens whether or not buffering is on; only the file buffer
		// depends on s_bOn.
		if( !s_bOn )	return;
		s_cLogWrite.Append("\n" + message );
	}
	
	public static void Error( object message )
	{
        if (CDebugParam.Instance != null && CDebugParam.Instance.ConsolePacketLog) {
            UnityEngine.Debug.LogError("[packet:o]" + message);
            ConsoleInput.AddText(message as string);
        }
		if( !s_bOn )	return;
		s_cLogError.Append("\n" + message );
	}

    public static string DateTimeNow()
    {
        if(CDebugParam.Instance != null && CDebugParam.Instance.PacketLogNoTime) {
            return " ";
        }
        return DateTime.Now.ToString( "yyyyMMdd_HHmmss_fff" );
    }

    /// <summary>
    /// Writes each non-empty buffer to its own file, replacing any existing file, then empties that
    /// buffer so a later Dump holds only newer entries.
    /// </summary>
    public static void Dump( string log_filename, string errlog_filename )
    {
		if( !s_bOn )	return;

		System.IO.StreamWriter	sw;

		if( s_cLogWrite.Length > 0 ) {
			string path = log_filename;
            using (sw = new System.IO.StreamWriter(path)) {
				sw.WriteLine( s_cLogWrite.ToString() );
			}
			s_cLogWrite.Length = 0;
		}
		if( s_cLogError.Length > 0 ) {
			string path = errlog_filename;
            using (sw = new System.IO.StreamWriter(path)) {
				sw.WriteLine( s_cLogError.ToString() );
			}
			s_cLogError.Length = 0;
		}
	}
 
    /// <summary>
    /// The buffers are allocated whenever logging is turned on, whether or not bUseConsole is set.
    /// </summary>
    public static void Enable(bool bEnable, bool bUseConsole = false) {
 		s_bOn = bEnable;
        if (s_bOn) {
            s_cLogWrite = new System.Text.StringBuilder(1000000);
            s_cLogError = new System.Text.StringBuilder(100000);
            s_cLogOne = new System.Text.StringBuilder(1024);
        }
    }

}

}
