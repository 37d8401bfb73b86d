/*
 * Fills the result canvas: the score, in seconds with two decimals, goes into five Text objects,
 * and the estimated rank from getRanking goes into RankText. If the score hasn't been sent yet and
 * a server address is set, a send URL is queued on ConnectManager2, with a message shown when the
 * queue accepts it. If it was already sent, a note about ranking timing is shown instead.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ResultCanvasManager : MonoBehaviour
{
    public Text ScoreText;
    public Text RankText;
    public Text InfoText;
    // Use this for initialization
    void Awake()
    {
        // Without a running main scene there is no score, so the canvas is left unfilled.
        if (!MainSceneManager.Ins)
        {
            return;
        }
        InfoText = transform.FindDeep("InfoText").GetComponent<Text>();
        ScoreText = transform.FindDeep("ScoreText").GetComponent<Text>();
        ScoreText.text = MainSceneManager.Ins.Score.ToString("0.00") + " sec";
        transform.FindDeep("ScoreTextA").GetComponent<Text>().text = ScoreText.text;
        transform.FindDeep("ScoreTextB").GetComponent<Text>().text = ScoreText.text;
        transform.FindDeep("ScoreTextC").GetComponent<Text>().text = ScoreText.text;
        transform.FindDeep("ScoreTextD").GetComponent<Text>().text = ScoreText.text;
        RankText = transform.FindDeep("RankText").GetComponent<Text>();
        RankText.text = getRanking(MainSceneManager.Ins.Score);
        if (MainSceneManager.Ins.ScoreSended)
        {
            string ja = "ランキングデータ更新のタイミングによって実際の順位と表示される順位が異なる場合があります。";
            string en = "Might be different order that is displayed with the actual ranking by the timing of the ranking data update.";
            MessageManager.Ins.SendMessage(ja, en, true);
        }
        else
        {
            if (ConnectManager2.Ins.ServerAdress != null && ConnectManager2.Ins.ServerAdress != string.Empty)
            {
                //サーバーのIPとスコア送信クエリで文字列を生成
                string send_url = ConnectManager2.Ins.ServerAdress + HttpQuery.Ins.sendScore(DataManager.saveData.MyName, MainSceneManager.Ins.Score.ToString("0.00"));
                if (ConnectManager2.Ins.SetAddQueue(send_url))
                {
                    string ja = "送信しました。しばらくお待ち下さい。";
                    string en = "Has been sent. Please wait.";
                    MessageManager.Ins.SendMessage(ja, en, false);
                }
            }

        }
 
    }


    public string getRanking(float score)
    {
        Dictionary<int,Ranking> Source;
        Source = new Dictionary<int, Ranking>(ConnectManager2.Ins.LatestRanking);
        if (Source.Count > 0)
        {
            int rank = 100000;
            int lastRank = 0;
            foreach (var item in Source)
            {
                lastRank = item.Key;
                // Keeps the smallest rank whose score the player matches or beats. With {1: 90, 2:
                // 60, 3: 30}, a score of 45 gives rank 3 and a score of 100 gives rank 1. A score
                // of 20 beats none, so the rank becomes the last enumerated key plus one, 4.
                if (item.Key < rank)
                {
                    if (score >= item.Value.Score)
                    {
                        rank = item.Key;
                    }
                }
            }


            if (rank == 100000)
            {
                rank = lastRank + 1;
            }

            if (Root.Ins.Language == SystemLanguage.Japanese)
            {
                return  rank.ToString() + " 位";
            }
            else
            {
                return "Rank " + rank.ToString();
            }
        }
        else
        {
            // An empty ranking yields this fixed text in either language.
            return "Net work error";
        }

    }

    // Update is called once per frame
    void Update()
    {

    }


}
