// Replacement for two classes of the game-template kit (namespace Tools): mouse input and the player's trajectory dots.
using System.Collections.Generic;
using UnityEngine;

namespace Tools
{
    public static class InputManager
    {
        public static bool IsLeftMouseButtonDown { get { return Input.GetMouseButtonDown(0); } }
        public static bool IsLeftMouseButtonKeep { get { return Input.GetMouseButton(0); } }
        public static bool IsLeftMouseButtonUp { get { return Input.GetMouseButtonUp(0); } }
    }

    public class Player : MonoBehaviour
    {
        public float Speed;
        public float SpawnFrequency;
        public int dotCount = 10;

        private readonly List<GameObject> _trajectoryDots = new List<GameObject>();

        public void SetUpTrajectoryDots()
        {
            if (_trajectoryDots.Count > 0)
                return;
            for (int i = 0; i < dotCount; i++)
            {
                GameObject go = new GameObject("TrajectoryDot");
                go.transform.SetParent(transform);
                _trajectoryDots.Add(go);
            }
        }
    }
}
