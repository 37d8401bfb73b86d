/*
 * The head and content tag values of one server reply, filled in by ConnectManager2.GetRes.
 */
using UnityEngine;

public class Res {
	public Res() {
		
	}

	public string head { get; set; }
	public string content { get; set; }
}
