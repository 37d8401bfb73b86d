/*
 * Lists the canvases that scene code requests by value, with None first.
 */
using UnityEngine;

public enum Canvases {
    None,
    TitleCanvas,
    MainCanvas,
    ResultCanvas,
    PauseCanvas,
    VoidCanvas,
    NameCanvas,
    RankingCanvas,
    NetWorningCanvas,
    FirstConnectCanvas,
	
}
