using UnityEngine;
using UnityEngine.EventSystems;
using TalroDor.BallX;

/// <summary>
/// Tap target added to an Image; a tap plays mClickSound when set, then calls click.
/// </summary>
public class MyButton : MonoBehaviour, IPointerClickHandler
{
    public delegate void EventHandler(MyButton btn);

    public EventHandler click;

    public AudioClip mClickSound;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (mClickSound != null)
        {
            SoundManager.GetInstance().Play(mClickSound);
        }
        if (click != null)
        {
            click(this);
        }
    }
}
