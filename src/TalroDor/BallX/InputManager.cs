/*
 * Turns left-button or touch input into world-space swipe events, skipping any frame in which the
 * pointer is over a UI element. Listeners subscribe to the three static events, so every instance
 * raises the same events.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;

namespace TalroDor.BallX
{
    public class InputManager : MonoBehaviour
    {
        Vector3 startPosition;
        public static event Action<Vector3> OnSwipeStarted;
        public static event Action<Vector3> OnSwipe;
        public static event Action<Vector3> OnSwipeEnded;

        void Update()
        {
            var ishit = false;
            if (Application.isMobilePlatform)
            {
                // On mobile, the UI check uses the first touch's finger ID; with no touch, the
                // pointer counts as not over the UI.
                if (Input.touchCount > 0 && EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
                {
                    ishit = true;
                }
            }
            else
            {
                if (EventSystem.current.IsPointerOverGameObject())
                {
                    ishit = true;
                }
            }
            
            if (ishit)
            {
                return;
            }
			
            if(Tools.InputManager.IsLeftMouseButtonDown)
            {
                startPosition =Camera.main.ScreenToWorldPoint(Input.mousePosition);
                if(OnSwipeStarted != null)
                {
                    OnSwipeStarted(startPosition);
                }
            }
            else if(Tools.InputManager.IsLeftMouseButtonKeep)
            {
                var screenPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                // The delta is start minus current, so it points opposite to the drag: starting at
                // (0,0) and moving to (1,2) gives (-1,-2). A release made over the UI is skipped,
                // so OnSwipeEnded is not raised for it.
                var swipeDelta = startPosition - screenPos;
                if( OnSwipe != null)
                {
                    OnSwipe(swipeDelta);
                }
            }
            else if(Tools.InputManager.IsLeftMouseButtonUp)
            {
				var screenPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				var swipeDelta = startPosition - screenPos;

                if (OnSwipeEnded != null)
                {
                    OnSwipeEnded(swipeDelta);
                }
            }
        }
    }
}
