/*
 * Shows the latest ranking as scrollable text. Start turns each entry into one numbered row of
 * AllText, or shows a could-not-get message if there are none. RankingProcess then builds
 * overlapping packs: each is a full-length text with only a 45-row window filled and blank rows
 * elsewhere, yielding every 20 rows while Update shows progress. Once Initialized, Update maps the
 * scroll bar to a row and calls setTextPack to switch packs when that row leaves the current
 * pack's range.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine.UI;

public class RankingCanvasManager : MonoBehaviour
{
    public Text RankingText;
    public Scrollbar scrollBar;
    private Dictionary<int, string> AllText = new Dictionary<int, string>();
    private Dictionary<int, string> Pack20 = new Dictionary<int, string>();
    /// <summary>
    /// Pack spacing in rows; each pack's key is its first row plus twice this value.
    /// </summary>
    private int offset = 15;
    public int currentPackKey;    
    public bool Initialized;
    public int line;
    public int adjustmentCount;
    public int adjustmentPercent;
    public bool firstSeScrollPos;

	// Use this for initialization
	void  Start (){
        RankingText = transform.FindDeep("RankingText").GetComponent<Text>();
        scrollBar = transform.FindDeep("Scrollbar").GetComponent<Scrollbar>();

        //ネット環境がないときは、前回取得したランキングを表示する。
        if (ConnectManager2.Ins.LatestRanking.Count() > 0)
        {
            // Enumerates a copy of the dictionary, so changes to LatestRanking during the loop
            // can't disturb it.
            Dictionary<int, Ranking> Source = new Dictionary<int, Ranking>(ConnectManager2.Ins.LatestRanking);
            foreach (KeyValuePair<int, Ranking> item in Source)
            {
                string text = string.Empty;
                if (Root.Ins.Language == SystemLanguage.Japanese)
                {
                    text = line.ToString() + "| " + item.Key.ToString("0") + "位" + "\t"
                    + item.Value.Score.ToString("0.00") + "秒" + "\t"
                    + item.Value.Name;
                }
                else
                {

                    text = line.ToString() + "| Rank " + item.Key.ToString("0") + "\t"
                    + item.Value.Score.ToString("0.00") + "sec" + "\t"
                    + item.Value.Name;

                }
                AllText[line] = text;
                line++;
            }

            StartCoroutine(RankingProcess());
        }
        else
        {
            if (Root.Ins.Language == SystemLanguage.Japanese)
            {
                RankingText.text = "取得できませんでした。";
            }
            else
            {
                RankingText.text = "Could not get data.";
            }
            float sizeX = RankingText.rectTransform.sizeDelta.x;
            float preferredHeight = RankingText.preferredHeight;
            RankingText.rectTransform.sizeDelta = new Vector2(sizeX, preferredHeight);
            scrollBar.value = 1;
            Initialized = true;
        }
     
        
	 
	}
    public IEnumerator RankingProcess()
    {
        List<int> Pack20Keys = new List<int>();
        // With 50 rows, i runs 0, 15, 30, 45, giving keys 30, 45, 60 and 75. Key 30 fills rows
        // 0–44 and key 45 fills rows 15–59, so neighbouring packs overlap by 30 rows.
        for (int i = 0; i <= line; i += offset)
        {
            Pack20[i + offset * 2] = string.Empty;
            Pack20Keys.Add(i + offset * 2);
        }
        for (int j = 0; j < line; j++)
        {
            adjustmentCount++;
            adjustmentPercent = (int)(((float)adjustmentCount / line) * 100f);
            //1フレーム何行か
            if(j % 20 ==0 )
                yield return 0;

            // Every pack gets one line per row, filled or empty, so all packs have the same height
            // and each row sits at the same place in every pack.
            foreach (var key in Pack20Keys)
            {
                    if (key - (offset*2) <= j && key + offset > j)
                        Pack20[key] += AllText[j] + "\n";
                    else
                        Pack20[key] += "\n";
            }
        }
        
        RankingText.text = Pack20.First().Value;
        currentPackKey = Pack20.First().Key;

        //ランキング文の高さ調整
        float sizeX =  RankingText.rectTransform.sizeDelta.x;
        float preferredHeight = RankingText.preferredHeight;
        // Sizes the Text to its full content height so the scroll range covers every row.
        RankingText.rectTransform.sizeDelta = new Vector2(sizeX, preferredHeight);
        scrollBar.value = 1;
        Initialized = true;

        yield return 0;

    }
 
	// Update is called once per frame
	void  Update (){

        if (!Initialized)
        {
            RankingText.text = "調整中 " + adjustmentPercent.ToString() + "%";
            return;
        }
        if (!firstSeScrollPos)
        {
            scrollBar.value = 1;
            firstSeScrollPos = true;
        }
        // A scroll value of 1 is the top, giving row 0; a value of 0 gives AllText.Count. With 50
        // rows and pack 30 shown, a value of 0.3 gives row 35, past 30, so setTextPack(35) picks
        // key 45. Scrolling back to row 20, below 45 − 15, picks key 30 again.
        float currentLine = (AllText.Count) * (1-scrollBar.value) ;

        if (currentLine > currentPackKey)
        {
            setTextPack((int)currentLine);
        }
        else if (currentLine < currentPackKey - offset)
        {
            setTextPack((int)currentLine);
        }
	}

    /// <summary>
    /// Picks a pack whose key lies in [curLine, curLine+15), curLine being at least 16 so that the
    /// top lines take the first pack, keyed at 30; with several matches the last one enumerated
    /// wins.
    /// </summary>
    public void setTextPack(int curLine)
    {
        curLine = Math.Max(curLine, offset + 1);
        foreach (var item in Pack20)
        {
            if (item.Key >= curLine && item.Key < (curLine + offset))
            {
                RankingText.text = item.Value;
                currentPackKey = item.Key;
            }
        }
    }
}
