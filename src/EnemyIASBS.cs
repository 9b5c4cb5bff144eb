/*
 * Patrols an enemy back and forth along one axis between two points set around its starting
 * position, horizontally unless vertical is set. A coroutine that runs once per frame picks the
 * direction and stores a small per-step velocity in _velocity. FixedUpdate then applies only that
 * axis of it, scaled by maxSpeed, to the rigidbody. The direction flag flips once the enemy has
 * passed the lower or upper patrol point, so it goes slightly beyond each end before turning.
 */
using System.Collections;
using UnityEngine;

public class EnemyIASBS : MonoBehaviour
{
    public bool vertical;
    private Vector2 _velocity;
    private Vector2 initialPosition;
    public int speed = 20;
    public float firstPosition = 1.2f, secondPosition = 1.2f;
    private int currentPoint;
    private Rigidbody2D rg;
    private float maxSpeed = 10f;
    /// <summary>
    /// Only the coordinate on the patrol axis is filled in for each point; the other stays zero and
    /// is never read.
    /// </summary>
    private Vector2[] patrolPoints = new Vector2[2];
    private bool isLeft = true;

    void Start()
    {
        rg = GetComponent<Rigidbody2D>();
        // current enemy position
        initialPosition = transform.position;


        //the two points (Horizontal / vertical) of the patrol journey are defined
        if (!vertical)
        {
            // Example: starting at x 5 with the defaults 1.2 and 1.2, the enemy patrols between
            // 3.8 and 6.2.
            patrolPoints[0].x = initialPosition.x - firstPosition;
            patrolPoints[1].x = initialPosition.x + secondPosition;
        }
        else
        {
            patrolPoints[0].y = initialPosition.y - firstPosition;
            patrolPoints[1].y = initialPosition.y + secondPosition;
        }

        //  start coroutine
        StartCoroutine(Patrol());
    }

    protected void FixedUpdate()
    {
        Vector2 velocity2D = Vector2.zero;


        if (!vertical)
        {
            // Copying only the patrol axis zeroes the other axis each physics step, so the
            // rigidbody gets no velocity across its line.
            velocity2D.x = _velocity.x;
        }
        else
        {
            velocity2D.y = _velocity.y;
        }
        //velocidad max
        rg.velocity = velocity2D*maxSpeed;

    }

    //method that creates the movement of the enemy  
    IEnumerator Patrol()
    {
        // Runs for the object's lifetime; yielding null at the end resumes it on the next frame.
        while (true)
        {
            //horizontal
            if (!vertical)
            {
                if (transform.position.x == patrolPoints[currentPoint].x)
                {
                    currentPoint++;
                }

                if (currentPoint >= patrolPoints.Length)
                {
                    currentPoint = 0;
                }

                // isLeft starts true, so the enemy first moves toward the lower point, left or
                // down.
                if (isLeft)
                {
                    if (transform.position.x < patrolPoints[0].x)
                    {
                        SwitchDirection();
                    }
                    // Speed is scaled by the physics step here, then by maxSpeed in FixedUpdate:
                    // speed 20 at 0.02s gives 0.4, times 10 gives 4 units per second.
                    _velocity.x = -speed * Time.fixedDeltaTime;
                }
                else
                {
                    if (transform.position.x > patrolPoints[1].x)
                    {
                        SwitchDirection();
                    }
                    _velocity.x = speed * Time.fixedDeltaTime;
                }
            }
            else
            {
                if (transform.position.y == patrolPoints[currentPoint].y)
                {
                    currentPoint++;
                }

                if (currentPoint >= patrolPoints.Length)
                {
                    currentPoint = 0;
                }

                if (isLeft)
                {

                    if (transform.position.y < patrolPoints[0].y)
                    {
                        SwitchDirection();
                    }
                    _velocity.y = -speed * Time.fixedDeltaTime;
                }
                else
                {
                    if (transform.position.y > patrolPoints[1].y)
                    {
                        SwitchDirection();
                    }
                    _velocity.y = speed * Time.fixedDeltaTime;
                }
            }
            yield return null;
        }
    }

    // Switch patrol direction
    private void SwitchDirection()
    {
        isLeft = !isLeft;
    }

}
