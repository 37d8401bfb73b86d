/*
 * Decides at random whether an interstitial ad appears and from which network. Awake sets percent
 * weights by platform and, on Android, by the language in Root.Ins. showIS draws one number in
 * 0–100 and treats the Nend, GameFeat and Admob weights as consecutive bands, so their sum is the
 * chance that any ad is shown. CanvasManager calls showIS on some canvas changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class AdsManager : SingletonMonoBehaviour<AdsManager>
{
    public bool PrOnOff;
    public Dictionary<string, int> ISrate = new Dictionary<string, int>();


    public string Nend = "Nend";
    public string GameFeat = "GameFeat";
    public string Admob = "Admob";

    void Awake()
    {
        // Platforms other than Android and iPhone, the editor included, keep every weight at 0, so
        // showIS shows nothing there.
        PrOnOff = false;

        //何回に一回Nend広告が欲しいか
        ISrate[Nend] = 0;
        ISrate[GameFeat] = 0; 
        ISrate[Admob] = 0;
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Root.Ins.Language == SystemLanguage.Japanese)
            {
                PrOnOff = true;
                ISrate[Nend] = 20;
                ISrate[GameFeat] = 20;
                ISrate[Admob] = 0;
            }
            else
            {
                PrOnOff = true;
                ISrate[Nend] = 2;
                ISrate[GameFeat] = 2;
                ISrate[Admob] = 45;
            }
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            PrOnOff = false;
            ISrate[Nend] = 15;
            ISrate[GameFeat] = 0;
            ISrate[Admob] = 0;
        }
        
    }


    public void showIS()
    {
        // Random.value lies in [0,1], so ran is in [0,100]. With the Android non-Japanese weights
        // 2, 2 and 45: ran below 2 picks Nend, 2 to under 4 picks GameFeat, 4 to under 49 picks
        // Admob, and 49 or more shows nothing.
        float ran = UnityEngine.Random.value * 100;
        if (ISrate[Nend] > ran && ISrate[Nend] != 0)
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
            }
            if (Application.platform == RuntimePlatform.Android)
            {
                NendAdInterstitial.Instance.Show();
            }
        }
        else if (ISrate[Nend] + ISrate[GameFeat] > ran && ISrate[GameFeat] != 0)
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
            }
            if (Application.platform == RuntimePlatform.Android)
            {
                GetComponent<GameFeatObserverA>().loadPoupGF();
            }
        }
        else if (ISrate[Nend] + ISrate[GameFeat] + ISrate[Admob] > ran && ISrate[Admob] != 0)
        {
            GetComponent<GoogleMobileAdsDemoScript>().ShowInterstitial();
        }
    }
    public void showGForAP()
    {
    }
    public void showGF()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            GetComponent<GameFeatObserverA>().loadGF();
        }
    }


    public void showAP()
    {

    }

}
