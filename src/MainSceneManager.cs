/*
 * Runs the game loop. While unpaused, Score counts seconds survived and ManPosY sinks 0.5 units
 * per second; taps raise power, and SetPos lifts the man by power times Fatigue, capped at 0.
 * Power drains 0.4 per second and Fatigue decays toward a 0.008 floor, so lift weakens over time.
 * When ManPosY drops below -2.2, the result canvas is queued once. ManManager reads power, Fatigue
 * and ManPosY to drive the visible man.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainSceneManager : SingletonMonoBehaviour<MainSceneManager> {
    public bool Initialized;
    public float ManPosY;
    public float power;
    public float Fatigue = 0.2f;
    public int TapBank;
    public float Score { get; set; }
    public bool ScoreSended { get; set; }
    public bool Started { get; set; }
    public ManManager Man;

    public bool ReadyClicked;
    public bool ResultLoaded;

    public void Initialize()
    {
        Started = false;
        CanvasManager.Ins.SetNextCanvas(Canvases.MainCanvas);

        Man = GameObject.Find("Man").GetComponent<ManManager>();


        Initialized = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (Root.Ins.Pouse)
        {
            return;
        }

        if (true)
        {
            Score += Time.deltaTime;
            ManPosY -= 0.5f * Time.deltaTime;
            // Checked before this frame's lift. ResultLoaded keeps the request from being queued
            // again on every later frame below the line.
            if (ManPosY < -2.2f && !ResultLoaded)
            {
                audio.volume = 0.1f;
                CanvasManager.Ins.SetNextCanvas(Canvases.ResultCanvas);
                ResultLoaded = true;
            }

            float DecreasedFatigue;
            if (Fatigue > 0.1f)
            {
                // A Lerp toward 0 removes the fraction 0.15 × deltaTime per frame, so at 60 fps a
                // Fatigue of 0.2 becomes about 0.1995. Lower bands decay more slowly, and at 0.02
                // or below Fatigue drops straight to the 0.008 floor.
                DecreasedFatigue = Mathf.Lerp(Fatigue, 0, 0.15f * Time.deltaTime);
            }
            else if (Fatigue > 0.05f)
            {
                DecreasedFatigue = Mathf.Lerp(Fatigue, 0, 0.11f * Time.deltaTime);
            }
            else if (Fatigue > 0.04f)
            {
                DecreasedFatigue = Mathf.Lerp(Fatigue, 0, 0.09f * Time.deltaTime);
            }
            else if (Fatigue > 0.03f)
            {
                DecreasedFatigue = Mathf.Lerp(Fatigue, 0, 0.07f * Time.deltaTime);
            }
            else if (Fatigue > 0.02f)
            {
                DecreasedFatigue = Mathf.Lerp(Fatigue, 0, 0.05f * Time.deltaTime);
            }
            else
            {
                DecreasedFatigue = 0;
            }
            Fatigue = DecreasedFatigue;
            if (Fatigue < 0.008f)
                Fatigue = 0.008f;
            SetPos();
            power -= 0.4f * Time.deltaTime;
            if (power < 0f)
            {
                power = 0f;
            }
        }
    }
    public void SetPos()
    {
        // Lift per 1/60 second is power times fatigue, whatever the frame rate; 0 is the surface
        // ceiling.
        ManPosY += power * Fatigue * Time.deltaTime * 60;
        if (ManPosY > 0)
        {
            ManPosY = 0;
        }
    }
    public void Tap()
    {
        // Higher power gives smaller gains: from 0 a tap adds 0.03, above 0.8 only 0.008, and
        // power never exceeds 1.
        if (power > 0.8f)
        {
            power += 0.008f;
        }
        else if (power > 0.7f)
        {
            power += 0.01f;

        }
        else if (power > 0.4f)
        {
            power += 0.02f;
        }
        else if (power > 0.2f)
        {
            power += 0.025f;
        }
        else
        {
            power += 0.03f;
        }
        if (power > 1)
        {
            power = 1;
        }
    }
    public void SetPower(float _power)
    {
        // A zero argument is ignored, leaving power unchanged.
        if (_power == 0)
            return;
        power = _power;
    }



}
