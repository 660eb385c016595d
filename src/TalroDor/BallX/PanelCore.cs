using SpriteParticleEmitter;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace TalroDor.BallX
{
    /// <summary>
    /// Base of the pop-up panels: opens over the dimming background, can pause the game while
    /// open, and closes from its close button.
    /// </summary>
    public class PanelCore : MonoBehaviour
    {
        [SerializeField]
        private Image _closeButtonImg;

        public SimpleEvent StartClose;

        private bool _paused;
        private float _keptTimeScale = 1f;

        public Transform trans
        {
            get { return transform; }
        }

        public RectTransform rectTrans
        {
            get { return transform as RectTransform; }
        }

        void Awake()
        {
            OnAwake();
        }

        protected virtual void OnAwake()
        {
        }

        public virtual void InitData()
        {
            if (_closeButtonImg != null)
            {
                ActiveButton(_closeButtonImg).click = (btn) => ClosePanel();
            }
        }

        protected virtual void PrepareOpen()
        {
        }

        protected virtual void OnOpen()
        {
        }

        public void Open(bool showBackground, bool pauseGame)
        {
            PrepareOpen();
            if (showBackground)
            {
                Panel_BG.Show();
            }
            trans.SetAsLastSibling();
            if (pauseGame && !_paused)
            {
                _paused = true;
                _keptTimeScale = Time.timeScale;
                Time.timeScale = 0;
            }
            trans.localScale = Vector3.zero;
            trans.DOScale(1, 0.3f).SetEase(Ease.OutBack).SetUpdate(true).OnComplete(OnOpen);
        }

        public void ClosePanel()
        {
            Panel_BG.Hide();
            if (StartClose != null)
            {
                StartClose();
            }
            if (_paused)
            {
                _paused = false;
                if (Time.timeScale == 0)
                {
                    Time.timeScale = _keptTimeScale;
                }
            }
            trans.DOScale(0, 0.2f).SetEase(Ease.InBack).SetUpdate(true).OnComplete(() =>
            {
                gameObject.SetActive(false);
            });
        }

        protected MyButton ActiveButton(Image image)
        {
            MyButton btn = image.GetComponent<MyButton>();
            if (btn == null)
            {
                btn = image.gameObject.AddComponent<MyButton>();
            }
            return btn;
        }
    }
}
