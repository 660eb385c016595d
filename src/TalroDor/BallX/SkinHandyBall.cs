/*
 * Tints the ball image with ColorManager's ballColor on each UpdateColor call, and uses white when
 * no ColorManager instance exists. Awake publishes this object through the static instance field.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.UI;

namespace TalroDor.BallX
{
    public class SkinHandyBall : MonoBehaviour
    {
        public static SkinHandyBall instance;
        [SerializeField]
        private Image _ball;

        private void Awake()
        {
            instance = this;
        }

        public void UpdateColor()
        {
            if (ColorManager.instance == null)
            {
                _ball.color = Color.white;
            }
            else
            {
                _ball.color = ColorManager.instance.ballColor;
            }
        }
    }
}
