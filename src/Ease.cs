/// <summary>
/// Easing curves of the bTween engine, evaluated by Equations.ChangeFloat.
/// </summary>
public enum Ease
{
	Linear,
	EaseOutQuart,
	EaseOutBack,
	EaseOutBounce,
	EaseOutQuint,
	EaseInOutQuart
}
