/*
 * Sets up the player object for a game. InitData stores the grid, then sets the player's scale,
 * speed, spawn frequency and trajectory dots, and the Player property exposes the object.
 */
using Tools;
using UnityEngine;
using UnityEngine.UI;

namespace TalroDor.BallX {
    public class Model_Player : MonoBehaviour {
        [SerializeField]
        private Player player;

        private Model_Grid _grid;

        public Player Player {
            get {
                return player ;
            }
        }

        public void InitData(Model_Grid grid) {
            _grid = grid;
            player.transform.localScale = Vector3.one * 0.45f;
            player.Speed = 15;
            player.SpawnFrequency = 0.1f;
            player.SetUpTrajectoryDots();
        }
    }
}
