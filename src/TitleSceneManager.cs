/*
 * On title entry, shows the first-connect canvas when Root reports no earlier connection, and the
 * title canvas afterwards.
 */
using UnityEngine;

public class TitleSceneManager : SingletonMonoBehaviour<TitleSceneManager> {
    public bool Initialized = false;

    public void Initialize() {
        if(Root.Ins.FirstConnected)
            CanvasManager.Ins.SetNextCanvas(Canvases.TitleCanvas);
        else {
            CanvasManager.Ins.SetNextCanvas(Canvases.FirstConnectCanvas);
            Root.Ins.FirstConnected = true;
        }
        Initialized = true;
    }
}
