/// <summary>
/// Lists nine dragon trick names, from Sit (0) to Roast (8).
/// </summary>
public enum DragonTrickName
{
    Sit,
    Jump,
    Dig,
    Spin,
    Stomp,
    Sneeze,
    Pirrouete,
    Flyby,
    Roast
}
