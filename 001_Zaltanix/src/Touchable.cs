/*
 * A Text component whose Awake only defers to the base implementation.
 */
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Touchable : Text
{
    protected override void Awake()
    {
        base.Awake();
    }
}
