/// <summary>
/// Who a skill can target.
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
