// Stand-in for CodeStage Anti-Cheat Toolkit (ObscuredString, ObscuredPrefs): plain values and Base64 prefs, no obscuring. Not the library.
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>A string kept as is; converts to and from string; equal by value; BinaryFormatter-serializable.</summary>
    [Serializable]
    public sealed class ObscuredString : IEquatable<ObscuredString>
    {
        readonly string m_value;

        ObscuredString(string value) { m_value = value; }

        public static implicit operator ObscuredString(string value) { return value == null ? null : new ObscuredString(value); }
        public static implicit operator string(ObscuredString value) { return value is null ? null : value.m_value; }

        public bool Equals(ObscuredString other) { return !(other is null) && other.m_value == m_value; }
        public override bool Equals(object obj) { return Equals(obj as ObscuredString); }
        public override int GetHashCode() { return m_value == null ? 0 : m_value.GetHashCode(); }
        public override string ToString() { return m_value; }
    }

    /// <summary>Byte arrays kept in PlayerPrefs as Base64 strings under the same key.</summary>
    public static class ObscuredPrefs
    {
        public static bool HasKey(string key) { return PlayerPrefs.HasKey(key); }

        /// <summary>The stored bytes; an empty array when the key is missing.</summary>
        public static byte[] GetByteArray(string key)
        {
            string s = PlayerPrefs.HasKey(key) ? PlayerPrefs.GetString(key) : null;
            if (string.IsNullOrEmpty(s)) return new byte[0];
            return Convert.FromBase64String(s);
        }

        public static void SetByteArray(string key, byte[] value)
        {
            PlayerPrefs.SetString(key, Convert.ToBase64String(value ?? new byte[0]));
        }
    }
}
