/*
 * Gives UI events string-based entry points: canvas and scene names are looked up in the managers'
 * dictionaries, and an unknown name throws KeyNotFoundException.
 */
using UnityEngine;

public class ChangeCanvas : MonoBehaviour
{

    // キャンバスの切り替え
    public void SetNextCanvas(string canvas)
    {
        // On the title scene, a request for the result canvas is redirected to the title canvas.
        if(SceneManager.Ins.CurrentScene == Scenes.TitleScene && canvas == "ResultCanvas")
        {
            canvas = "TitleCanvas";
        }
        CanvasManager.Ins.QueueCanvas.Enqueue(CanvasManager.Ins.Str2Enum[canvas]);
    }
    public void SetNextScene(string scene)
    {
        SceneManager.Ins.NextScene = SceneManager.Ins.ScenesStr2Enum[scene];
    }
    //ゲームフィート
    public void showGF()
    {
        AdsManager.Ins.showGF();
    }



}
