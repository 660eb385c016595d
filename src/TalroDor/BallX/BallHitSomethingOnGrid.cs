/*
 * Extension method that runs a ball's hit test against the grid through BlockHitBall. It keeps the
 * ball, the cached grid and the hit cells in static fields shared by every call, and returns early
 * while no grid exists.
 */
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;

namespace TalroDor.BallX
{
    public static class BallHitSomethingOnGrid
    {
        private static Model_Grid grid;
        private static Model_Ball ball;
        private static List<Model_Cell> hitList;

        public static void CheckHitGrid(this Model_Ball self)
        {
            ball = self;
            if (grid == null)
            {
                grid = Model_Grid.instance;
            }
            if (grid == null)
            {
                return;
            }

            hitList = BlockHitBall.CheckHit(grid, ball);
        }
    }

}
