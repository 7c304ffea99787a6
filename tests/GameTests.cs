/*
 * Exercises the game's scripts by building scenes through Scenes helpers, stepping the engine
 * frame by frame with EngineHost, and asserting on transforms, components, input state and console
 * output. The constructor runs before every test: it clears the host and seeds Unity's random
 * generator, so each test starts from a fresh world and repeats the same random choices. Input is
 * faked by writing to Input.axes, Input.keys and Input.buttons before the frames run. Console
 * output is redirected where a test checks logged lines such as ads, hits and game over.
 */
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
        // Without this reset, objects and Game.playerIsWhite settings from an earlier test would
        // leak into the next one.
        EngineHost.Clear();
        // A fixed seed makes GetRandomHead and the AI pick the same sequence on every run.
        UnityEngine.Random.InitState(7);
    }

    static void Run(int frames)
    {
        // Each pass advances the simulated world by exactly one frame; the tests count frames
        // rather than seconds.
        for (int i = 0; i < frames; i++)
            EngineHost.Frame();
    }

    /// <summary>
    /// Vector2 arguments convert implicitly to Vector3 with z = 0, so velocities and inputs are
    /// compared through this as well; the tolerance is a distance of 0.001.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) =>
        Assert.True(Vector3.Distance(expected, actual) < 1e-3f, "expected " + expected + ", got " + actual);

    static Thing Creature()
    {
        // The creature must be made and its control type set before Scenes.Load, so that the
        // loaded scripts see a human-controlled creature.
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
        // The existing summary covers what is built; inner is the head at the first-left hand,
        // which the new head is jointed to.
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
        // Console.SetOut is not restored here, so output stays captured for the rest of the test.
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
            // Each entry is the time since the previous entry to two decimals, or "later" past
            // five seconds, followed by what appeared; for example, a countdown step one second
            // after "3" is logged as "1.00 2".
            shown.Add((Time.time - lastTime > 5 ? "later" : (Time.time - lastTime).ToString("F2")) + " " + what);
            lastTime = Time.time;
        };
        // Loops until the game requests a level load, which ends the match; the last entry then
        // records the requested level.
        while (Application.requestedLevel < 0)
        {
            // Pinning the ball at the same spot before every frame keeps it on one side, so the
            // same player wins every round.
            game.ball.transform.position = new Vector3(-8, 20, 0);
            bool wasPlaying = game.isPlaying;
            EngineHost.Frame();
            // The progress bar may grow by at most 0.01 per frame; 1e-6 absorbs float rounding.
            Assert.True(game.leftProgress.localScale.y - bar <= 0.01f + 1e-6f);
            // At the start of a round the ball must be back at the origin, with the ball and
            // controls shown and the score hidden.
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
            // Newlines become "/" so a multi-line result fits one entry; "YOU WIN/" shows the
            // result text ends with a newline before the "4... " countdown is appended.
            if (game.result.gameObject.activeSelf && game.result.text.Replace(Environment.NewLine, "/") != result)
                show(result = game.result.text.Replace(Environment.NewLine, "/"));
        }
        show("level " + Application.requestedLevel);
        // The expected trace is a three-second countdown and "GO!", then a round one second later.
        // Each round ends in a score, and after the second round the match of 2 ends with a win. A
        // four-step countdown at one-second intervals then requests level 0.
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
        // With playerIsWhite false, both white ends carry exactly one InputMove, and it is the AI
        // variant.
        foreach (Head end in new[] { game.playerWhite.line[0], game.playerWhite.line[2] })
            Assert.IsType<InputMoveAI>(Assert.Single(end.GetComponentsInChildren<InputMove>()));
        // The black ends get the mobile player input instead, so the chosen side is the human one.
        foreach (Head end in new[] { game.playerBlack.line[0], game.playerBlack.line[2] })
            Assert.IsType<InputMovePlayerMobile>(Assert.Single(end.GetComponentsInChildren<InputMove>()));
        Run(200);
        // A left win counts as a loss when the human plays black.
        game.LeftWin();
        Assert.Equal("YOU LOSE" + Environment.NewLine, game.result.text);
    }

    [Fact]
    public void AdsFollowTheTotalWinsAndTheLevelLoad()
    {
        StringWriter log = CaptureLog();
        Game.playerIsWhite = true;
        Game game = Scenes.Match();
        game.matchAmount = 10;
        // Simulates Unity's level-loaded message for level 1, which must produce the first ad
        // entry.
        EngineHost.Broadcast("OnLevelWasLoaded", 1);
        Run(201);
        for (int win = 1; win <= 6; win++)
        {
            game.LeftWin();
            Run(101);
        }
        // Substring(21) strips the 21-character "Advertisement shown: " prefix. The list has five
        // win entries for six wins, so the sixth win shows no ad.
        Assert.Equal(new[] { "on1LevelLoaded", "on1Win", "on2Win", "on3Win", "on4Win", "on5Win" },
            log.ToString().Split(Environment.NewLine).Where(l => l.StartsWith("Advertisement shown: ")).Select(l => l.Substring(21)));
    }

    [Fact]
    public void CameraFramesEveryHeadAndTheBallBetweenRounds()
    {
        Game.playerIsWhite = true;
        Game game = Scenes.Match();
        // Moving the ball off-centre checks that the camera position depends on the ball as well
        // as the heads.
        game.ball.transform.position = new Vector3(7, 7, 0);
        Run(1);
        // The camera targets, in order, are every white head, then every black head, then the
        // ball.
        Assert.Equal(game.playerWhite.line.Concat(game.playerBlack.line).Select(h => h.transform).Append(game.ball.transform),
            game.cam.targets);
        Near(new Vector3(1, 1, -10), game.cam.transform.position);
    }

    [Fact]
    public void HeadsBuildTheLineAndTheFirstLineOfThreeSetsUpTheEnds()
    {
        Thing thing = Creature();
        Run(1);
        // The three heads are spaced one unit apart along x, centred on the creature.
        Assert.Equal(new[] { -1f, 0, 1 }, thing.line.Select(h => h.transform.position.x));
        Head first = thing.line[0], last = thing.line[2];
        Assert.True(thing.headFirst.Inited && thing.headLast.Inited);
        Assert.Same(first, thing.handsFirstRight.currentHead);
        Assert.Same(last, thing.handsLastLeft.currentHead);
        Assert.IsType<InputMovePlayerMobile>(first.GetComponent<MoveScript>().inpMove);
        // Adding a head that is already in the line must not duplicate it, so the count stays 3.
        thing.AddHead(first);
        Assert.Equal(3, thing.line.Count);
        HashSet<Head> picked = new HashSet<Head>();
        // Fifty seeded draws must reach all three heads at least once.
        for (int i = 0; i < 50; i++)
            picked.Add(thing.GetRandomHead());
        Assert.Equal(3, picked.Count);
        thing.RemoveHead(last);
        // After the last end is removed, the first end and the center remain, so the center sits
        // at index 1.
        Assert.Equal(new[] { first, thing.center }, thing.line);
    }

    [Fact]
    public void EndMovesAtFourFifthsOfInputTimesSpeedAndTurnsFiveDegreesAFrame()
    {
        Thing thing = Creature();
        // With half input on the first end's horizontal axis, the asserted velocity is (2, 0), and
        // the rotation grows by 5 degrees per frame: 5 after two frames, 10 after three.
        Input.axes["HorizontalFirst"] = 0.5f;
        Run(2);
        Head first = thing.line[0];
        Near(new Vector2(2, 0), first.GetComponent<Rigidbody2D>().velocity);
        Assert.Equal(5, first.transform.rotation.eulerAngles.z, 2);
        Run(1);
        Assert.Equal(10, first.transform.rotation.eulerAngles.z, 2);
    }

    [Fact]
    public void StretchingClonesANewEndUpToMaxLength()
    {
        Thing thing = Creature();
        thing.maxLeght = 4;
        // Negative input on the first end's horizontal axis drives stretching; it is held for
        // every following frame.
        Input.axes["HorizontalFirst"] = -1;
        Run(1);
        Head oldEnd = thing.line[0];
        Run(20);
        Head newEnd = thing.line[0];
        Assert.Equal(4, thing.line.Count);
        Assert.NotSame(oldEnd, newEnd);
        // The new end is cloned beyond the old one and jointed to it, while the old end's
        // MoveScript is switched off.
        Assert.Same(oldEnd, newEnd.GetComponent<MoveScript>().linkedPart);
        Assert.False(oldEnd.GetComponent<MoveScript>().enabled);
        Assert.Same(newEnd.transform, thing.handsFirstLeft.transform.parent);
        Assert.Same(newEnd, thing.handsFirstRight.currentHead);
        // The end sprite sits 2 units lower in z than the end it follows.
        Near(newEnd.transform.position - new Vector3(0, 0, 2), thing.headFirst.transform.position);
        // A further 100 frames of stretching must not grow the line past maxLeght of 4.
        Run(100);
        Assert.Equal(4, thing.line.Count);
    }

    [Fact]
    public void ShrinkingMergesAnEndIntoItsLinkButNeverIntoTheCenter()
    {
        Thing thing;
        Head inner;
        Head outer = OuterHead(out thing, out inner);
        HandPivot hand = outer.GetComponentInChildren<HandPivot>();
        // Disabled first so the later assert shows that the merge re-enables the inner end's
        // movement.
        inner.GetComponent<MoveScript>().enabled = false;
        Input.keys.Add(KeyCode.LeftControl);
        Run(20);
        // Unity objects compare false once destroyed, so this checks that the outer head is gone.
        Assert.False(outer);
        Assert.Equal(new[] { inner, thing.center }, thing.line.Take(2));
        // The hand is moved across to the inner head, both in the hierarchy and as its current
        // head.
        Assert.Same(inner.transform, hand.transform.parent);
        Assert.Same(inner, hand.currentHead);
        Assert.True(inner.GetComponent<MoveScript>().enabled);
        // Shrinking toward the center must stop: the inner end survives and three heads remain.
        Input.buttons.Add("ShringFirst");
        Run(50);
        Assert.True(inner);
        Assert.Equal(3, thing.line.Count);
    }

    [Fact]
    public void TouchSticksFeedEachEndItsOwnControls()
    {
        Thing thing = Creature();
        // Only the last end's stick is driven, so the first end must read zero input and no
        // shrinking.
        Input.axes["VerticalLast"] = 0.5f;
        Input.buttons.Add("ShringLast");
        Run(2);
        InputMove first = thing.line[0].GetComponent<InputMove>(), last = thing.line[2].GetComponent<InputMove>();
        Near(Vector2.zero, first.Inp);
        Assert.False(first.Shrinking);
        // Positive vertical input together with the ShringLast button reads as shrinking; negative
        // vertical input as stretching.
        Near(new Vector2(0, 0.5f), last.Inp);
        Assert.True(last.Shrinking && !last.Stretching);
        Input.axes["VerticalLast"] = -1;
        Run(1);
        Assert.True(last.Stretching);
    }

    [Fact]
    public void KeyboardSteersStretchesAndShrinks()
    {
        Thing thing;
        Head inner;
        InputMove keys = OuterHead(out thing, out inner).GetComponent<InputMove>();
        Input.axes["Horizontal"] = -0.5f;
        Input.axes["Vertical"] = 0.25f;
        Input.keys.Add(KeyCode.Space);
        Run(1);
        // The fourth head from OuterHead uses keyboard input: the plain Horizontal and Vertical
        // axes steer it, Space stretches it, and LeftControl shrinks it.
        Assert.IsType<InputMovePlayer>(keys);
        Near(new Vector2(-0.5f, 0.25f), keys.Inp);
        Assert.True(keys.Stretching && !keys.Shrinking);
        // Space is released before LeftControl is pressed, so the stretching flag must clear.
        Input.keys.Clear();
        Input.keys.Add(KeyCode.LeftControl);
        Run(1);
        Assert.True(keys.Shrinking && !keys.Stretching);
    }

    [Fact]
    public void AiStandsStillOutOfPlayAndSteersTowardItsTargetInPlay()
    {
        Game.playerIsWhite = true;
        Game game = Scenes.Match();
        Thing ai = game.playerBlack;
        ai.maxLeght = 3;
        Run(2);
        InputMoveAI[] ends = { ai.line[0].GetComponent<InputMoveAI>(), ai.line[2].GetComponent<InputMoveAI>() };
        // Right after loading, before play starts, both AI ends are idle with zero input.
        Assert.All(ends, end => Assert.True(end.beh == InputMoveAI.StateBehaviour.Idle && end.Inp == Vector2.zero));
        Run(200);
        for (int frame = 0; frame < 500; frame++)
        {
            Run(1);
            foreach (InputMoveAI end in ends)
            {
                Assert.NotEqual(InputMoveAI.StateBehaviour.Idle, end.beh);
                // In play, the AI always steers at full strength, with input of unit length.
                Assert.Equal(1, end.Inp.magnitude, 3);
                Transform target = end.beh == InputMoveAI.StateBehaviour.MoveToBall ? game.ball.transform
                    : end.beh == InputMoveAI.StateBehaviour.AttackFirst ? game.playerWhite.headFirst.transform
                    : end.beh == InputMoveAI.StateBehaviour.AttackLast ? game.playerWhite.headLast.transform : null;
                // States other than the three mapped ones have no target here and are only checked
                // for unit length.
                if (target != null)
                    Near(((Vector2)(target.position - end.transform.position)).normalized, end.Inp);
            }
        }
    }

    [Fact]
    public void HandsHoldWithinReachAndSnapBackAfterTheDelayBeyondIt()
    {
        Thing thing = Creature();
        Run(30);
        Head head = thing.line[0];
        // Places the head within reach of both first-end hands, so after one frame both follow it
        // and hold on.
        head.transform.position = new Vector3(-0.6f, 0.6f, 0);
        Run(1);
        foreach (HandPivot hand in new[] { thing.handsFirstLeft, thing.handsFirstRight })
        {
            Near(head.transform.position, hand.transform.position);
            Fingers fingers = hand.GetComponentInChildren<Fingers>();
            Assert.True(fingers.holdOn);
            // A displaced finger is pulled back on the next frame to the aim point at the hand's
            // angle and reach. For the right hand, -50 degrees times 1.5 gives an offset of about
            // (0.964, -1.149), so the aim from the head at (-0.6, 0.6) is about (0.364, -0.549).
            fingers.currentPos = new Vector3(5, 5, 0);
            Run(1);
            float angle = (hand.rightHand ? -50 : -95) * Mathf.Deg2Rad, reach = hand.rightHand ? 1.5f : 2.075f;
            Vector3 aim = head.transform.position + new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0) * reach;
            Assert.True(fingers.holdOn);
            Near(aim, fingers.currentPos);
            // Displacing it again on the next frame lets go; 24 frames later it has snapped back
            // and holds at the aim again.
            fingers.currentPos = new Vector3(5, 5, 0);
            Run(1);
            Assert.False(fingers.holdOn);
            Run(24);
            Assert.True(fingers.holdOn);
            Near(aim, fingers.currentPos);
        }
    }

    [Fact]
    public void ResetPutsAPartBackInItsStartingLocalPose()
    {
        Thing thing = Creature();
        Run(1);
        Shoulder shoulder = thing.handsFirstLeft.GetComponentInChildren<Shoulder>();
        Vector3 start = shoulder.transform.localPosition;
        // Both position and rotation are disturbed, so the reset must restore the start pose and
        // identity rotation.
        shoulder.transform.localPosition = new Vector3(3, 3, 3);
        shoulder.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 45));
        ((IHandReseter)shoulder).Reset();
        Near(start, shoulder.transform.localPosition);
        Assert.Equal(0, Quaternion.Angle(Quaternion.identity, shoulder.transform.localRotation), 3);
    }

    [Fact]
    public void BodyIsDrawnWithItsColliderAndEndSprites()
    {
        Thing thing = Creature();
        Run(1);
        List<Head> line = thing.line;
        // The last head has no next head, so its five vertices must be cleared to zero.
        line[2].GetComponent<LineRenderer>().SetVertexCount(5);
        line[0].transform.rotation = Quaternion.Euler(new Vector3(0, 0, 30));
        Run(1);
        Vector3 towardCamera = new Vector3(0, 0, 0.1f);
        for (int i = 0; i < 2; i++)
        {
            LineRenderer segment = line[i].GetComponent<LineRenderer>();
            Assert.Equal(2, segment.positionCount);
            // Each segment runs from its head to the next head, 0.1 lower in z.
            Near(line[i].transform.position - towardCamera, segment.GetPosition(0));
            Near(line[i + 1].transform.position - towardCamera, segment.GetPosition(1));
        }
        Assert.Equal(0, line[2].GetComponent<LineRenderer>().positionCount);
        // The collider outline goes down the right corners from first head to last, then back up
        // the left corners from last to first.
        Assert.Equal(line.SelectMany(h => new[] { h.GetTopRightCorner(), h.GetDownRightCorner() })
            .Concat(Enumerable.Reverse(line).SelectMany(h => new[] { h.GetDownLeftCorner(), h.GetTopLeftCorner() })),
            thing.GetComponent<PolygonCollider2D>().GetPath(0));
        Near(line[0].transform.position - new Vector3(0, 0, 2), thing.headFirst.transform.position);
        Near(line[2].transform.position - new Vector3(0, 0, 2), thing.headLast.transform.position);
        // The first end sprite copies the 30-degree turn of the end it sits on.
        Assert.Equal(30, thing.headFirst.transform.rotation.eulerAngles.z, 2);
    }

    [Fact]
    public void BallCarriesAndSpinsItsSphereAndResets()
    {
        Ball ball = Scenes.Make("Ball", null, new Vector3(1, 1, 0), typeof(Ball), typeof(Rigidbody2D)).GetComponent<Ball>();
        ball.sphere = Scenes.Make("Sphere", null, Vector3.zero, typeof(Rigidbody)).GetComponent<Rigidbody>();
        Scenes.Load();
        ball.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 2);
        Run(1);
        Near(ball.transform.position, ball.sphere.transform.position);
        // Upward movement of the ball spins the sphere about y only.
        Assert.True(ball.sphere.angularVelocity.y > 0 && ball.sphere.angularVelocity.x == 0);
        ball.ResetPosition();
        Near(Vector3.zero, ball.transform.position);
    }

    [Fact]
    public void RoundScoresTheBallsHalfUntilStopped()
    {
        Ball ball = new GameObject("Ball").AddComponent<Ball>();
        ball.transform.position = new Vector3(-1, 0, 0);
        // Round is built straight from a ball, with no scene load or frames.
        Round round = new Round(ball);
        round.UpdateProgress();
        round.UpdateProgress();
        // As asserted, two updates with the ball at x = -1 give the left side 0.3. One update at x
        // = 1 then brings left down to 0.2 and right up to 0.15.
        Assert.Equal(0.3f, round.leftScore, 4);
        Assert.Equal(0, round.rightScore);
        ball.transform.position = new Vector3(1, 0, 0);
        round.UpdateProgress();
        Assert.Equal(0.2f, round.leftScore, 4);
        Assert.Equal(0.15f, round.rightScore, 4);
        // Once the round is stopped, further updates leave the scores unchanged.
        round.roundStoped = true;
        round.UpdateProgress();
        Assert.Equal(0.15f, round.rightScore, 4);
    }

    [Fact]
    public void AnalyticsExampleScoresHitsEndsTheGameAndFollowsTheBall()
    {
        StringWriter log = CaptureLog();
        var scene = Scenes.Analytics();
        scene.paddle.GetComponent<GA_ExampleController>().MaxVelocityChange = 0.25f;
        Input.axes["Horizontal"] = 1;
        Run(1);
        Assert.Equal(Color.red, scene.floor.GetComponent<Renderer>().material.color);
        Assert.Equal(Color.gray, scene.wall.GetComponent<Renderer>().material.color);
        Assert.Equal(Color.yellow, scene.target.GetComponent<Renderer>().material.color);
        // With a velocity change capped at 0.25 per frame and full input, the paddle reaches 0.25
        // after one frame and 1 after ten more.
        Assert.Equal(0.25f, scene.paddle.GetComponent<Rigidbody>().velocity.x, 4);
        Run(10);
        Assert.Equal(1, scene.paddle.GetComponent<Rigidbody>().velocity.x, 4);
        Assert.Equal(1, scene.ball.GetComponent<Rigidbody>().velocity.magnitude, 4);
        // The follower tracks the ball 0.5 above it.
        Near(scene.ball.transform.position + new Vector3(0, 0.5f, 0), scene.follower.transform.position);
        Collision byBall = new Collision(scene.ball), byPaddle = new Collision(scene.paddle);
        // A paddle hit leaves the target alone. The two ball hits turn it green and log exactly
        // one "Hit Target" line; after 26 frames it is yellow again.
        scene.target.SendMessage("OnCollisionEnter", byPaddle);
        scene.target.SendMessage("OnCollisionEnter", byBall);
        scene.target.SendMessage("OnCollisionEnter", byBall);
        Assert.Equal(Color.green, scene.target.GetComponent<Renderer>().material.color);
        Run(26);
        Assert.Equal(Color.yellow, scene.target.GetComponent<Renderer>().material.color);
        // A ball hitting the floor destroys the ball and logs game over; a paddle hit does not.
        scene.floor.SendMessage("OnCollisionEnter", byPaddle);
        scene.floor.SendMessage("OnCollisionEnter", byBall);
        Run(1);
        Assert.False(scene.ball);
        Assert.True(scene.paddle);
        Vector3 stop = scene.follower.transform.position;
        // With the ball gone, the follower stays where it stopped.
        Run(5);
        Assert.Equal(stop, scene.follower.transform.position);
        string[] lines = log.ToString().Split(Environment.NewLine);
        Assert.Single(lines, l => l.StartsWith("Hit Target") && l.Contains(": +10, score "));
        Assert.Single(lines, l => l.StartsWith("Game over"));
    }
}
