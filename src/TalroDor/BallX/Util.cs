using UnityEngine;
using UnityEngine.UI;

namespace TalroDor.BallX
{
    public class Util
    {
        private static Vector2 _screenSize;

        /// <summary>
        /// Canvas size in reference units, the width matched to the reference width.
        /// </summary>
        public static Vector2 GetScreenSize(CanvasScaler scaler)
        {
            float scale = Screen.width / scaler.referenceResolution.x;
            _screenSize = new Vector2(Screen.width / scale, Screen.height / scale);
            return _screenSize;
        }

        public static Vector2 GetScreenSize()
        {
            return _screenSize;
        }
    }
}
