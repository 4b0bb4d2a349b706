using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Chạy simulator như Unity player: dựng scene, chạy vòng lặp frame theo thời gian thực đến khi Ctrl+C.
/// </summary>
public static class Program
{
    public static void Main()
    {
        string settingsJson = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "settings.json"));
        SampleScene.Build(settingsJson);

        Console.CancelKeyPress += (sender, e) =>
        {
            e.Cancel = true;
            Application.Quit();
        };
        Player.Run();
    }
}
