/*
 * Wraps Unity's Debug log and puts a bracketed tag before each message, as in [Default] hello. The
 * warning type goes to LogWarning and every other type to Log. The short overload uses the core
 * level, the log type and the Default tag.
 */
using UnityEngine;

namespace BeldeVia
{
    public class LogManager : Singleton<LogManager>
    {
        public enum ELogLevel
        {
            ELL_Core,
        }

        public enum ELogType
        {
            ELT_Log,
            ELT_Warning,
        }

        public void Log(string msg)
        {
            Log(msg, ELogLevel.ELL_Core, ELogType.ELT_Log, "Default");
        }

        public void Log(string msg, ELogLevel level, ELogType type, string tag)
        {
            if (type == ELogType.ELT_Warning)
            {
                Debug.LogWarning("[" + tag + "] " + msg);
            }
            else
            {
                Debug.Log("[" + tag + "] " + msg);
            }
        }
    }
}
