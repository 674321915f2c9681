/// <summary>
/// None first, then the four sides, then the four diagonals (Bullet counts on this order).
/// </summary>
public enum eDirection
{
    None = 0,
    left,
    right,
    up,
    down,
    leftDown,
    rightDown,
    leftUp,
    rightUp,
}
