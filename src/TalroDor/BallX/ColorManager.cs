using UnityEngine;

namespace TalroDor.BallX
{
    /// <summary>
    /// Brick colours by life band and the ball colour, set in the scene.
    /// </summary>
    public class ColorManager : MonoBehaviour
    {
        public static ColorManager instance;
        public Color[] brickList;
        public Color ballColor = Color.white;

        void Awake()
        {
            instance = this;
        }
    }
}
