/*
 * Spawns an explosion prefab, or a separate clear prefab, as a child of this object 420 units
 * below its local origin, and Awake exposes the object through a static instance.
 */
using UnityEngine;

public class Effect_Boom : MonoBehaviour
{
    public static Effect_Boom instance=null;
    [SerializeField]
    private Transform effect;
    [SerializeField]
    private Transform ClearEffect;

    void Awake()
    {
        instance = this;
    }

    public void Show()
    {
        Debug.Log("显示爆炸动画");
        var tempT = Instantiate<Transform>(effect, transform);
        tempT.localPosition = new Vector3(0, -420, 0);
    }
    public void ShowClear()
    {
        Debug.Log("显示爆炸动画");
        var tempT = Instantiate<Transform>(ClearEffect, transform);
        tempT.localPosition = new Vector3(0, -420, 0);
    }
}
