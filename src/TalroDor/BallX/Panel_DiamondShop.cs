/*
 * Diamond shop panel. Each open fills the cells from DataShop's diamondDetailList and refreshes
 * the gold label.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TalroDor.BallX
{
    /// <summary>
    /// 钻石商店
    /// </summary>
    public class Panel_DiamondShop:PanelCore
    {
        public static Panel_DiamondShop instance;

        [SerializeField]
        private Model_DiamondCell[] _cellList;
        [SerializeField]
        private Text _goldNum;

        private void Start()
        {
            InitData();
        }

        public override void InitData()
        {
            base.InitData();
            instance = this;
            UpdateGold();
        }

        protected override void PrepareOpen()
        {
            for (int i = 0; i < _cellList.Length; i++)
            {
                // Cell i reads entry i, so diamondDetailList needs at least as many entries as
                // _cellList has cells.
                _cellList[i].UpdateData(DataShop.instance.diamondDetailList[i]);
            }
            UpdateGold();
        }

        public void UpdateGold()
        {
            _goldNum.text = "X" + Utils.currentGold;
        }
    }
}
