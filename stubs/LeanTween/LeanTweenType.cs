// Stands in for LeanTween's LeanTweenType: the easing curves the scripts name (linear is the default).
public enum LeanTweenType
{
    linear,
    easeInCubic,
    easeOutBack,
    easeInOutBack
}
