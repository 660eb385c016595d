using UnityEngine;
using DG.Tweening;

namespace TalroDor.BallX
{
    /// <summary>
    /// The new-game tip: pops in, then shrinks away after a few seconds.
    /// </summary>
    public class Model_TipGameOVer : MonoBehaviour
    {
        public static Model_TipGameOVer instance;

        void Awake()
        {
            instance = this;
            gameObject.SetActive(false);
        }

        public void Show()
        {
            gameObject.SetActive(true);
            transform.localScale = Vector3.zero;
            transform.DOScale(1, 0.5f).SetEase(Ease.OutBack).SetUpdate(true).OnComplete(() =>
            {
                transform.DOScale(0, 0.3f).SetDelay(3f).SetUpdate(true).OnComplete(() =>
                {
                    gameObject.SetActive(false);
                });
            });
        }
    }
}
