/*
 * Checks DataManager and MeshCombiner on their own: the player saved once and read back after an
 * Engine.Clear restart, tab-separated text assets parsed into rows keyed by id, objects saved and
 * loaded by key, and triangle indices turned into edge pairs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class DataTests : Play {
	[Serializable]
	public class Note {
		public string Text;
		public List<int> Counts;
	}

	[Fact]
	public void ThePlayerIsMadeOnceAndReadBackAfterARestart() {
		DataManager.Initialize();
		SaveData made = DataManager.saveData;
		Assert.Equal(32, made.MyName.Length);
		// Engine.Clear leaves the file at PlayerPrefs.path, so the second Initialize must read the
		// saved player back rather than make a new one.
		Engine.Clear();
		DataManager.Initialize();
		Assert.NotSame(made, DataManager.saveData);
		Assert.Equal(made.Guid, DataManager.saveData.Guid);
		Assert.Equal(made.MyName, DataManager.saveData.MyName);
	}

	[Fact]
	public void TextAssetsAreReadIntoRowsAndObjectsAreSavedAndLoaded() {
		// The text mixes CRLF and LF line ends and has a blank line; the keys 1 and 7 show the
		// blank row is skipped and the first column becomes the int key.
		Resources.Add("TextData/Enemy", new TextAsset("id\tname\r\n1\tshark\r\n\n7\teel\n"));
		Dictionary<int, Dictionary<string, string>> rows = DataManager.ReadCsvToDic("Enemy");
		Assert.Equal(new[] { 1, 7 }, rows.Keys);
		Assert.Equal("eel", rows[7]["name"]);

		DataManager.SaveObject("note", new Note { Text = "hi", Counts = new List<int> { 3, 4 } });
		Note note = DataManager.LoadObject<Note>("note");
		Assert.Equal("hi", note.Text);
		Assert.Equal(new[] { 3, 4 }, note.Counts);
		Assert.Null(DataManager.LoadObject<Note>("missing"));
	}

	[Fact]
	public void MakeIndicesWritesThreeEdgesATriangle() {
		MeshCombiner combiner = new GameObject("Pool", typeof(MeshCombiner)).GetComponent<MeshCombiner>();
		// Each triangle (a, b, c) becomes the edges a-b, b-c, c-a: 0,1,2 gives 0,1,1,2,2,0 and
		// 2,1,3 gives 2,1,1,3,3,2.
		Assert.Equal(new[] { 0, 1, 1, 2, 2, 0, 2, 1, 1, 3, 3, 2 }, combiner.MakeIndices(new[] { 0, 1, 2, 2, 1, 3 }));
	}
}
