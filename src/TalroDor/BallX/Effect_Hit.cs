/*
 * Plays a one-shot hit effect: a ring and the current ball image, tinted with the shared ball
 * color, pop in. Physics then pushes the object sideways while it shrinks and its parts fade, and
 * afterwards it deactivates itself. ShowEffect reruns Init, rerolling size and timing and
 * resetting scales, so a deactivated object can be shown again.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;
using Tools;

namespace TalroDor.BallX
{
    public class Effect_Hit : MonoBehaviour
    {
        [SerializeField]
        private Transform _ring;
        [SerializeField]
        private Transform _itemContainer;
        [SerializeField]
        private Image[] _ballList;

        private Rigidbody2D _body;
        private float _randomScale;

        private float _scaleSize;

        void Start()
        {
            Init();
        }

        /// <summary>
        /// The body stays static until JellyEffect, so nothing moves during the pop-in. For
        /// example, a _scaleSize of 1.5 gives a 1.5× object whose fade lasts 6 seconds.
        /// </summary>
        private void Init()
        {
            if (_body == null)
            {
                _body = GetComponent<Rigidbody2D>();
            }
            _body.bodyType = RigidbodyType2D.Static;
            _ring.localScale = Vector3.zero;
            _itemContainer.localScale = Vector3.zero;
            _randomScale = Random.Range(0.2f, 0.5f);
            _scaleSize = Random.Range(0.5f, 2f);
            transform.localScale = new Vector3(_scaleSize, _scaleSize, 1);
            ChangeAlpha(1);
        }

        private void ChangeAlpha(float alpha)
        {
            // Ball types count from 1, so type 3 selects _ballList[2], and a try-on ID of 1 or
            // more takes precedence. If the index matches no entry, every ball image is hidden and
            // only the ring shows.
            var tempIndex = Utils.currentBallType - 1;
            if (Utils.tryClothID - 1 >= 0)
            {
                tempIndex = Utils.tryClothID - 1;
            }
            var tempColor = new Color(ColorManager.instance.ballColor.r, ColorManager.instance.ballColor.g, ColorManager.instance.ballColor.b, alpha);
            _ring.GetComponent<Image>().color = tempColor;
            for (int i = 0; i < _ballList.Length; i++)
            {
                if (tempIndex == i)
                {
                    _ballList[i].color = tempColor;
                    _ballList[i].gameObject.SetActive(true);
                }
                else
                {
                    _ballList[i].gameObject.SetActive(false);
                }

            }
        }

        public void ShowEffect()
        {
            Init();
            var tempTime = 0.2f * _randomScale;
            // SetUpdate(true) runs the 0.04 to 0.1 second pop-in on unscaled time, so
            // Time.timeScale does not change it.
            _itemContainer.DOScale(Vector3.one, tempTime).SetUpdate(true).OnComplete(() =>
            {
                StartCoroutine(JellyEffect());
            });
        }

        IEnumerator RotateRound()
        {
            var tempTime = 0.2f * _randomScale;
            _itemContainer.DORotate(new Vector3(0, 0, -30), tempTime).SetUpdate(true);
            yield return new WaitForSecondsRealtime(tempTime);
            _itemContainer.DORotate(Vector3.zero, tempTime).SetUpdate(true);
            yield return new WaitForSecondsRealtime(tempTime);
            _itemContainer.DORotate(new Vector3(0, 0, -30), tempTime).SetUpdate(true);
            yield return new WaitForSecondsRealtime(tempTime);
            _itemContainer.DORotate(Vector3.zero, tempTime).SetUpdate(true);
        }

        IEnumerator JellyEffect()
        {
            _body.bodyType = RigidbodyType2D.Dynamic;
            // The integer Random.Range excludes its upper bound, so it returns 0 or 1 and the push
            // goes right or left with equal odds.
            _body.AddForce(new Vector3(((Random.Range(0, 2) <= 0 ? 1 : -1) * 9e7f), 0, 0));

            var tempTime = _scaleSize * 4;
            transform.DOScale(0.5f, tempTime);
            _ring.GetComponent<Image>().DOFade(0, tempTime).SetEase(Ease.OutCubic).SetUpdate(true);
            for (int i = 0; i < _ballList.Length; i++)
            {
                _ballList[i].DOFade(0.3f, tempTime).SetEase(Ease.OutCubic).SetUpdate(true);
            }
            yield return new WaitForSecondsRealtime(tempTime);
            gameObject.SetActive(false);
        }

    }
}
