/// <summary>
/// Root of the service interfaces here; each service exposes a parameterless Init.
/// </summary>
public interface IBaseService
{
    void Init ();
}
