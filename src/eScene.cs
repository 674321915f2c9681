/// <summary>
/// Game scenes; Boot is where the game starts, before the first switch.
/// </summary>
public enum eScene
{
    Boot,
    Title,
    Tavern,
    RoadMap,
    Iap,
    InGame,
}
