/*
 * Switches between scenes, each a prefab from Resources instantiated as one object tagged Scene.
 * Initialize must run first: it builds the name map and prefabs, then adopts a Scene object
 * already placed or starts the title scene. Other code calls SetNextScene; Update starts
 * ChangeScene, which waits for the void canvas, replaces the scene object and runs that scene
 * manager's Initialize.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public enum Scenes {
    None,
    MainScene,
    TitleScene,
}

public class SceneManager : SingletonMonoBehaviour<SceneManager> {
    public Dictionary<string, Scenes> ScenesStr2Enum;
    public Dictionary<Scenes, GameObject> scenesPrefabs;

    public bool Changing;
    public Scenes NextScene = Scenes.None;
    public Scenes CurrentScene = Scenes.None;
    public GameObject CurrentSceneObject;

    public bool firstDone;
    public bool Initialized;

    public void Initialize() {
        ScenesStr2Enum = new Dictionary<string, Scenes>();
        scenesPrefabs = new Dictionary<Scenes, GameObject>();
        // Every enum value, None included, gets an entry; the path is Scene/ plus the value's
        // name, so prefab names must match it.
        foreach (Scenes scene in Enum.GetValues(typeof(Scenes))) {
            ScenesStr2Enum[scene.ToString()] = scene;
            scenesPrefabs[scene] = Resources.Load("Scene/" + scene.ToString()) as GameObject;
        }
        //シーンがない時
        if(GameObject.FindGameObjectsWithTag("Scene").Length == 0) {
            NextScene = Scenes.TitleScene;
            // ChangeScene clears NextScene before its first yield, so Update will not start a
            // second change for this request.
            StartCoroutine(ChangeScene(NextScene));
        //シーンがある時
        } else if(GameObject.FindGameObjectsWithTag("Scene").Length == 1) {
            CurrentSceneObject = GameObject.FindGameObjectWithTag("Scene");
            // A placed scene object's name must equal a Scenes name exactly, or this lookup
            // throws.
            CurrentScene = ScenesStr2Enum[CurrentSceneObject.name];
            NextScene = Scenes.None;
            InitializeAtScene(CurrentScene); 
        } else {
            Debug.LogError("Sceneタグが2個以上あるからエラー！");
        }
        Initialized = true;
    }

    public void SetNextScene(Scenes scene) {
        NextScene = scene;
    }

	void Update () {
        // Requests made while Changing is set wait here until the current change ends.
        if(NextScene != Scenes.None && !Changing) {
            Changing = true;
            StartCoroutine(ChangeScene(NextScene));
        }
    }

    IEnumerator ChangeScene(Scenes scene) {
        NextScene = Scenes.None;
        
        //Voidキャンバスになるまで待つ
        CanvasManager.Ins.QueueCanvas.Enqueue(Canvases.VoidCanvas);
        while(CanvasManager.Ins.CurrentCanvas != Canvases.VoidCanvas) {
            yield return new WaitForSeconds(0.1f);
        }

        //シーンオブジェクトを削除して、終わるまで待つ
        if(CurrentSceneObject != null) {
            Destroy(CurrentSceneObject);
            // Destroy takes effect later in the frame, and the reference compares equal to null
            // only after that, so this waits at least one frame.
            while(CurrentSceneObject != null) {
                yield return null;
            }
        }

        //作ってやる
        CurrentSceneObject = Instantiate(scenesPrefabs[scene], Vector3.zero, Quaternion.identity) as GameObject;
        InitializeAtScene(scene);

        //シーン、表示切替フラグまとめぽ
        CurrentScene = scene;
        Changing = false;
        firstDone = true;
    }

    void InitializeAtScene(Scenes scene) {
        if (scene == Scenes.TitleScene) {
            CurrentSceneObject.GetComponent<TitleSceneManager>().Initialize();
        }
        if (scene == Scenes.MainScene) {
            CurrentSceneObject.GetComponent<MainSceneManager>().Initialize();
        }
    }

}
