/// <summary>
/// Integer cell position on the map: x is the map-wide column, y the row.
/// </summary>
public class Vector2i
{
    public int x;
    public int y;

    public Vector2i()
    {
    }

    public Vector2i(int x, int y)
    {
        this.x = x;
        this.y = y;
    }
}
