using UnityEngine;

namespace TalroDor.BallX
{
    public class SNKDebuger
    {
        public static bool EnableLog;

        public static void Log(object message)
        {
            if (EnableLog)
            {
                Debug.Log(message);
            }
        }

        public static void LogWarning(object message)
        {
            if (EnableLog)
            {
                Debug.LogWarning(message);
            }
        }
    }
}
