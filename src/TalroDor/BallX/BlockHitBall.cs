/*
 * Finds which grid cells a ball overlaps. CheckHit, an extension on the grid, maps the ball's x to
 * one column of the grid's map. It keeps cells within one cell height of the ball vertically and
 * tests each one by type: bricks as squares, coins and extra-ball pickups as circles. Radii come
 * from RectTransform widths scaled by screen width over 720 and are cached in static fields on
 * first use, so the first ball and cells measured set the sizes for all later calls. The ball
 * position and grid are also held in statics that the private helpers read.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TalroDor.BallX
{
    public static class BlockHitBall
    {
        /// <summary>
        /// A negative value marks a size not yet measured; each one is filled once by CheckHit and
        /// then reused.
        /// </summary>
        public static float ballSize = -1f;
        public static float blockSize = -1f;
        public static float coinSize = -1f;
        public static float addBallSize = -1f;
        static Model_Grid grid;
        static Vector3 ballPosition;
        static float screenScale = -1f;//场景缩放
        static Model_Cell cell;
        public static List<Model_Cell> CheckHit(this Model_Grid self, Model_Ball ball)
        {
            //初始化数据
            //场景缩放
            if (screenScale < 0)
            {
                // The reference width is 720, so a 1080-pixel-wide screen gives 1.5.
                screenScale = Screen.width / 720f;
            }

            //ball 半径
            if (ballSize < 0)
            {
                // Half the ball's width in screen units, used as its radius.
                ballSize = (ball.transform as RectTransform).sizeDelta.x * screenScale / 2;
            }
            ballPosition = ball.transform.position;
            List<Model_Cell> list = new List<Model_Cell>();
            grid = self;

            //ball 落下到矩形网格中的第几个矩形
            int xMin = Mathf.FloorToInt(ballPosition.x / grid.cellSizeX);
            // Together with the floor above and the decrement below, this picks the column whose
            // span holds x, with exact boundaries going left: with cellSizeX 100, x 250 gives
            // column 2 and x 200 gives column 1.
            if ((grid.cellSizeX * xMin) < ballPosition.x)
            {
                xMin = xMin + 1;
            }
            xMin = xMin - 1;
            // A ball left of the grid is clamped to column 0.
            if (xMin < 0)
            {
                xMin = 0;
            }
            // A column past the map's end, or one with no list, gives an empty result.
            if (xMin < grid.mMap.Length && grid.mMap[xMin] != null)
            {

                int count = grid.mMap[xMin].Count;
                // Cells are walked from the end of the column list back to its start, so when a
                // brick is hit, only cells after it have been tested.
                for (int i = count - 1; i >= 0; i--)
                {
                    cell = grid.mMap[xMin][i];
                    bool hit = false;
                    // A cheap vertical filter: only cells whose centre is within one cell height
                    // of the ball get a shape test.
                    if ((cell.transform.position.y - grid.cellSizeY) <= ballPosition.y && (cell.transform.position.y + grid.cellSizeY) >= ballPosition.y)
                    {
                        switch (cell.type)
                        {
                            case HitType.brick:
                                if (blockSize < 0)
                                {
                                    // The brick size is the full cell width, not half of it.
                                    blockSize = grid.cellSizeX;
                                }
                                hit = HitTest.CheckHitRect(cell.transform.position, blockSize, ballPosition, ballSize);
                                break;
                            case HitType.addBall:
                                if (addBallSize < 0)
                                {
                                    addBallSize = (cell.transform as RectTransform).sizeDelta.x * screenScale / 2;
                                }
                                hit = HitTest.CheckHitCircle(cell.transform.position, addBallSize, ballPosition, ballSize);
                                break;
                            case HitType.coin:
                                if (coinSize < 0)
                                {
                                    coinSize = (cell.transform as RectTransform).sizeDelta.x * screenScale / 2;
                                }
                                hit = HitTest.CheckHitCircle(cell.transform.position, coinSize, ballPosition, ballSize);
                                break;

                        }
                        if (hit)
                        {
                            list.Add(cell);
                            // The first brick hit ends the scan; coins and extra-ball pickups
                            // found before it stay in the list.
                            if (cell.type == HitType.brick) return list;
                        }
                    }
                }
            }
            return list;

        }

        static bool CheckHitBrick(Vector3 rectPosition)
        {
            Dest.Math.Circle2 c = CreateCircle2(ballPosition, ballSize);
            Dest.Math.AAB2 ab = CreateAAB2(rectPosition, blockSize);
            return Dest.Math.Intersection.TestAAB2Circle2(ref ab, ref c);

        }
        static bool CheckHitCoin(Vector3 coinPosition)
        {
            Dest.Math.Circle2 c = CreateCircle2(ballPosition, ballSize);
            Dest.Math.Circle2 cCoin = CreateCircle2(coinPosition, coinSize);
            return Dest.Math.Intersection.TestCircle2Circle2(ref c, ref cCoin);
        }

        static bool CheckHitAddBall(Vector3 addBallPosition)
        {
            Dest.Math.Circle2 c = CreateCircle2(ballPosition, ballSize);
            Dest.Math.Circle2 cAddBall = CreateCircle2(addBallPosition, addBallSize);
            return Dest.Math.Intersection.TestCircle2Circle2(ref c, ref cAddBall);
        }

        static Dest.Math.Circle2 CreateCircle2(Vector3 circle, float range)
        {

            return new Dest.Math.Circle2(circle, range);
        }
        /// <summary>
        /// Builds an axis-aligned square of side size centred on rect, dropping z.
        /// </summary>
        static Dest.Math.AAB2 CreateAAB2(Vector3 rect, float size)
        {
            Vector3 rectPoint1 = new Vector3(rect.x - 0.5f * size, rect.y - 0.5f * size, 0);
            Vector3 rectPoint2 = new Vector3(rect.x + 0.5f * size, rect.y + 0.5f * size, 0);
            return Dest.Math.AAB2.CreateFromTwoPoints(rectPoint1, rectPoint2);
        }

    }
}
