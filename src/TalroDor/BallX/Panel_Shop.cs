/*
 * Shop with an item tab and a diamond tab. InitData wires the two tab buttons to set _type and
 * redraw. Each open resets to the item tab, refills the diamond cells by index from DataShop,
 * refreshes item states and gold, and logs an event. ChangeToDiamondTable switches tabs from
 * outside, and UpdateTip toggles a tip text.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TalroDor.BallX
{
    /// <summary>
    /// 商店
    /// </summary>
    public class Panel_Shop : PanelCore
    {
        public static Panel_Shop instance;

        [SerializeField]
        private GameObject[] _tableList;
        [SerializeField]
        private GameObject[] _tableCoverList;
        [SerializeField]
        private Image[] _tableBtnList;
        [SerializeField]
        private Model_DiamondCell[] _cellList;
        [SerializeField]
        private Model_ShopItemCell[] _itemList;
        [SerializeField]
        private Text _goldNum;
        [SerializeField]
        private Text _tip;

        //类型
        private ShopType _type;

        private void Start()
        {
            InitData();
        }

        void OnEnable()
        {
            // The tip is hidden every time the shop becomes active, until UpdateTip(true) shows
            // it.
            _tip.gameObject.SetActive(false);
        }

        public void UpdateTip(bool show)
        {
            _tip.gameObject.SetActive(show);
        }

        public override void InitData()
        {
            base.InitData();
            instance = this;
            // Button 0 selects items and button 1 selects diamonds. These indexes must match the
            // ones used in UpdateTable.
            ActiveButton(_tableBtnList[0]).click = (btn) =>
            {
                _type = ShopType.item;
                UpdateTable();
            };
            ActiveButton(_tableBtnList[1]).click = (btn) =>
            {
                _type = ShopType.diamond;
                UpdateTable();
            };
            UpdateItemList();
            UpdateGold();
        }

        protected override void PrepareOpen()
        {
            _type = ShopType.item;
            UpdateTable();
            UpdateDiamondList();
            UpdateItemList();
            UpdateGold();
            Umeng.Analytics.Event("open_shop");
        }

        void UpdateTable()
        {
            // A cover shows on the tab that is not selected: cover 0 when diamonds are active,
            // cover 1 when items are. Table 0 holds items and table 1 holds diamonds.
            _tableCoverList[0].SetActive(_type == ShopType.diamond);
            _tableCoverList[1].SetActive(_type == ShopType.item);
            _tableList[0].SetActive(_type == ShopType.item);
            _tableList[1].SetActive(_type == ShopType.diamond);
        }


        void UpdateDiamondList()
        {
            for (int i = 0; i < _cellList.Length; i++)
            {
                // Needs diamondDetailList to hold at least _cellList.Length entries.
                _cellList[i].UpdateData(DataShop.instance.diamondDetailList[i]);
            }
        }

        public void UpdateItemList()
        {
            for (int i = 0; i < _itemList.Length; i++)
            {
                _itemList[i].UpdateState();
            }
        }

        public void UpdateGold()
        {
            _goldNum.text = "X" + Utils.currentGold;
        }

        public void ChangeToDiamondTable()
        {
            _type = ShopType.diamond;
            UpdateTable();
        }
    }
}
