/*
 * Pops up a reward panel showing a count as "X" plus the number. Tip caches the prefab in a static
 * field, instantiates a copy and sets its text. The confirm button destroys the copy, and a light
 * transform spins every frame.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Panel_TipDiamond : MonoBehaviour
{

    [SerializeField]
    private Image confirmBtn;
    [SerializeField]
    private Text getNumTXT;
    [SerializeField]
    private Transform light;

    private float rotation;

    private static Panel_TipDiamond _tipModel = null;

    private void Awake()
    {
        ActiveButton(confirmBtn).click = (btn) =>
        {
            Destroy(gameObject);
        };
    }

    public void Show(int num)
    {
        getNumTXT.text = "X" + num;
    }

    void LateUpdate()
    {
        if (light != null)
        {
            light.localRotation = Quaternion.Euler(0, 0, rotation);
            // The angle falls one degree per rendered frame, so the spin speed follows the frame
            // rate. Wrapping at -360 keeps the value bounded with no visible jump.
            rotation--;
            if (rotation <= -360)
            {
                rotation = 0;
            }
        }
    }

    public static void Tip(int num)
    {
        if (_tipModel == null)
        {
            _tipModel = Resources.Load<Panel_TipDiamond>("prefabs/TIP_diamond");
        }
        Panel_TipDiamond panel = Instantiate(_tipModel);
        panel.Show(num);
    }

    protected MyButton ActiveButton(Image image, AudioClip sound = null)
    {
        MyButton btn = image.GetComponent<MyButton>();
        if (btn == null)
            btn = image.gameObject.AddComponent<MyButton>();
        if (sound != null)
            btn.mClickSound = sound;
        return btn;
    }
}
