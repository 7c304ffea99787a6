using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets._2D;

/// <summary>
/// The game's two scenes, set up as their scene files would: every object starts inactive, its
/// fields are set, and Load activates the roots, which wakes them as a scene load does.
/// </summary>
public static class Scenes
{
    static readonly List<GameObject> roots = new List<GameObject>();

    public static GameObject Make(string name, Transform parent, Vector3 position, params Type[] components)
    {
        GameObject obj = new GameObject(name);
        obj.SetActive(false);
        obj.transform.parent = parent;
        obj.transform.position = position;
        obj.SetActive(parent != null);
        if (parent == null)
            roots.Add(obj);
        foreach (Type component in components)
            obj.AddComponent(component);
        return obj;
    }

    public static void Load()
    {
        roots.ForEach(root => root.SetActive(true));
        roots.Clear();
    }

    /// <summary>
    /// The match: white on the left, black on the right, the ball between them, and the Game.
    /// </summary>
    public static Game Match()
    {
        GameObject ball = Make("Ball", null, Vector3.zero, typeof(Ball), typeof(Rigidbody2D), typeof(CircleCollider2D));
        ball.GetComponent<Rigidbody2D>().drag = 1;
        ball.GetComponent<Ball>().sphere = Make("Sphere", null, Vector3.zero, typeof(Rigidbody)).GetComponent<Rigidbody>();
        Thing white = Creature("White", -4);
        Thing black = Creature("Black", 4);
        white.enemy = black;
        black.enemy = white;
        Game game = Make("Game", null, Vector3.zero, typeof(Game)).GetComponent<Game>();
        game.playerWhite = white;
        game.playerBlack = black;
        game.ball = ball;
        game.score = Make("Score", null, Vector3.zero, typeof(Text)).GetComponent<Text>();
        game.result = Make("Result", null, Vector3.zero, typeof(Text)).GetComponent<Text>();
        game.leftProgress = Make("LeftProgress", null, Vector3.zero).transform;
        game.rightProgress = Make("RightProgress", null, Vector3.zero).transform;
        game.leftProgress.localScale = game.rightProgress.localScale = new Vector3(0, 0, 1);
        game.controls = Make("Controls", null, Vector3.zero);
        game.cam = Make("Main Camera", null, new Vector3(0, 0, -10), typeof(Camera2DFollow)).GetComponent<Camera2DFollow>();
        Load();
        return game;
    }

    /// <summary>
    /// A creature of three heads one unit apart, with its end sprites, hands and drawn body.
    /// </summary>
    public static Thing Creature(string name, float x)
    {
        Thing thing = Make(name, null, new Vector3(x, 0, 0), typeof(Thing), typeof(LineDrawer), typeof(ColliderDrawer),
            typeof(PolygonCollider2D)).GetComponent<Thing>();
        Head center = MakeHead(thing, Head.PieceType.center, x, null);
        Head first = MakeHead(thing, Head.PieceType.piece1, x - 1, center);
        Head last = MakeHead(thing, Head.PieceType.piece2, x + 1, center);
        thing.headFirst = Make(name + "HeadFirst", null, Vector3.zero, typeof(SpriteManagerHead)).GetComponent<SpriteManagerHead>();
        thing.headLast = Make(name + "HeadLast", null, Vector3.zero, typeof(SpriteManagerHead)).GetComponent<SpriteManagerHead>();
        thing.handsFirstLeft = Hand(first, false);
        thing.handsFirstRight = Hand(first, true);
        thing.handsLastLeft = Hand(last, false);
        thing.handsLastRight = Hand(last, true);
        return thing;
    }

    /// <summary>
    /// An end head is jointed to its link and steered by the keyboard until the Thing gives it
    /// its control.
    /// </summary>
    public static Head MakeHead(Thing thing, Head.PieceType type, float x, Head link)
    {
        GameObject obj = Make(type.ToString(), thing.transform, new Vector3(x, 0, 0), typeof(Head), typeof(Rigidbody2D),
            typeof(CircleCollider2D), typeof(LineRenderer));
        obj.GetComponent<Head>().type = type;
        obj.GetComponent<Rigidbody2D>().drag = 2;
        if (link)
        {
            obj.AddComponent<DistanceJoint2D>().connectedBody = link.GetComponent<Rigidbody2D>();
            obj.AddComponent<MoveScript>();
            obj.AddComponent<InputMovePlayer>();
        }
        return obj.GetComponent<Head>();
    }

    /// <summary>
    /// Pivot, shoulder, forearm and fingers, each half a unit further out from the head.
    /// </summary>
    public static HandPivot Hand(Head head, bool rightHand)
    {
        Vector3 step = new Vector3(0, rightHand ? -0.5f : 0.5f, 0);
        HandPivot hand = Make("HandPivot", head.transform, head.transform.position, typeof(HandPivot), typeof(HingeJoint2D))
            .GetComponent<HandPivot>();
        Transform part = hand.transform;
        foreach (Type type in new[] { typeof(Shoulder), typeof(Forearm), typeof(Fingers) })
            part = Make(type.Name, part, part.position + step, type, typeof(HingeJoint2D)).transform;
        hand.currentHead = head;
        hand.rightHand = rightHand;
        return hand;
    }

    /// <summary>
    /// The analytics example: a ball falling past a target to the floor, a paddle, a wall, and a
    /// follower riding on the ball.
    /// </summary>
    public static (GameObject ball, GameObject paddle, GameObject floor, GameObject wall, GameObject target,
        GA_ExampleMoveWithPlayer follower) Analytics()
    {
        GameObject ball = Make("Ball", null, new Vector3(0, 3, 0), typeof(GA_ExampleBall), typeof(Rigidbody), typeof(Renderer));
        GameObject paddle = Make("Paddle", null, new Vector3(0, -1.5f, 0), typeof(GA_ExampleController), typeof(Rigidbody),
            typeof(Renderer));
        GameObject floor = Make("Floor", null, new Vector3(0, -2, 0), typeof(GA_ExampleFloor), typeof(Renderer));
        GameObject wall = Make("Wall", null, new Vector3(-3, 0, 0), typeof(GA_ExampleWall), typeof(Renderer));
        GameObject target = Make("Target", null, new Vector3(0, 1.5f, 0), typeof(GA_ExampleTarget), typeof(Rigidbody),
            typeof(Renderer));
        GA_ExampleMoveWithPlayer follower = Make("Follower", null, Vector3.zero, typeof(GA_ExampleMoveWithPlayer))
            .GetComponent<GA_ExampleMoveWithPlayer>();
        follower.Player = ball;
        Load();
        return (ball, paddle, floor, wall, target, follower);
    }
}
