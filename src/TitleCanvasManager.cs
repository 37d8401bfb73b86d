/*
 * Links the title canvas's language toggle to Root.Ins.Language, with the toggle on for English.
 * It can also replace the saved user GUID and name.
 */
using UnityEngine;
using UnityEngine.UI;

public class TitleCanvasManager : MonoBehaviour
{
    Toggle toggleLanguage;
    // Use this for initialization
    void Start()
    {
        toggleLanguage = transform.FindDeep("ToggleLanguage").GetComponent<Toggle>();
        toggleLanguage.isOn = Root.Ins.Language != SystemLanguage.Japanese;
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void SetLanguage(bool En)
    {
        if (!Root.Ins)
        {
            return;
        }
        if (En)
        {
            Root.Ins.Language = SystemLanguage.English;
        }
        else
        {
            Root.Ins.Language = SystemLanguage.Japanese;
        }
    }

    //GUIDを削除して再作成、ユーザー名はGUIDと同じ初期値
    public void GuidClear()
    {
        // The name is the GUID text with its dashes removed. The new values are saved before the
        // Guid is shown.
        DataManager.saveData.MyName = MakeGUID.Make().guid.Replace("-", string.Empty);
        DataManager.saveData.Guid = MakeGUID.Make().guid;
        DataManager.Save();
        string ja = "New GUID : " + DataManager.saveData.Guid;
        string en = "";
        MessageManager.Ins.SendMessage(ja, en, true);
    }
}
