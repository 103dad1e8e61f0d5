/*
 * Forwards info, error and fatal messages to delegates the host program assigns. The forwarding
 * methods are internal to this assembly, and each does nothing while its delegate is unset, so
 * logging calls made before setup are simply dropped.
 */
using System;

namespace Ord.Common
{
    /// <summary>
    /// ログ出力用クラス。実際のログクラスと紐付けて使用して下さい。
    /// </summary>
    public static class Log
    {

        public static Action<object> InfoLogger   { private get; set; }
        public static Action<object> FatalLogger { private get; set; }
        public static Action<object> ErrorLogger  { private get; set; }

        internal static void Info(object message)
        {
            if (InfoLogger != null)
            {
                InfoLogger(message);
            }
        }
        
        internal static void Error(object message)
        {
            if (ErrorLogger != null)
            {
                ErrorLogger(message);
            }
        }
        
        internal static void Fatal(object message)
        {
            if (FatalLogger != null)
            {
                FatalLogger(message);
            }
        }
    }
}
