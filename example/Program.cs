// The start: does the host's part that Unity's player would. It registers the scenes, loads
// MainMenu, runs frames, presses New Game as the menu's button would, and in the world that loads
// walks the player forward and jumps, printing what changed.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Example
{
    public static class Program
    {
        public static int Main()
        {
            Scenes.RegisterAll();
            SceneManager.LoadScene("MainMenu");
            EngineLoop.RunFrames(2);
            Console.WriteLine($"Scene: {SceneManager.GetActiveScene().name}");
            Console.WriteLine("Prefs set by the first launch: " + string.Join(", ", PlayerPrefs.All.OrderBy(p => p.Key).Select(p => $"{p.Key}={p.Value}")));

            var menu = UnityEngine.Object.FindObjectOfType<PauseGameScript>();
            menu.NewGameButton();
            EngineLoop.RunFrames(3);
            Console.WriteLine($"New Game pressed -> scene: {SceneManager.GetActiveScene().name}");

            var player = GameObject.FindGameObjectWithTag("Player");
            EngineLoop.RunFrames(30);
            Vector3 before = player.transform.position;
            Console.WriteLine($"Player at {before}");

            Input.SetAxis("Vertical", 1f);
            EngineLoop.RunFrames(60);
            Vector3 walked = player.transform.position;
            Console.WriteLine($"After 1 s of Vertical held: {walked} (moved {Vector3.Distance(before, walked):F2})");

            Input.SetButton("Jump", true);
            float top = walked.y;
            for (int i = 0; i < 30; i++) { EngineLoop.Frame(); top = Math.Max(top, player.transform.position.y); }
            Input.SetButton("Jump", false);
            Input.SetAxis("Vertical", 0f);
            EngineLoop.RunFrames(60);
            Console.WriteLine($"Jump: highest {top:F2}, landed at {player.transform.position}");
            Console.WriteLine($"Scene: {SceneManager.GetActiveScene().name}; script exceptions: {EngineLoop.Exceptions.Count}");
            return 0;
        }
    }
}
