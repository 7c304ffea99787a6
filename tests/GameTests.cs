using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// One test a job, through the game's own scripts set up as example/'s scenes set them up.
/// </summary>
public class GameTests
{
    public GameTests()
    {
        EngineHost.Clear();
        UnityEngine.Random.InitState(7);
    }

    static void Run(int frames)
    {
        for (int i = 0; i < frames; i++)
            EngineHost.Frame();
    }

    static void Near(Vector3 expected, Vector3 actual) =>
        Assert.True(Vector3.Distance(expected, actual) < 1e-3f, "expected " + expected + ", got " + actual);

    static Thing Creature()
    {
        Thing thing = Scenes.Creature("Thing", 0);
        thing.controlType = Control.Human;
        Scenes.Load();
        return thing;
    }

    /// <summary>
    /// A fourth head beyond the first end, jointed to it and steered by the keyboard, with a hand.
    /// </summary>
    static Head OuterHead(out Thing thing, out Head inner)
    {
        thing = Scenes.Creature("Thing", 0);
        thing.controlType = Control.Human;
        inner = thing.handsFirstLeft.currentHead;
        Head outer = Scenes.MakeHead(thing, Head.PieceType.piece1, -2, inner);
        Scenes.Hand(outer, false);
        Scenes.Load();
        return outer;
    }

    static StringWriter CaptureLog()
    {
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        return log;
    }

    [Fact]
    public void MatchCountsDownPlaysRoundsAndEndsWithTheResult()
    {
        Game.playerIsWhite = true;
        Game game = Scenes.Match();
        game.matchAmount = 2;
        List<string> shown = new List<string>();
        float bar = 0, lastTime = 0;
        string score = null, result = null;
        Action<string> show = what =>
        {
            shown.Add((Time.time - lastTime > 5 ? "later" : (Time.time - lastTime).ToString("F2")) + " " + what);
            lastTime = Time.time;
        };
        while (Application.requestedLevel < 0)
        {
            game.ball.transform.position = new Vector3(-8, 20, 0);
            bool wasPlaying = game.isPlaying;
            EngineHost.Frame();
            Assert.True(game.leftProgress.localScale.y - bar <= 0.01f + 1e-6f);
            if (game.isPlaying && !wasPlaying)
            {
                Near(Vector3.zero, game.ball.transform.position);
                Assert.True(game.ball.activeSelf && game.controls.activeSelf && !game.score.gameObject.activeSelf);
                show("round");
            }
            if (wasPlaying && !game.isPlaying)
                Assert.True(bar <= 1 && game.leftProgress.localScale.y > 1 && !game.ball.activeSelf);
            bar = game.leftProgress.localScale.y;
            if (game.score.gameObject.activeSelf && game.score.text != score)
                show(score = game.score.text);
            if (game.result.gameObject.activeSelf && game.result.text.Replace(Environment.NewLine, "/") != result)
                show(result = game.result.text.Replace(Environment.NewLine, "/"));
        }
        show("level " + Application.requestedLevel);
        Assert.Equal(new[] { "0.00 3", "1.00 2", "1.00 1", "1.00 GO!", "1.00 round", "later 1 : 0", "2.00 round",
            "later 2 : 0", "0.00 YOU WIN/", "1.00 YOU WIN/4... ", "1.00 YOU WIN/4... 3... ", "1.00 YOU WIN/4... 3... 2... ",
            "1.00 YOU WIN/4... 3... 2... 1... ", "1.00 level 0" }, shown);
    }

    [Fact]
    public void ChosenSideIsTheHumansAndDecidesTheResult()
    {
        Game.playerIsWhite = false;
        Game game = Scenes.Match();
        game.matchAmount = 1;
        Run(1);
        foreach (Head end in new[] { game.playerWhite.line[0], game.playerWhite.line[2] })
            Assert.IsType<InputMoveAI>(Assert.Single(end.GetComponentsInChildren<InputMove>()));
        foreach (Head end in new[] { game.playerBlack.line[0], game.playerBlack.line[2] })
            Assert.IsType<InputMovePlayerMobile>(Assert.Single(end.GetComponentsInChildren<InputMove>()));
        Run(200);
        game.LeftWin();
        Assert.Equal("YOU LOSE" + Environment.NewLine, game.result.text);
    }
}
