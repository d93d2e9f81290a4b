// Stand-in for the Unity player: boots the game and reads commands from standard input, one a line.
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        GameHost.Boot();
        string line;
        while ((line = Console.ReadLine()) != null && GameHost.Execute(line, Console.Out))
        {
        }
        EngineHost.DisableScene();
    }
}
