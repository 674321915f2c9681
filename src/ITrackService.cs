/// <summary>
/// Sends analytics events: a name, a type, and an optional text and number.
/// </summary>
public interface ITrackService : IBaseService
{
    void Track(string name, string type, string strParam = "", int numParam = 0);
}
