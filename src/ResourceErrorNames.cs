/// <summary>
/// Names two resource error kinds, Energy and Cooldown.
/// </summary>
public enum ResourceErrorNames
{
    Energy,
    Cooldown
}
