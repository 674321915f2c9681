/*
 * Stores one SaveInfo under a single key in ObscuredPrefs as a byte array written by
 * BinaryFormatter. Load returns false when nothing is stored and leaves m_saveInfo unchanged; in
 * that case CreateNew supplies an empty one. Save serializes whatever SAVE_INFO holds at the time
 * of the call.
 */
using System.IO;
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using CodeStage.AntiCheat.ObscuredTypes;

public class SavingService : ISavingService, IBaseService
{
    private const string SAVER_KEY = "SAVER";

    private SaveInfo m_saveInfo;

    public void Init()
    {

    }

    public bool Load()
    {
        if (ObscuredPrefs.HasKey(SAVER_KEY))
        {
            MemoryStream ms = new MemoryStream(ObscuredPrefs.GetByteArray(SAVER_KEY));
            ms.Position = 0;
            BinaryFormatter bf = new BinaryFormatter();
            m_saveInfo = bf.Deserialize(ms) as SaveInfo;
            ms.Close();
            return true;
        }
        else
        {
            return false;
        }
    }

    public void Save()
    {
        MemoryStream ms = new MemoryStream();
        BinaryFormatter bf = new BinaryFormatter();
        bf.Serialize(ms, m_saveInfo);
        // Rewinds after writing so that Read copies from the start, into an array sized to the
        // stream length.
        ms.Position = 0;
        byte[] b = new byte[ms.Length];
		ms.Read(b, 0, b.Length);
        ms.Close();
        ObscuredPrefs.SetByteArray(SAVER_KEY, b);
    }

    public void CreateNew()
    {
        m_saveInfo = new SaveInfo();
    }

    public SaveInfo SAVE_INFO
    {
        get{ return m_saveInfo; }
    }
}
