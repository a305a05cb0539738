/// <summary>
/// Lists five dragon body colours, Red (0) through Black (4).
/// </summary>
public enum DragonBodyColor
{
    Red,
    Yellow,
    Olive,
    Green,
    Black
}
