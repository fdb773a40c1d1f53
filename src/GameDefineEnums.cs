/*
 * Enumerations naming the game's screens and the three languages its text comes in.
 */
using UnityEngine;

public enum GameScene
{
    kInMenu     = 0,
    kInSelect   = 1,
    kInGame     = 2,
    kInRank     = 3,
    kInGameOver = 4,
}

public enum GameLauguage
{
    kEnglish    = 0,
    kChina      = 1,
    kTaiwan     = 2,
}
