/*
 * Player state that DataManager serializes as a whole with BinaryFormatter into PlayerPrefs. The
 * Serializable attribute is what allows that.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
[Serializable]
public class SaveData
{
	public string MyName { get; set; }
	public string Guid { get; set; }
	public int Mustle { get; set; }
	public int CurrentEnemyID { get; set; }
	public int Money { get; set; }
	public DateTime LastDateTime { get; set;}
	public Dictionary<int, int> ItemCount { get; set; }

}
