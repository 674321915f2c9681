/// <summary>
/// Models load their state from a SaveInfo saver and load their own data.
/// </summary>
public interface IBaseModel
{
    void LoadSaver (SaveInfo saver);
    void LoadData ();
}
