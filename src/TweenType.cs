/// <summary>
/// What a <see cref="Tweens"/> setting animates: the position (LeanTween.move) or the scale
/// (LeanTween.scale), from initialVector to finalVector.
/// </summary>
public enum TweenType
{
    Move,
    Scale
}
