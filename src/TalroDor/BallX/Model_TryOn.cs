/*
 * Runs a timed offer to try on one outfit. Show resets the state, places the panel at the shop
 * button position, scales it in and raises it. RunOutCount then enables the animator, opens the
 * click window and starts a five-second real-time countdown. A click inside that window sets
 * hasTryOn and calls ItemManager.instance.UpdateEquipItemTryOn. Either the click or the end of the
 * countdown calls Hide, which lowers, shrinks and deactivates the panel.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TalroDor.BallX
{
    /// <summary>
    /// 试穿
    /// </summary>
    public class Model_TryOn : MonoBehaviour
    {
        public static Model_TryOn instance;
        [SerializeField]
        private GameObject[] cellList;
        [SerializeField]
        private Text countText;
        [SerializeField]
        private Animator animator;
        [SerializeField]
        private Image btn;

        public ObscuredBool hasTryOn = false;
        private ObscuredInt countDown;
        private bool hide;
        //是否点击
        public bool click;
        /// <summary>
        /// This is the resting y recorded in Show, and Hide returns the panel to it. The rise is
        /// 250 * Screen.width / 720 in integer math: 375 on a 1080-wide screen, and 347 (truncated)
        /// on a 1000-wide one.
        /// </summary>
        private float corePositionY;

        private void Awake()
        {
            instance = this;
            for (int i = 0; i < cellList.Length; i++)
            {
                cellList[i].SetActive(false);
            }
            hasTryOn = false;
            animator.enabled = false;            
            gameObject.SetActive(false);
        }

        public void Show()
        {
            Umeng.Analytics.Event("try_open");
            hasTryOn = false;
            animator.enabled = false;
            hide = false;
            click = false;
            // The countdown shows 5, 4, 3, 2, 1, one real second each, and hides after the fifth
            // second.
            countDown = 5;
            transform.position = Model_Background.instance.shopBtnPosition;
            corePositionY = transform.position.y;
            transform.localScale = Vector3.zero;
            countText.text = "TRY ON";
            transform.DOScale(1, 0.5f).SetEase(Ease.OutBack).SetUpdate(true).OnComplete(() =>
              {
                  transform.DOMoveY(corePositionY + 250 * Screen.width / 720, 0.5f).SetUpdate(true).OnComplete(() =>
                    {
                        RunOutCount();
                    });
              });
            CheckShowCell();
            gameObject.SetActive(true);
        }

        void CheckShowCell()
        {
            for (int i = 0; i < cellList.Length; i++)
            {
                // Only index tryClothID - 1 stays active, so a tryClothID of 0 or above the array
                // length shows no cell.
                cellList[i].SetActive(i==(Utils.tryClothID - 1));
            }
        }

        void RunOutCount()
        {
            animator.enabled = true;
            click = true;
            // The coroutine is started by name so that Hide can stop it with
            // StopCoroutine("CountDown").
            StartCoroutine("CountDown");
        }

        IEnumerator CountDown()
        {            
            countText.text = "TRY ON (" + countDown + ")";
            // Real-time waits keep the countdown running while Time.timeScale is zero.
            yield return new WaitForSecondsRealtime(1);
            countDown--;
            countText.text = "TRY ON (" + countDown + ")";
            yield return new WaitForSecondsRealtime(1);
            countDown--;
            countText.text = "TRY ON (" + countDown + ")";
            yield return new WaitForSecondsRealtime(1);
            countDown--;
            countText.text = "TRY ON (" + countDown + ")";
            yield return new WaitForSecondsRealtime(1);
            countDown--;
            countText.text = "TRY ON (" + countDown + ")";
            yield return new WaitForSecondsRealtime(1);
            click = false;
            Hide();
        }

        public void Hide()
        {
            // This guard stops a click and the countdown's end from both starting the exit tweens.
            if (hide)
            {
                return;
            }
            hide = true;
            StopCoroutine("CountDown");
            countText.text = "TRY ON";
            transform.localScale = Vector3.one;
            animator.enabled = false;
            transform.DOMoveY(corePositionY, 0.5f).SetUpdate(true).OnComplete(() =>
              {
                  transform.DOScale(0f, 0.5f).SetEase(Ease.InBack).SetUpdate(true).OnComplete(() =>
                    {
                        gameObject.SetActive(false);

                    });
              });
        }

        void Start()
        {
            ActiveButton(btn).click = TryOn;
        }

        void TryOn(MyButton myBtn)
        {
            // Presses are ignored before the panel finishes rising and after a click or timeout.
            // The check reads the flag on the static instance.
            if (!instance.click)
            {
                return;
            }
            hasTryOn = true;
            click = false;
            Hide();
            Umeng.Analytics.Event("try_click");
            ItemManager.instance.UpdateEquipItemTryOn();
        }
        protected MyButton ActiveButton(Image image, AudioClip sound = null)
        {
            MyButton btn = image.GetComponent<MyButton>();
            if (btn == null)
                btn = image.gameObject.AddComponent<MyButton>();
            if (sound != null)
                btn.mClickSound = sound;
            return btn;
        }
    }
}
