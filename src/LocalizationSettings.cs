using UnityEngine;
using System;

[Serializable]
public class LocalizationSettings : ScriptableObject {

	public string[] sheetTitles;
	public bool useSystemLanguagePerDefault=  true; // It will check what is the current Language of the use device
	public string defaultLangCode = "EN"; // If the above option is turned on, it will rely on this option if the language of the device is not found.

	/// <summary>
	/// The code is upper-cased before it is compared with the enum names, so "en" matches EN. An
	/// unknown code logs an error and falls back to EN, while a null code throws.
	/// </summary>
	public static LanguageCode GetLanguageEnum(string langCode)
	{
		langCode = langCode.ToUpper();
		foreach(LanguageCode lang in Enum.GetValues(typeof(LanguageCode))){
			if(lang.ToString() == langCode){
				return lang;
			}
		}
		Debug.LogError("ERORR: There is no language: [" + langCode + "]");
		return LanguageCode.EN;
	}
}
