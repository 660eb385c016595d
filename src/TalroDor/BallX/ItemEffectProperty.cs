/*
 * One item bonus, made of a type and an integer amount. Desc gives its display text: shoot_rate
 * with value 15 reads "Attack Speed + 15%", and a type outside the four cases gives an empty
 * string.
 */
using System;

namespace TalroDor.BallX
{
    [System.Serializable]
    public class ItemEffectProperty
    {
        public ItemEffectType type;
        public int value;

        public string Desc()
        {
            string desc = string.Empty;
            switch (type)
            {
                case ItemEffectType.shoot_rate:
                    desc = string.Format("Attack Speed + {0}%", value);
                    break;
                case ItemEffectType.extra_balls_game_star:
                    desc = string.Format("Ball + {0}", value);
                    break;
                case ItemEffectType.extra_balls_each_turn:
                    desc = string.Format("Multidirectional + {0}", value);
                    break;
                case ItemEffectType.add_speed:
                    desc = string.Format("Speed + {0}%", value);
                    break;
            }
            return desc;
        }
    }
}
