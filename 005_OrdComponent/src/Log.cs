/*
 * Static logging hub. The host assigns Info, Error and Fatal delegates, and because their getters
 * are private, only this class can call them. Each internal helper passes the message to the
 * matching delegate and silently drops it when none is set.
 */
using System;


namespace Ord.Component
{
    public static class Log
    {
        public static Action<object> InfoLogger { private get; set; }
        public static Action<object> FatalLogger { private get; set; }
        public static Action<object> ErrorLogger { private get; set; }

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
