/*
 * Drives a warning line whose thickness and glow pulse speed follow a WarningType level. Update
 * bounces the glow image's alpha between 0 and 1 every frame, and other code switches the level
 * through the static instance.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Effect_DeadLine : MonoBehaviour
{
    public static Effect_DeadLine instance = null;
    [SerializeField]
    private RectTransform deadLine;
    [SerializeField]
    private Image shine;

    private const float small = 10;
    private const float middle = 20;
    private const float big = 35;

    private float speed;
    private Color color;
    private WarningType type;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        color = Color.red;
        type = WarningType.small;
    }

    /// <summary>
    /// The three levels set the line height to 10, 20 or 35 and the alpha step per frame. Until
    /// this is first called the step stays 0, so the red glow holds at full alpha.
    /// </summary>
    public void ChangeType(WarningType t)
    {
        this.type = t;
        switch (type)
        {
            case WarningType.small:
                this.speed = 0.01f;
                deadLine.sizeDelta = new Vector2(deadLine.sizeDelta.x, small);
                break;
            case WarningType.middle:
                this.speed = 0.03f;
                deadLine.sizeDelta = new Vector2(deadLine.sizeDelta.x, middle);
                break;
            case WarningType.big:
                this.speed = 0.08f;
                deadLine.sizeDelta = new Vector2(deadLine.sizeDelta.x, big);
                break;
        }
    }
    public WarningType warningType
    {
        get
        {
            return type;
        }
    }

    /// <summary>
    /// Alpha moves by a fixed step per frame, not per second, and is clamped with the sign flipped
    /// at either end. At the small step of 0.01, a fade from 1 to 0 takes about 100 frames.
    /// </summary>
    void Update()
    {
        if (color.a >= 1)
        {
            speed = -1 * Mathf.Abs(speed);
        }
        else if (color.a <= 0)
        {
            speed = Mathf.Abs(speed);
        }
        color.a += speed;
        if (color.a <= 0)
        {
            color.a = 0;
            speed = Mathf.Abs(speed);
        }
        else if (color.a >= 1)
        {
            color.a = 1;
            speed = -1 * Mathf.Abs(speed);
        }
        shine.color = color;
    }
}
