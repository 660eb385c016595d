/*
 * Runs one entry in the diamond shop. UpdateData fills the price and reward labels from a
 * diamondDetail, and the buy button wired in Awake either plays a rewarded video (for the "watch"
 * entry) or starts a payment for the product id. A successful result goes through AddGold. AddGold
 * looks the id up again in the shop's diamond list, credits that entry's amount, then refreshes
 * the HUD gold text, both shop panels and the tip pop-ups.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace TalroDor.BallX
{
    public class Model_DiamondCell : MonoBehaviour
    {        
        #region UI
        string _productID;
        string _costRmb;
        int _getDiamond;
        [SerializeField]
        Image _buyBtn;
        [SerializeField]
        Text _costTXT;
        [SerializeField]
        Text _getTXT;
        #endregion

        #region data Field
        string _shopState;
        ItemProperty _property;
        #endregion

        private void Awake()
        {
            // ActiveButton adds a MyButton to the buy image when it has none, so this click
            // handler is attached either way.
            ActiveButton(_buyBtn).click = (MyButton btn) =>
            {
                Buy();
            };
        }

        public void UpdateData(diamondDetail data)
        {
            _productID = data.id;
            _costRmb = data.costRMB;
            _getDiamond = data.getDiamond;

            // The "watch" id marks the video-reward entry, which shows a label instead of a price.
            if (_productID == "watch")
            {
                _costTXT.text = "WATCH";
            }
            else
            {
                _costTXT.text = "$" + _costRmb;
            }

            _getTXT.text = "+" + _getDiamond;
        }

        void Buy()
        {
            if (_productID == "watch")
            {
                // Gold is credited only when the video callback reports success, and AddGold is
                // given the cell's own "watch" id.
                AndroidManager.ShowVideoAds((bool success) =>
                {
                    if (success)
                    {
                        AddGold(_productID);
                        Umeng.Analytics.Event("get_gold");
                    }
                });
            }
            else
            {
                // An empty payment id is treated as a failed or cancelled purchase, so nothing is
                // credited.
                AndroidManager.Payment(_productID, (string payID) =>
                {
                    //此处假设支付宝能返回onSuccess，则直接在此处增加金币即可
                    if (payID != string.Empty)
                    {
                        AddGold(payID);
                        Umeng.Analytics.Event("buy_gold", payID);
                    }
                });
            }

        }

        void AddGold(string payID)
        {
            // The amount comes from the shop list entry whose id matches, not from this cell's
            // cached _getDiamond. If no entry matches, nothing is added and no UI is refreshed.
            diamondDetail[] diamondDetailList = DataShop.instance.diamondDetailList;

            for (int i = 0; i < diamondDetailList.Length; i++)
            {
                if (diamondDetailList[i].id == payID)
                {
                    int buyNum = diamondDetailList[i].getDiamond;
                    Utils.AddCoins(buyNum);
                    GameManager.GetInstance().mGoldNum.text = Utils.currentGold + string.Empty;

                    //商店UI刷新,金币数量从local中获取
                    Panel_Shop.instance.UpdateGold();
                    Panel_DiamondShop.instance.UpdateGold();

                    //购买成功提示
                    Model_SayBubble.ShowTip(SayType.gold, buyNum);

                    Panel_TipDiamond.Tip(buyNum);
                    // Stops at the first match, so an id listed twice is credited once.
                    return;
                }
            }
        }

        #region 一堆公用方法
        protected MyButton ActiveButton(Image image)
        {
            MyButton audioMyButton = image.GetComponent<MyButton>();
            if (audioMyButton == null)
            {
                audioMyButton = image.gameObject.AddComponent<MyButton>();
            }
            return audioMyButton;
        }
        #endregion
    }

}
