/*
 * Swaps UI canvases one at a time. Initialize maps every Canvases value to its name and to a
 * prefab under Resources/Canvas, then adopts the single scene object tagged Canvas as the current
 * canvas. Callers queue requests, and Update acts only on the newest: it sets the global pause
 * flag and may show an ad. It then either instantiates the first canvas directly or runs
 * ChangeCanvase, which slides the new MainPanel in and the old one out, then destroys the old
 * canvas. Changing stays true for the whole swap, so requests queued meanwhile wait for the next
 * one.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Collections;

public class CanvasManager :SingletonMonoBehaviour<CanvasManager> {

    //今のキャンバスのenum
    public Canvases CurrentCanvas;
    //次のキャンバスのenum
    public Canvases NextCanvas;
    //enumの文字列辞書
    public Dictionary<string ,Canvases> Str2Enum = new Dictionary<string,Canvases>();
    //enumキャンバスの辞書
    public Dictionary<Canvases, GameObject> CanvasObject = new Dictionary<Canvases,GameObject>();
    //現在のキャンバスオブジェクト
    public GameObject CurrentCanvasObject;
    //次のキャンバスオブジェクト
    public GameObject NextCanvasObject;
    //キャンバスを変更中かどうか
    public bool Changing;
    /// <summary>
    /// Pending canvas requests. Update drains all of them at once and acts only on the last, so
    /// earlier ones are dropped.
    /// </summary>
    public Queue<Canvases> QueueCanvas = new Queue<Canvases>();

    public void Initialize()
    {
        //辞書にデータを記録
        foreach (Canvases item in Enum.GetValues(typeof(Canvases)))
        {
            Str2Enum[item.ToString()] = item;
            CanvasObject[item] = Resources.Load("Canvas/" + item.ToString()) as GameObject;
        }


        if (GameObject.FindGameObjectsWithTag("Canvas").Length == 0)
        {
            Debug.LogError("Canvasタグがないからエラー！");
        }
        else if (GameObject.FindGameObjectsWithTag("Canvas").Length == 1)
        {
            CurrentCanvasObject = GameObject.FindGameObjectWithTag("Canvas");
            // The tagged object's name must equal a Canvases member name exactly, or the
            // dictionary lookup throws KeyNotFoundException.
            CurrentCanvas = Str2Enum[CurrentCanvasObject.name];
        }
        else
        {
            Debug.LogError("Canvasタグが2個以上あるからエラー！");
        }
    }

    /// <summary>
    /// 次のキャンバスを登録する。
    /// </summary>
    /// <param name="canvas">次のキャンバスの名前</param>
    public void SetNextCanvas(string canvas)
    {
        // Throws KeyNotFoundException for a name that isn't a Canvases member, and works only
        // after Initialize has filled Str2Enum.
        QueueCanvas.Enqueue(Str2Enum[canvas]);
    }
    public void SetNextCanvas(Canvases canvas)
    {
        QueueCanvas.Enqueue(canvas);
    }



    void Update()
    {
        if(QueueCanvas.Count > 0 && !Changing)
        {
            Changing = true;
            while(QueueCanvas.Count != 0)
            {
                NextCanvas = QueueCanvas.Dequeue();
            }

            //次のキャンバスが同じならキャンセル
            if (NextCanvas == CurrentCanvas)
            {
                Debug.Log(NextCanvas.ToString());
                NextCanvas = Canvases.None;
                Changing = false;
                return;
            }

            // && binds tighter than ||, so an ad is tried when going from Main to Result, or on
            // any change to VoidCanvas.
            if (NextCanvas == Canvases.ResultCanvas && CurrentCanvas == Canvases.MainCanvas || NextCanvas == Canvases.VoidCanvas)
            {
                //アド出して消すように(Pause以外で)
                AdsManager.Ins.showIS();
            }

            // The pause flag stops the CameraRotate, MainSceneManager and ManManager updates.
            // VoidCanvas pauses only inside MainScene.
            if (NextCanvas == Canvases.PauseCanvas || NextCanvas == Canvases.ResultCanvas || NextCanvas == Canvases.RankingCanvas || (NextCanvas == Canvases.VoidCanvas && SceneManager.Ins.CurrentScene == Scenes.MainScene))
            {
                Root.Ins.Pouse = true;
            }
            else
            {
                Root.Ins.Pouse = false;
            }

            // With no current canvas there is nothing to slide out, so the next canvas is created
            // in place and Changing is cleared in the same frame.
            if (CurrentCanvas == Canvases.None)
            {
                //最初に起動した時だけここを読む
                //次のキャンバスを用意する（インスタンス化）
                //gameobjectにキャストしてからインスタンス化（インスタンス化した時点でSOため、ダウンキャスト)
                Canvas canvas = (GameObject.Instantiate(CanvasObject[NextCanvas]) as GameObject).GetComponent<Canvas>();
                //gameobjectを取得する（ダウンキャストしたCanvasが不用のためgameobject）
                CurrentCanvasObject = canvas.gameObject;
                //今のenumを更新（これが一番重要）
                CurrentCanvas = NextCanvas;
                //次のリセット
                NextCanvas = Canvases.None;

                Changing = false;
            }
            else
            {
                StartCoroutine(ChangeCanvase());
            }
        }

    }


    public IEnumerator ChangeCanvase()
    {
        // offsetX, the current canvas's x, is both the target x for the new MainPanel and the
        // slide distance; the new panel starts mirrored at -offsetX. For offsetX 5, the new panel
        // moves from -5 to 5, while the old one, kept at newPosX + 10, moves from 5 to 15.
        float offsetX = CurrentCanvasObject.transform.position.x;
        //今のゲームオブジェクト
        Canvas current = CurrentCanvasObject.GetComponent<Canvas>();
        //今のゲームオブジェクト
        var currentMainPanel = current.transform.FindDeep("MainPanel", false);
        //今のゲームオブジェクト
        UnityEngine.UI.Image imgC = currentMainPanel.GetComponent<UnityEngine.UI.Image>();

        //次のキャンバスを用意する（インスタンス化）
        //gameobjectにキャストしてからインスタンス化（インスタンス化した時点でSOため、ダウンキャスト)
        Canvas next = (GameObject.Instantiate(CanvasObject[NextCanvas]) as GameObject).GetComponent<Canvas>();
        //次のゲームオブジェクト
        var nextMainPanel = next.transform.FindDeep("MainPanel",false);
        //次のゲームオブジェクト
        UnityEngine.UI.Image imgN = nextMainPanel.GetComponent<UnityEngine.UI.Image>();
        nextMainPanel.transform.SetPositionX(offsetX * -1);
        //アンカーの開始位置の決定
        float lerp = 0;
        while (true)
        {
            //初期化
            Color colorC = imgC.color;
            Color colorN = imgN.color;
            // Each frame lerp grows by 0.7 × deltaTime, and the panel moves that fraction of the
            // remaining gap from where it now stands. This gives an ease-out that ends within
            // about 1.43 seconds (1 / 0.7).
            float posX = nextMainPanel.transform.position.x;
            //フレームレートに応じて、補間する割合を変更
            lerp += Time.deltaTime * 0.7f;
            // Snaps to the end once within 0.1 units, so the slide doesn't crawl through its last
            // tiny steps.
            if (Mathf.Abs(posX - offsetX) < 0.1f)
            {
                lerp = 1.0f;
            }
            //mathf.Lerpは線形補間。
            float newPosX = Mathf.Lerp(posX, offsetX, lerp);
            nextMainPanel.transform.SetPositionX(newPosX);
            currentMainPanel.transform.SetPositionX(newPosX + offsetX * 2);

            // rate runs from -1 at the start to 1 at the end. Only VoidCanvas panels fade: the
            // outgoing one to alpha 0 and the incoming one up to alpha 1.
            float rate = newPosX / offsetX;

            if (CurrentCanvas == Canvases.VoidCanvas)
            {
                colorC.a = 1.0f - rate;
                imgC.color = colorC;
            }
            if (NextCanvas == Canvases.VoidCanvas)
            {
                colorN.a = rate;
                imgN.color = colorN;
            }

            yield return 0;
            // The break comes after the yield, so the final position is rendered for one frame
            // before the old canvas is destroyed.
            if (lerp >= 1.0f)
            {
                break;
            }
        }

        Destroy(current.gameObject);
        CurrentCanvasObject = next.gameObject;
        //今のenumを更新（これが一番重要）
        CurrentCanvas = NextCanvas;
        //次のリセット
        NextCanvas = Canvases.None;

        Changing = false;

    }
    void Start()
    {

    }
}
