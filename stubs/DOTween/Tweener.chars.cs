// Stand-in for DOTween's Tweener.ChangeEndValue: a running tween is sent to a new end value (of the
// tween's own kind) over a new duration, from where it stands when snapStartValue is set.
using System.Reflection;

namespace DG.Tweening
{
  public partial class Tweener
  {
    public Tweener ChangeEndValue(object newEndValue, float newDuration = -1, bool snapStartValue = false)
    {
      // The tween's end value is the one its start function captured; it is replaced there.
      object captured = begin.Target;
      FieldInfo end = captured == null ? null : captured.GetType().GetField("endValue", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
      if (end == null || newEndValue == null || !end.FieldType.IsInstanceOfType(newEndValue)) return this;
      end.SetValue(captured, newEndValue);
      if (newDuration >= 0) duration = newDuration;
      if (snapStartValue)
      {
        elapsed = 0;
        if (started) Begin();
      }
      return this;
    }
  }
}
