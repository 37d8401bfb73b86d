/*
 * One ranking row, parsed by RankingResponseProcess from a bracketed rank, name and score entry.
 */
using UnityEngine;

public class Ranking {

	public int Rank { get; set; }

	public float Score { get; set; }

	public string Name { get; set; }
}
