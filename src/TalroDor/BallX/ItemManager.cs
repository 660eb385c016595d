/*
 * Holds the gameplay bonuses of the equipped or trial item. Each update first restores base values
 * from Utils, then applies the item's effects to shoot delay, extra-ball counts and
 * Time.timeScale, and finally refreshes the player and grid skins. Entries in list are indexed
 * from 0, while ball type and try-on IDs count from 1.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

namespace TalroDor.BallX
{
    public class ItemManager : MonoBehaviour
    {
        public static ItemManager instance;
        public ItemProperty[] list;
        
        public ObscuredFloat shootDelay;
        public ObscuredInt extraShootBallStartGame;
        public ObscuredInt extraShootBallEachTurn;

        void Awake()
        {
            instance = this;
        }

        /// <summary>
        /// Resets all four values to base, so bonuses from a previously applied item do not stack
        /// with the new one.
        /// </summary>
        private void CoreData()
        {
            Time.timeScale = Utils.VALUE_TIME_SCALE;
            shootDelay = Utils.VALUE_SHOOT_DELAY;
            extraShootBallStartGame = 0;
            extraShootBallEachTurn = 0;
        }

        public void InitData()
        {
            CoreData();
            UpdatePlayerSkin();
        }

        public void UpdateEquipItem()
        {
            var index = Utils.currentBallType;
            CoreData();
            // A ball type of 0 or less means no item, leaving only the base values.
            if (index > 0)
            {
                --index;
                var property = list[index];
                for (int i = 0; i < property.effectList.Length; i++)
                {
                    var effectProperty = property.effectList[i];
                    switch (effectProperty.type)
                    {
                        case ItemEffectType.shoot_rate:
                            // shoot_rate and add_speed are computed from the base value, so with
                            // two such entries only the last counts, while the ball bonuses add
                            // up. Value 20 gives 80% of the base delay here, and 120% of the base
                            // time scale for add_speed.
                            shootDelay = Utils.VALUE_SHOOT_DELAY * (1 - (0.01f * effectProperty.value));
                            break;
                        case ItemEffectType.extra_balls_game_star:
                            extraShootBallStartGame += effectProperty.value;
                            break;
                        case ItemEffectType.extra_balls_each_turn:
                            extraShootBallEachTurn += effectProperty.value;
                            break;
                        case ItemEffectType.add_speed:
                            Time.timeScale = Utils.VALUE_TIME_SCALE * (1 + (0.01f * effectProperty.value));
                            break;
                    }
                }
            }
            UpdatePlayerSkin();
        }
        public void UpdateEquipItemTryOn()
        {
            var index = Utils.tryClothID - 1;
            CoreData();
            if (index >= 0)
            {
                var property = list[index];
                for (int i = 0; i < property.effectList.Length; i++)
                {
                    var effectProperty = property.effectList[i];
                    switch (effectProperty.type)
                    {
                        case ItemEffectType.shoot_rate:
                            shootDelay = Utils.VALUE_SHOOT_DELAY * (1 - (0.01f * effectProperty.value));
                            break;
                        case ItemEffectType.extra_balls_game_star:
                            extraShootBallStartGame += effectProperty.value;
                            // A trial item's start-of-game balls are granted to the running game
                            // at once. When LogicGame is stable, the remaining-ball display is
                            // refreshed to the extra count plus the base ball.
                            if (extraShootBallStartGame > 0)
                            {
                                LogicGame.GetInstance().AddExtraShootBall(extraShootBallStartGame);
                                Model_SayBubble.ShowTip(SayType.ball, extraShootBallStartGame);
                                if (LogicGame.GetInstance().isStable)
                                {
                                    Model_PlayerController.GetInstance().UpdateRemainBallNum(LogicGame.GetInstance().mShootExtraBallNum + 1);
                                }
                            }
                            break;
                        case ItemEffectType.extra_balls_each_turn:
                            extraShootBallEachTurn += effectProperty.value;
                            break;
                        case ItemEffectType.add_speed:
                            Time.timeScale = Utils.VALUE_TIME_SCALE * (1 + (0.01f * effectProperty.value));
                            Debug.Log(Time.timeScale);
                            break;
                    }
                }
            }
            UpdatePlayerSkin();
        }

        private void UpdatePlayerSkin()
        {
            // The skin parts and the grid are reached through static instances, so these objects
            // must already be loaded.
            SkinBody.instance.UpdateSkin(); 
            SkinLeftArm.instance.UpdateSkin();
            SkinRightArm.instance.UpdateSkin();
            SkinHandyBall.instance.UpdateColor();
            Model_Grid.instance.UpdateSkin();
        }
    }
}
