/*
 * Pops up each ranking position the running score overtakes. SetRanking copies the rank-to-score
 * pairs and keeps in RankingRunTime those still above the current score. Every interval seconds,
 * Update finds the best rank now passed, queues it, and removes that rank and all lower ones. When
 * nothing is showing, showRank flips a panel into view with the newest queued rank, holds it, then
 * flips it away.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class RankingManager : MonoBehaviour
{
    public float elapsed;
    public bool Showing;
    public Text rankText;
    public Image rankTextBgImage;
    public float interval = 0.5f;
    public Dictionary<int, float> RankingData = new Dictionary<int, float>();
    public Dictionary<int, float> RankingRunTime = new Dictionary<int, float>();
    public Queue<string> ShowRankingQueue = new Queue<string>();

    public void Awake()
    {
        rankText = transform.FindDeep("RankText").GetComponent<Text>();
        rankTextBgImage = transform.FindDeep("RankTextBgImage").GetComponent<Image>();
        // Starts edge-on (90° about X), so the panel stays hidden until showRank turns it to 0.
        rankTextBgImage.transform.Rotate(90, 0, 0);
        SetRanking(ConnectManager2.Ins.LatestRanking);
    }

    public void SetRanking(Dictionary<int, Ranking> latestRanking)
    {
        if (latestRanking.Count == 0)
        {
            return;
        }
        Dictionary<int, float> scores = new Dictionary<int, float>();
        foreach (var item in latestRanking)
        {
            scores[item.Key] = item.Value.Score;
        }
        RankingData = new Dictionary<int, float>(scores);
        if (MainSceneManager.Ins != null)
        {
            InitializeRunTime(MainSceneManager.Ins.Score);
        }
        else
        {
            InitializeRunTime(0);
        }
    }

    /// <summary>
    /// Stops at the first score not above now, so the copy relies on entries being enumerated best
    /// rank first, with falling scores.
    /// </summary>
    public void InitializeRunTime(float now = 0)
    {
        RankingRunTime = new Dictionary<int, float>();
        foreach (var item in RankingData)
        {
            if (item.Value > now)
            {
                RankingRunTime[item.Key] = item.Value;
            }
            else
            {
                break;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        elapsed += Time.deltaTime;
        if (interval < elapsed)
        {
            elapsed = 0;
            if (RankingRunTime.Count < 1)
            {
                return;
            }
            float now = MainSceneManager.Ins != null ? MainSceneManager.Ins.Score : 0f;

            //抜いた順位があるかどうか
            bool passed = false;
            foreach (var item in RankingRunTime)
            {
                if (item.Value < now)
                {
                    passed = true;
                }
            }

            //抜いた中で一番上の順位
            float bestScore = 0;
            int passedRank = -1;
            if (passed)
            {
                foreach (var item in RankingRunTime)
                {
                    // The highest passed score marks the best rank overtaken. With RankingRunTime
                    // {1: 90, 2: 60, 3: 30} and now 65, ranks 2 and 3 are passed, rank 2 is
                    // queued, and keys 2 and 3 are removed, leaving rank 1 as the next target.
                    // Scores of 0 or less are never picked.
                    if (item.Value < now && item.Value > bestScore)
                    {
                        bestScore = item.Value;
                        passedRank = item.Key;
                    }
                }
            }

            if (passedRank != -1)
            {
                ShowRankingQueue.Enqueue(passedRank.ToString());
                List<int> removeKeys = new List<int>();
                foreach (var item in RankingRunTime)
                {
                    if (item.Key >= passedRank)
                    {
                        removeKeys.Add(item.Key);
                    }
                }
                foreach (var key in removeKeys)
                {
                    RankingRunTime.Remove(key);
                }
            }
        }

        // When idle, only the newest queued rank is shown; older ones are dropped.
        if (!Showing && ShowRankingQueue.Count > 0)
        {
            //最新の順位だけ表示する
            while (ShowRankingQueue.Count > 1)
            {
                ShowRankingQueue.Dequeue();
            }
            StartCoroutine(showRank(ShowRankingQueue.Dequeue()));
        }
    }

    IEnumerator showRank(string ranking)
    {
        Showing = true;
        rankText.text = ranking;
        // f grows by 5 × deltaTime, so each flip takes about 0.2 seconds.
        for (float f = 0; f < 1; f += Time.deltaTime * 5)
        {
            yield return 0;
            rankTextBgImage.transform.SetEulerAnglesX(90 - f * 90);
        }
        rankTextBgImage.transform.SetEulerAnglesX(0);

        // Holds for up to 2 seconds (20 × 0.1 s), ending early if another rank is queued.
        for (int i = 0; i < 20; i++)
        {
            if (ShowRankingQueue.Count != 0)
            {
                break;
            }
            yield return new WaitForSeconds(0.1f);
        }

        for (float f = 0; f < 1; f += Time.deltaTime * 5)
        {
            yield return 0;
            rankTextBgImage.transform.SetEulerAnglesX(f * 90);
        }
        rankTextBgImage.transform.SetEulerAnglesX(90);
        Showing = false;
    }
}
