/// <summary>
/// What the app asks of the device: the store page, mail, quitting, the version string.
/// </summary>
public interface ISystemService : IBaseService
{
    void Rating();

    void SendMail();

    void CloseApplication();

    string VERSION { get; }
}
