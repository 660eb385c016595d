/*
 * Shared enums, data-only structs and the ball-hit interface; nothing here has behaviour of its
 * own.
 */
using UnityEngine;

public enum SayType
{
    gold,
    ball,
    video
}

public enum WarningType
{
    small,
    middle,
    big
}

/// <summary>
/// Serializable so Unity can store it inside serialized fields and show it in the inspector; the
/// two structs below lack the attribute.
/// </summary>
[System.Serializable]
public struct diamondDetail
{
    public string id;
    public int getDiamond;
    public string costRMB;
}
public struct RateDetail
{
    public int turnMax;//出现的最大回合数
    public int blockMin;
    public int blockMax;
    public int doubleNumMin;
    public int doubleNumMax;
    public int doubleRate;//加倍几率
    public int doubleRateTimes;//多少出现一次
}
public struct BlockRateDetail
{
    public int blockNum;
    public int doubleNum;//加倍率
    public bool doubleRate;//加倍概率
    public int doubleRateTimes;//多少出现一次
}
namespace TalroDor.BallX
{
    public enum CellType
    {
        Square,  //方块
        Triangle0, //三角形
        Triangle90,
        Triangle180,
        Triangle270
    }
    public enum GridType
    {
        block,
        coin,
        add,
        empty
    }
    public enum HitType
    {
        brick,
        wall,
        coin,
        addBall
    }
    public enum ShopType
    {
        item = 0,
        diamond = 1
    }

    public enum ItemEffectType
    {
        shoot_rate = 0,
        extra_balls_game_star,
        extra_balls_each_turn,
        add_speed
    }

    public delegate void OnDestroyedEventHandler(IHitableByBall sender);

    /// <summary>
    /// Contract for objects a ball can hit: BallHit receives the ball, and the OnDestroyedByBall
    /// event passes the destroyed object as its sender.
    /// </summary>
    public interface IHitableByBall
    {
        event OnDestroyedEventHandler OnDestroyedByBall;
        void BallHit(Model_Ball ball);
    }
}
