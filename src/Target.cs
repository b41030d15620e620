/// <summary>
/// Who a skill can target. Enemy must stay first: ButtonEventSilent reads 0 as enemies.
/// </summary>
public enum Target
{
    Enemy,
    Ally,
    Self,
    Silent,
    Any,
    AE,
    AL
}
