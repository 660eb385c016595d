/*
 * Pause panel. Continue just closes it. Main menu closes it, ends the round with
 * Model_Grid.GameOver(true), clears the saved turn data, and 0.2 seconds later starts a game from
 * "SaveTurnData_ID".
 */
using UnityEngine;
using UnityEngine.UI;

namespace TalroDor.BallX
{
    /**
     * Panel_Pause
     */
    public class Panel_Pause : PanelCore
    {
        public static Panel_Pause instance;
        [SerializeField]
        private Image _mainMenuBtn;
        [SerializeField]
        private Image _continueBtn;

        protected override void OnAwake()
        {
            instance = this;
            ActiveButton(this._mainMenuBtn).click = ((MyButton btn) =>
            {
                ClosePanel();
                Model_Grid.instance.GameOver(true);
                SaveTurnData.Clear();
                Invoke("ContinueGame", 0.2f);
            });
            ActiveButton(this._continueBtn).click = ((MyButton btn) => ClosePanel());
            // The panel stays hidden after setup until it is opened.
            gameObject.SetActive(false);
        }

        void ContinueGame()
        {
            GameManager.GetInstance().StartGame("SaveTurnData_ID");
        }
    }
}
