/*
 * Plays the UI animations for a throwing arm and a ring effect. ShootBall pops the held ball in,
 * then swings the arm and raises WaveArmEnded, while ShowRing grows, lifts and fades the ring and
 * then raises RingEnded. Every tween runs on unscaled time through SetUpdate(true), so it keeps
 * playing while Time.timeScale is zero. Init returns the arm, ball and ring to their starting pose
 * and clears the ready flag that ShowHandBall sets once its pop-in finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;

namespace TalroDor.BallX
{
    public class EM_PC_Effect
    {
        // ========= 事件
        public UnityAction WaveArmEnded;
        public UnityAction RingEnded;

        // ========= 数据
        private RectTransform _arm;
        private RectTransform _ball;
        private bool _isReady;
        /// <summary>
        /// The arm rests at 86 degrees on z and swings to 0; _actionTime is the base tween length
        /// in seconds.
        /// </summary>
        private Vector3 _startRotation = new Vector3(0, 0, 86);
        private Vector3 _endRotation = Vector3.zero;
        private float _actionTime = 0.2f;

        private Image _effectRing;
        private float _ringStartY;
        public EM_PC_Effect(RectTransform arm, RectTransform ball, Image effectRing)
        {
            _arm = arm;
            _ball = ball;
            _effectRing = effectRing;
            // The ring's starting height is captured here so that ResetRing can return the ring to
            // it after ShowRing moves it.
            _ringStartY = effectRing.rectTransform.anchoredPosition.y;
        }

        public void Init()
        {
            ResetRing();
            ResetArm();
            _isReady = false;
        }

        // 显示手中持有ball
        public void ShowHandBall()
        {
            _ball.gameObject.SetActive(true);
            // Takes 0.4 seconds, twice the base time.
            _ball.DOScale(Vector3.one, _actionTime * 2).SetEase(Ease.OutElastic).SetUpdate(true).OnComplete(() =>
            {
                _isReady = true;
            });

        }

        // 重置手
        private void ResetArm()
        {
            _ball.transform.localScale = Vector3.zero;
            _arm.rotation = Quaternion.Euler(_startRotation);
        }


        // 滑动手
        private void WaveHand()
        {
            // The swing lasts 0.1 seconds. When it ends, listeners are told first, then the ball
            // is hidden by scale and the arm is turned back to 86 degrees.
            _arm.DORotate(_endRotation, _actionTime * 0.5f).OnComplete(() =>
            {
                if (WaveArmEnded != null) WaveArmEnded();
                ResetArm();
            }).SetUpdate(true);
        }

        // 射出ball
        public float ShootBall()
        {
            _ball.transform.localScale = Vector3.zero;
            _ball.gameObject.SetActive(true);
            if (_isReady) _isReady = false;
            _ball.DOScale(Vector3.one, _actionTime).SetEase(Ease.OutElastic).SetUpdate(true).OnComplete(() =>
            {
                WaveHand();
            });

            // The return value is always 0.
            return 0f;
        }

        private void ResetRing()
        {
            Color color = UnityEngine.Color.white;
            color.a = 0;
            _effectRing.color =color;
            _effectRing.transform.localScale = Vector3.zero;
            _effectRing.rectTransform.anchoredPosition = new Vector2(_effectRing.rectTransform.anchoredPosition.x, _ringStartY);
        }



        // 显示ring
        public void ShowRing()
        {
            float time = 0.5f;
            Color color = UnityEngine.Color.white;
            _effectRing.color = color;
            _effectRing.transform.localScale = Vector3.zero;
            // Over 0.5 seconds the ring moves up to an anchored y of 40, grows to 2.5 times its
            // size and fades from opaque white to transparent.
            _effectRing.rectTransform.DOAnchorPosY(40, time).SetEase(Ease.OutCubic).SetUpdate(true);
            _effectRing.transform.DOScale(new Vector3(2.5f, 2.5f, 2.5f), time).SetEase(Ease.OutCubic).SetUpdate(true);
            _effectRing.DOFade(0, time).SetEase(Ease.OutCubic).SetUpdate(true).OnComplete(() =>
            {
                // RingEnded fires before ResetRing puts the alpha and scale back to zero and the ring
                // back to its starting height.
                if (RingEnded != null) RingEnded();
                ResetRing();
            });
        }
    }
}
