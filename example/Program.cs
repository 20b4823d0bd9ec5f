using System;
using UnityEngine;

/// <summary>
/// The host's part: loads the scene, then reads the user's commands, one a line, until the input
/// ends or the game quits.
/// </summary>
public static class Program
{
    public static void Main()
    {
        var scene = new GameScene();
        Engine.RunFrame(GameScene.FrameLength);
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            scene.Command(line);
        }
    }
}
