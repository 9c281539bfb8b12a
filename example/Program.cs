using System;
using System.IO;
using GameServerStandIn;
using UnityEngine;

// The start: does the engine's part (builds the scenes the game asks for and drives the player
// loop) on a fresh persistentDataPath, so each run is a first launch. Words typed one a line are
// played on the level's tiles; the run ends when the game asks for LevelManager.
Engine.Reset(Path.Combine(Path.GetTempPath(), "wordgame-" + Guid.NewGuid().ToString("N")));
using var server = new GameServer();
server.Start();
LorbeTo.LorbeTo.URL = server.Url;

Scenes level = null;
bool done = false;
Engine.SceneBuilder = name =>
{
    level = null;
    if (name == "level_01")
    {
        level = Scenes.Level();
        return;
    }
    Console.WriteLine($"coins: {PlayerPrefs.GetInt("pcurrentCoin")}  score: {PlayerPrefs.GetInt("pscore")}  pgiftLevel: {PlayerPrefs.GetInt("pgiftLevel")}");
    done = true;
};

Engine.Build(() => Scenes.FirstScene());
bool asked = false;
while (!done)
{
    Engine.Step();
    if (level == null || level.manager.foundJavab.Count == level.manager.javabha.Count || level.manager.javabha.Count == 0) continue;
    if (!asked)
    {
        Console.WriteLine($"level {level.manager.level}: find {level.manager.javabha.Count} words; letters: {string.Join(" ", level.tiles.ConvertAll(t => t.harf))}");
        asked = true;
    }
    Console.Write("word> ");
    string word = Console.ReadLine();
    if (word == null) break;
    if (word.Trim().Length > 0) Console.WriteLine(level.Play(word.Trim()));
}
