/*
 * Writes a value's ToString text to the in-game console through ConsoleInput.AddText and to
 * Unity's Debug.Log. The overloads prepend a bracketed tag and/or color name, so Log("hit", "AI")
 * logs "[AI]hit", and with a color it logs "[AI:<name>]hit".
 */
using UnityEngine;

/// <summary>
/// ログを出力するクラス(CDebugの下位互換なので、そのうちまとめる)
/// </summary>
public static class CLogMan
{
	#region メンバ変数

	public static bool OutLog = false;		/// ログ出力するかフラグ デフォルトfalse

	#endregion


	#region メソッド

	/// <summary>
	/// ステージエディタが主に使うログ
	/// </summary>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	/// <param name="log">Log.</param>
	public static void Log <T>(T log)
	{
		Ord.Client.ConsoleInput.AddText( log.ToString() );

		if (OutLog)
		{
			UnityEngine.Debug.Log(log.ToString());
		}
		else
		{
			Debug.Log(log.ToString());
		}
	}

    public static void Log <T>(T log, Ord.Client.eLOGCOLOR col, string tag)
    {
		Log(("[" + tag + ":" + col.ToString() + "]") + log.ToString());
    }

    public static void Log <T>(T log, Ord.Client.eLOGCOLOR col)
    {
		Log(("[Log:" + col.ToString() + "]") + log.ToString());
    }


    public static void Log <T>(T log, string tag)
    {
		Log(("[" + tag + "]") + log.ToString());
    }

	#endregion

}
