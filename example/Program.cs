/*
 * Builds the scene named by the first argument through Scenes, then drives EngineHost.Frame in a
 * loop and prints what changes on the console. The match run ends when a level load is requested,
 * or returns 1 at the frame cap. The analytics run steers the paddle axis, raises the target and
 * floor collisions itself from the ball's height, and stops once the ball is destroyed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: does the engine's part for a scene of the game (sets it up, runs frames, feeds the
/// devices) and prints what a player would see. `analytics` runs the analytics example scene;
/// otherwise the match, the human playing `white` (the default) or `black`.
/// </summary>
public static class Program
{
    const int FrameCap = 200000;

    public static int Main(string[] args)
    {
        string scene = args.Length > 0 ? args[0] : "white";
        // Any argument other than "analytics" or "black" gives a white match.
        return scene == "analytics" ? RunAnalytics() : RunMatch(scene != "black");
    }

    static int RunMatch(bool playerIsWhite)
    {
        // Set before Scenes.Match, whose Load wakes the Game.
        Game.playerIsWhite = playerIsWhite;
        Console.WriteLine("You play " + (playerIsWhite ? "white (left)" : "black (right)") + "; the AI plays the other side.");
        Game game = Scenes.Match();
        EngineHost.Broadcast("OnLevelWasLoaded", 1);
        string score = null, result = null;
        // A negative requestedLevel means no level load has been asked for yet.
        for (int frame = 0; Application.requestedLevel < 0; frame++)
        {
            if (frame == FrameCap)
            {
                Console.WriteLine("Frame cap of " + FrameCap + " hit before the match ended.");
                return 1;
            }
            EngineHost.Frame();
            Show("score", game.score, ref score);
            Show("result", game.result, ref result);
        }
        Console.WriteLine(Stamp() + "Application.LoadLevel(" + Application.requestedLevel + ")");
        return 0;
    }

    /// <summary>
    /// Prints a text when what shows of it on screen changes.
    /// </summary>
    static void Show(string label, Text text, ref string shown)
    {
        // Hidden text counts as null, so the same text is printed again when it reappears.
        string now = text.gameObject.activeInHierarchy ? text.text : null;
        if (now != shown && now != null)
            Console.WriteLine(Stamp() + label + ": " + now.Replace(Environment.NewLine, " / "));
        shown = now;
    }

    static string Stamp() => string.Format("[{0,6:F2}s] ", Time.time);

    static int RunAnalytics()
    {
        var scene = Scenes.Analytics();
        Renderer target = scene.target.GetComponent<Renderer>();
        Color colour = default(Color);
        bool targetHit = false;
        for (int frame = 0; scene.ball; frame++)
        {
            // The axis is held at 1 for the first two seconds of game time, then at -1.
            Input.axes["Horizontal"] = Time.time < 2 ? 1 : -1;
            EngineHost.Frame();
            // Frame may destroy the ball.
            if (!scene.ball)
                break;
            Vector3 ball = scene.ball.transform.position;
            // targetHit limits the target to one collision per run.
            if (!targetHit && ball.y <= scene.target.transform.position.y)
            {
                targetHit = true;
                scene.target.SendMessage("OnCollisionEnter", new Collision(scene.ball));
            }
            if (ball.y <= scene.floor.transform.position.y)
                scene.floor.SendMessage("OnCollisionEnter", new Collision(scene.ball));
            // Colours are compared by their printed form, so the first line appears only once the
            // colour differs from the default.
            if (target.material.color.ToString() != colour.ToString())
                Console.WriteLine(Stamp() + "target colour " + (colour = target.material.color));
            if (frame % 50 == 0)
                Console.WriteLine(Stamp() + "paddle at " + scene.paddle.transform.position);
        }
        // Fifty more frames run after the ball is gone before the follower's position is printed.
        for (int frame = 0; frame < 50; frame++)
            EngineHost.Frame();
        Console.WriteLine(Stamp() + "ball gone; the follower stays at " + scene.follower.transform.position);
        return 0;
    }
}
