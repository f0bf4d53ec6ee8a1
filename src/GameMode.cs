/*
 * Game modes, each with its own played-games counter and last level in GameCounts.
 */
using UnityEngine;

public enum GameMode
{
    Classic,
    Soccer,
    Puzzle
}
