/*
 * Builds a score for each side from where the ball is. Each UpdateProgress call adds 0.15 to the
 * side the ball is on and takes 0.1 from the other, with a floor of 0; at x = 0 both sides lose
 * 0.1.
 */
using UnityEngine;

public class Round : MonoBehaviour
{
    public float leftScore, rightScore;
    public bool roundStoped;
    Transform leftPorgress, rightPorgress;
    public Ball ball;
    public Round(Ball ball)
    {
        this.ball = ball;
    }

    public void UpdateProgress()
    {
        if (!roundStoped)
        {
            leftScore += ball.transform.position.x < 0 ? .15f : -.1f;
            rightScore += ball.transform.position.x > 0 ? .15f : -.1f;

            if (leftScore < 0)
                leftScore = 0;

            if (rightScore < 0)
                rightScore = 0;

            if (leftScore > 100)
            {
            }

            if (rightScore > 100)
            {
            }
        }
    }
}
