/*
 * Coroutine-based move tween written as a Transform extension. DOMove finds a MonoBehaviour on the
 * same object to host DOMoveCoroutine, which waits for the delay and then lerps the position from
 * start to end over time seconds.
 */
using System.Collections;
using UnityEngine;

namespace TalroDor.Utils
{
    public static class SimpleTween
    {
        public static void DOMove(this Transform transform, Vector3 startPosition, Vector3 endPosition, float time = 1f, float delay = 0f)
        {
            // Needs a MonoBehaviour on the same GameObject to run the coroutine on.
            MonoBehaviour monoB = transform.GetComponent<MonoBehaviour>();
            monoB.StartCoroutine(DOMoveCoroutine(transform, startPosition, endPosition, time, delay));
        }

        public static IEnumerator DOMoveCoroutine(Transform transform, Vector3 startPosition, Vector3 endPosition, float time = 1f, float delay = 1f)
        {
            yield return new WaitForSeconds(delay);
            transform.position = startPosition;
            float count = 0;
            while (count < time)
            {
                count += Time.deltaTime;
                transform.position = Vector3.Lerp(startPosition, endPosition, count / time);
                yield return null;
            }
            // Snaps to the exact end, since the last frame's count / time usually passes 1 and
            // Lerp clamps it; with time <= 0 the loop is skipped and the move jumps straight here.
            transform.position = endPosition;
        }
    }
}
