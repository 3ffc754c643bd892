using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A full-screen graphic (on the same object) that flashes: it shows in a colour and fades out.
/// </summary>
public class Flasher : MonoBehaviour
{
    private Tween _FlashTween;

    public void DoFlash(Color color, float duration)
    {
        Graphic graphic = GetComponent<Graphic>();
        _FlashTween.Kill();
        gameObject.SetActive(true);
        graphic.color = color;
        _FlashTween = graphic.DOFade(0f, duration).OnComplete(() => { gameObject.SetActive(false); });
    }
}
