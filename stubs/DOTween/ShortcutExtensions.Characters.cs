// Stand-in for DOTween's UI shortcut: a tween of a UI graphic's colour.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
  public static partial class ShortcutExtensions
  {
    public static Tweener DOColor(this Graphic target, Color endValue, float duration)
    {
      return DOTween.To(() => target.color, c => target.color = c, endValue, duration);
    }
  }
}
