/*
 * Shows a short text tip. Tip loads the prefab once into a static cache, instantiates a copy and
 * calls Show on it. Show scales the panel in, holds it, slides it up and then destroys that copy.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Panel_Tip : MonoBehaviour
{

    [SerializeField]
    private Transform _panel;
    [SerializeField]
    private Text _tip;

    private void Awake()
    {
        _tip.text = string.Empty;
    }

    private static Panel_Tip _tipModel = null;

    public void Show(string tip)
    {
        _tip.text = tip;
        _panel.localScale = Vector3.zero;
        _panel.localPosition = Vector3.zero;
        // SetUpdate(true) puts both tweens on unscaled time, so the tip still animates and removes
        // itself while the game is paused.
        _panel.DOScale(1, 0.3f).SetEase(Ease.OutBack).SetUpdate(true).OnComplete(() =>
        {
            _panel.DOMoveY(100, 0.5f).SetDelay(1.5f).SetEase(Ease.InBack).SetUpdate(true).OnComplete(() =>
            {
                Destroy(gameObject);
            });
        });
    }

    public static void Tip(string desc)
    {
        if (_tipModel == null)
        {
            _tipModel = Resources.Load<Panel_Tip>("prefabs/TIP");
        }
        Panel_Tip panel = Instantiate(_tipModel);
        panel.Show(desc);
    }
}
