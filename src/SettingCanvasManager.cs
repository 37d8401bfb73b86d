/*
 * Holds inspector references for a settings canvas; its Awake and Initialize have empty bodies.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingCanvasManager : MonoBehaviour {
    public Scrollbar scrollBar;
    public Image PanelBack;
    public GameObject panel;
    // Use this for initialization
    void Awake () {
    }

    public void Initialize()
    {

    }
	
}
