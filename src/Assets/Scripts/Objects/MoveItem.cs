/*
 * Moves an object at a constant speed along world X, Y or both within a rectangle, and can fade it
 * in and out at random. Start can place it at a random point inside the start range and picks a
 * random speed. When the object passes a bound on an axis it moves along, it either jumps back to
 * its start position or wraps to the opposite edge. A wrap can be followed by a random new X or Y
 * from the start range.
 */
using System;
using UnityEngine;

public class MoveItem : MonoBehaviour
{
    public bool restartPos; //just move till the size of the camera and start again
    public bool randomStartPos;
    public bool randomnextX;
    public bool randomnextY;
    public bool fading;
    public bool movingHorizontal;
    public bool movingRight; //horizontal dir
    public bool movingVertical;
    public bool movingUp; //vertical dir
    /// <summary>
    /// Start overwrites this with a random value between minSpeed and maxSpeed, so the inspector
    /// value has no effect.
    /// </summary>
    public float speed = 1f;
    public float minSpeed = 0.25f;
    public float maxSpeed = 1.5f;
    public float maxX = 4;
    public float minX = -4;
    public float maxY = 7;
    public float minY = -7;
    public float maxStartX = 4;
    public float minStartX = -4;
    public float maxStartY = 7;
    public float minStartY = -7;
    private Vector3 startPos;
    private float fadingTime;
    private float fadingRate = 5; // seconds
    /// <summary>
    /// True when the last tween went toward alpha 0; it decides whether the next tween fades in or
    /// out.
    /// </summary>
    private bool faded;

    void Start()
    {
        if (randomStartPos)
        {
            var randomx = UnityEngine.Random.Range(minStartX, maxStartX);
            var randomy = UnityEngine.Random.Range(minStartY, maxStartY);
            transform.position = new Vector3(randomx, randomy, transform.position.z );
        }

        // Taken after any random placement, so restartPos brings the object back to that random
        // point.
        startPos = transform.position;
        speed = UnityEngine.Random.Range(minSpeed, maxSpeed);
    }

    void Update()
    {
        if (fading)
        {
            fadingTime += Time.deltaTime;
            // Every fadingRate seconds there is a 20 in 100 chance, from values 0 to 99 below 20,
            // of a five-second alpha tween. No tween starts while one is already running.
            if (fadingTime > fadingRate)
            {
                fadingTime = 0;

                if (!LeanTween.isTweening(gameObject))
                {
                    if (UnityEngine.Random.Range(0, 100) < 20)
                    {
                        LeanTween.alpha(gameObject, faded ? 1 : 0, 5);
                        faded = !faded;
                    }
                }
            }
        }

        if (movingHorizontal || movingVertical)
        {
            if (movingHorizontal && !movingVertical)
            {
                transform.Translate(
                    movingRight ? 1 * Time.deltaTime * speed : -1 * Time.deltaTime * speed,
                    0, 0, Space.World);
            }
            else if (movingVertical && !movingHorizontal)
            {
                transform.Translate(
                    0,
                    movingUp ? 1 * Time.deltaTime * speed : -1 * Time.deltaTime * speed, 0, Space.World);
            }
            else if (movingVertical && movingHorizontal)
            {
                // Full speed on both axes makes the diagonal speed speed times √2. At speed 1 that
                // is about 1.41 units per second.
                transform.Translate(
                    movingRight ? 1 * Time.deltaTime * speed : -1 * Time.deltaTime * speed,
                    movingUp ? 1 * Time.deltaTime * speed : -1 * Time.deltaTime * speed, 0, Space.World);
            }

            // && binds tighter than ||, so each axis bound counts only if that axis is moving.
            if ((transform.position.x > maxX || transform.position.x < minX) && movingHorizontal ||
                (transform.position.y > maxY || transform.position.y < minY) && movingVertical
            )
            {
                if (restartPos)
                {
                    transform.position = startPos;
                    
                }
                else
                {
                    // When both axes are moving, crossing any one bound wraps both X and Y. For
                    // example, a right-up mover passing maxX also has its Y set to minY.
                    if (movingHorizontal)
                    {
                        // A mover heading right that passes maxX reappears at minX, and a mover
                        // heading left reappears at maxX.
                        transform.position = new Vector3(movingRight ? minX : maxX,
                            transform.position.y, transform.position.z);
                    }

                    if (movingVertical)
                    {
                        transform.position = new Vector3(transform.position.x, movingUp ? minY : maxY,
                            transform.position.z);
                    }

                    // This runs after the wrap, so the random value replaces the wrapped
                    // coordinate on that axis.
                    if (randomnextX)
                    {
                        var randomx = UnityEngine.Random.Range(minStartX, maxStartX);

                        transform.position = new Vector3(randomx,
                            transform.position.y, transform.position.z);
                    }

                    if (randomnextY)
                    {
                        var randomy = UnityEngine.Random.Range(minStartY, maxStartY);

                        transform.position = new Vector3(transform.position.x, randomy,
                            transform.position.z);
                    }
                }
            }
        }
    }
}
