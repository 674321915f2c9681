using UnityEngine;
/// <summary>
/// Localize a text mesh component, text is replaced by keyValue field.
/// </summary>
[RequireComponent(typeof(TextMesh))]
public class LocalizedTextMesh : MonoBehaviour {

	/// <summary>
	/// Assign any key value in the Inspector.
	/// Check other scripts to learn how to set a keyvalue dynamically.
	/// </summary>
	public string keyValue;		

	/// <summary>
	/// The key is localized once on Awake. Setting keyValue later has no effect until
	/// LocalizeTextMesh is called again.
	/// </summary>
	public void Awake () 
	{
		LocalizeTextMesh(keyValue);
	}

	/// <summary>
	/// The parameter hides the field. A null key logs an error and leaves the text as it is, but an
	/// empty key is still looked up.
	/// </summary>
	public void LocalizeTextMesh(string keyValue ) 
	{
		if(keyValue == null)
		{
			Debug.LogError("Please set the KeyValue that should be used for this TextMesh (" + name + ")");
			return;
		}
		//sets the textField to the corresponding Langauge
		gameObject.GetComponent<TextMesh>().text = 	Language.Get(keyValue);
	}

}
