/*
 * Sets the Animator's update mode once at start. When _isRealTime is on it uses unscaled time, so
 * the animation keeps running while Time.timeScale is zero.
 */
using UnityEngine;

public class AnimatorController : MonoBehaviour
{

    [SerializeField]
    private bool _isRealTime;
    private Animator _animator;

    void Start()
    {
        if(_animator == null)
        {
            _animator = GetComponent<Animator>();
        }
        if(_animator == null)
        {
            return;
        }
        if (!_isRealTime)
        {
            _animator.updateMode = AnimatorUpdateMode.Normal;
        }
        else
        {
            _animator.updateMode = AnimatorUpdateMode.UnscaledTime;
        }
    }
}
