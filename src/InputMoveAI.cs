/*
 * Drives a head without a player by switching behaviours at random on two independent timers. One
 * picks a movement behaviour every 0.5 to 5 seconds, the other a stretching strategy every 0.1 to
 * 0.7 seconds. Each frame the current choices become Inp and the stretch flags, with targets taken
 * from the enemy Thing, the ball and random points in the arena.
 */
using UnityEngine;

public class InputMoveAI : InputMove
{
    public enum StateBehaviour
    {
        Idle,
        Random,
        MoveToBall,
        AttackFirst,
        AttackLast,
    }

    public enum StretchingStategy
    {
        Idle,
        Stratch,
        Srink
    }

    Thing enemy;
    Thing thing;
    /// <summary>
    /// Timer ranges in seconds, with x as the minimum and y as the maximum passed to Random.Range.
    /// </summary>
    Vector2 delayRangeOfStateChanging = new Vector2(.5f, 5);
    Vector2 delayRangeOfStretchingStategyChanging = new Vector2(.1f, .7f);
    /// <summary>
    /// Both timers count down even when not playing, so the first playing frame after 0.2 s picks
    /// new choices at once.
    /// </summary>
    float stateChangingDelay = .2f;
    float stateStetchingDelay = .2f;
    public StateBehaviour beh;
    public StretchingStategy str;
    Vector3 randomPoint;
    Head randomHead;
    Vector2 arenaLeftDownCorner = new Vector2(-11f, 3.84f);
    Vector2 arenaRightUpCorner = new Vector2(11f, 5.84f);
    Ball ball;

    // Use this for initialization
    protected override void Start ()
    {
        base.Start();
        thing = GetComponentInParent<Thing>();
        ball = Ball.instance;
        enemy = thing.enemy;
    }

    // Update is called once per frame
    void Update ()
    {
        stateChangingDelay -= Time.deltaTime;
        stateStetchingDelay -= Time.deltaTime;

        if (Game.instance.isPlaying)
        {
            if (stateChangingDelay < 0)
            {
                stateChangingDelay = Random.Range(delayRangeOfStateChanging.x, delayRangeOfStateChanging.y);
                // The integer range starts at 1 and excludes the count, so Idle is never picked:
                // values 1 to 4 give Random, MoveToBall, AttackFirst or AttackLast.
                beh = (StateBehaviour)Random.Range(1, System.Enum.GetNames(typeof(StateBehaviour)).Length);
                randomPoint = new Vector3(Random.Range(arenaLeftDownCorner.x, arenaRightUpCorner.x),
                    Random.Range(arenaLeftDownCorner.y, arenaRightUpCorner.y), transform.position.z);
                randomHead = enemy.GetRandomHead();
            }
            // Idle is both the starting value and the one set while not playing; forcing the timer
            // negative makes the next playing frame choose a real behaviour.
            if (beh == StateBehaviour.Idle)
            {
                stateChangingDelay = -1f;
            }
            if (stateStetchingDelay < 0)
            {
                stateStetchingDelay = Random.Range(delayRangeOfStretchingStategyChanging.x, delayRangeOfStretchingStategyChanging.y);
                // All three strategies can be drawn here, Idle included.
                str = (StretchingStategy)Random.Range(0, System.Enum.GetNames(typeof(StretchingStategy)).Length);
            }
        }
        else
        {
            // str keeps its last value, so the stretch flags still follow it while idle.
            beh = StateBehaviour.Idle;
        }

        switch (str)
        {
            case StretchingStategy.Idle:
                Stretching = false;
                Shrinking = false;
                break;
            case StretchingStategy.Srink:
                Stretching = false;
                Shrinking = true;
                break;
            case StretchingStategy.Stratch:
                Stretching = true;
                Shrinking = false;
                break;
        }

        switch (beh)
        {
            case StateBehaviour.AttackFirst:
                // headFirst and headLast are the enemy's sprite followers, which track its end
                // heads.
                Inp = DirectionTo(enemy.headFirst.transform.position);
                break;
            case StateBehaviour.AttackLast:
                Inp = DirectionTo(enemy.headLast.transform.position);
                break;
            case StateBehaviour.Idle:
                Inp = Vector2.zero;
                break;
            case StateBehaviour.MoveToBall:
                Inp = DirectionTo(ball.transform.position);
                break;
            case StateBehaviour.Random:
                Inp = DirectionTo(randomPoint);
                break;
        }
    }

    /// <summary>
    /// Unit direction in the XY plane; a target at the head's own position gives zero.
    /// </summary>
    Vector2 DirectionTo(Vector3 target)
    {
        Vector3 delta = target - transform.position;
        return new Vector2(delta.x, delta.y).normalized;
    }
}
