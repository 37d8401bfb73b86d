/*
 * Fills the attached UI Text once, in Awake: with JpStr and the optional JpSize when the language
 * in Root.Ins is Japanese, else with EnStr. A later language change doesn't update it.
 */
using UnityEngine;

public class LocalizeText : MonoBehaviour {
    public int JpSize;
    public string EnStr = "English";
    public string JpStr = "Japanese";
	// Use this for initialization
	void Awake ()
    {
        if (Root.Ins.Language == SystemLanguage.Japanese)
        {
            GetComponent<UnityEngine.UI.Text>().text = JpStr;
            if(JpSize != 0)
                GetComponent<UnityEngine.UI.Text>().fontSize = JpSize;
        }
        else
        {
            GetComponent<UnityEngine.UI.Text>().text = EnStr;
        }
	}
}
