/// <summary>
/// What holds the moving objects (Map); MoveObject keeps the container it was added to.
/// </summary>
public interface IMoverObjContainer
{
}
