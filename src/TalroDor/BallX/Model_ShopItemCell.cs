/*
 * Drives one shop entry for item `_id`, which is 1-based into `ItemManager.list` and
 * `Utils.shopList`. `Start` loads the item's cost and description, then `UpdateState` shows one of
 * three buttons (buy, equip or unequip) based on the stored state string. Buying spends gold, or
 * costs nothing in debug mode. Equipping sets the ball type and refreshes the whole shop list, and
 * unequipping resets the ball type to 0. `UpdateState` also makes the stored state agree with the
 * current ball type.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TalroDor.BallX
{
	public class Model_ShopItemCell : MonoBehaviour
	{
		[SerializeField]
		private int _id;
		[SerializeField]
		private Text _buyCost;
		[SerializeField]
		private Image _buyBtn;
		[SerializeField]
		private Image _equipBtn;
		[SerializeField]
		private Image _unequipBtn;
		[SerializeField]
		private Text _desc;
		/// <summary>
		/// Either "bought" or "equipt"; any other value means the item is not owned.
		/// </summary>
		private string _shopState;
		private ItemProperty _property;
		private void Awake()
		{
			ActiveButton (_buyBtn).click = (btn)=>{
				Buy();
			};
			ActiveButton (_equipBtn).click = (btn)=>{
				Equipt();
			};
			ActiveButton (_unequipBtn).click = (btn)=>{
				UnEquipt();
			};
		}

		void UnEquipt()
		{
			// Type 0 never equals a cell id, because ids index the lists from 1.
			Utils.ChangeBallType (0);
			Utils.SetShopCellState (_id, "bought");
			UpdateState ();
		}

		void Buy()
		{
			// Debug mode skips the cost check and the gold deduction.
			if (GameManager.GetInstance().isDebug) {
				Utils.SetShopCellState (_id, "bought");
				UpdateState ();
				return;
			}
			// With too little gold, the shop switches to the diamond tab and nothing is bought.
			if (_property.cost > Utils.currentGold) {
				Panel_Shop.instance.ChangeToDiamondTable ();
				return;
			}
			Umeng.GA.Buy ("item_" + _id, 1, _property.cost);
			Utils.AddCoins (-_property.cost);
			Panel_Shop.instance.UpdateGold ();
			// Keeps the main game's gold label in step with the shop's.
			GameManager.GetInstance().mGoldNum.text = Utils.currentGold + string.Empty;
			Utils.SetShopCellState (_id,"bought");
			UpdateState ();
		}

		void Equipt()
		{
			Umeng.Analytics.Event ("equipt_" + _id);
			Utils.ChangeBallType (_id);
			Utils.SetShopCellState (_id, "equipt");
			// Refreshes every cell, not just this one, so the cell that was equipped before falls
			// back to "bought" in its `UpdateState`.
			Panel_Shop.instance.UpdateItemList ();
		}

		void Start () {
			_property = ItemManager.instance.list[_id-1];
			_buyCost.text = "X" + _property.cost;
			_desc.text = _property.GetDesc ();
			UpdateState ();
		}

		public void UpdateState()
		{
			// All buttons are hidden first, so a null list or an out-of-range `_id` leaves the
			// cell with no button.
			_buyBtn.gameObject.SetActive (false);
			_equipBtn.gameObject.SetActive (false);
			_unequipBtn.gameObject.SetActive (false);
			if (Utils.shopList == null)
				return;
			if (_id > Utils.shopList.Length)
				return;
			_shopState = Utils.shopList [_id - 1];
			// The current ball type decides. For example, with ball type 3, cell 3 is forced to
			// "equipt", and any other cell stored as "equipt" is rewritten to "bought"; both
			// changes are persisted.
			if (Utils.currentBallType == _id) {
				if (_shopState != "equipt") {
					_shopState = "equipt";
					Utils.SetShopCellState (_id, "equipt");
				}
			} else if(_shopState == "equipt"){
				_shopState = "bought";
				Utils.SetShopCellState (_id, "bought");
			}
			switch (_shopState) {
			case "bought":
				_equipBtn.gameObject.SetActive (true);
				Panel_Shop.instance.UpdateTip (true);
					break;
				case "equipt":
				_unequipBtn.gameObject.SetActive (true);
				Panel_Shop.instance.UpdateTip (true);
					break;
				// Any other state, including null, shows the buy button.
				default:
				_buyBtn.gameObject.SetActive (true);
					break;
			}
		}
		protected MyButton ActiveButton(Image image) {
			MyButton btn = image.GetComponent<MyButton> ();
			if (btn == null) {
				btn = image.gameObject.AddComponent<MyButton> ();
			}
			return btn;
		}
	}
}
