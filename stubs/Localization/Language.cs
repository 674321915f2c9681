// Stand-in for the localization asset's Language class (strings by key from JSON text assets). Not the asset.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;
using UnityEngine;

public enum LanguageCode { EN, DE, FR, ES, IT, PT, RU, ZH, JA, KO }

/// <summary>
/// Reads Resources "Languages/LocalizationSettings" (fields defaultLangCode, useSystemLanguagePerDefault,
/// read by reflection) to choose a language, then Resources "Languages/&lt;CODE&gt;" as a TextAsset whose
/// text is a JSON object { "key": "value", ... }. A missing key gives the key back.
/// </summary>
public static class Language
{
    static Dictionary<string, string> s_strings;

    public static string Get(string key)
    {
        if (key == null) return null;
        ensureLoaded();
        string value;
        return s_strings.TryGetValue(key, out value) ? value : key;
    }

    /// <summary>Loads the strings of a language code (e.g. "EN"); false (and nothing changes) when it has no file.</summary>
    static bool SwitchLanguage(string code)
    {
        var table = load(code);
        if (table == null) return false;
        s_strings = table;
        return true;
    }

    static void ensureLoaded()
    {
        if (s_strings != null) return;
        string code = "EN";
        bool useSystem = false;
        var settings = Resources.Load("Languages/LocalizationSettings");
        if (settings != null)
        {
            var t = settings.GetType();
            code = t.GetField("defaultLangCode")?.GetValue(settings) as string ?? code;
            useSystem = t.GetField("useSystemLanguagePerDefault")?.GetValue(settings) as bool? ?? false;
        }
        if (useSystem)
        {
            string sys = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName.ToUpperInvariant();
            if (SwitchLanguage(sys)) return;
        }
        if (SwitchLanguage(code)) return;
        Debug.LogWarning("Language: no strings at Resources/Languages/" + code + "; keys are shown as they are.");
        s_strings = new Dictionary<string, string>();
    }

    static Dictionary<string, string> load(string code)
    {
        if (string.IsNullOrEmpty(code)) return null;
        var asset = Resources.Load<TextAsset>("Languages/" + code.ToUpperInvariant());
        if (asset == null) return null;
        return JsonSerializer.Deserialize<Dictionary<string, string>>(asset.text) ?? new Dictionary<string, string>();
    }
}
