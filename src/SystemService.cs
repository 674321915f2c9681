/*
 * Thin wrappers over Application: they open the store page for this app's identifier, open a mail
 * draft, quit the app, and report the version with a v prefix.
 */
using UnityEngine;

public class SystemService : ISystemService, IBaseService
{
    public void Init()
    {

    }

    public void Rating()
    {
        Application.OpenURL("market://details?id=" + Application.identifier);
    }

    public void SendMail()
    {
        Application.OpenURL("mailto:support@studio.example");
    }

    public void CloseApplication()
    {
        Application.Quit();
    }

    public string VERSION
    {
        get
        {
            return "v " + Application.version;
        }
    }
}
