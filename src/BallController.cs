/*
 * Drives the ball, which stays frozen until StartBall releases it in a random upward direction.
 * After that, each physics step rescales the stored direction to the current speed, so direction
 * and speed are tracked separately. Each collision reflects the stored direction across the
 * contact normals, scores through the shared MainGame by the tag of what was hit, destroys blocks
 * and grows a chain bonus that a paddle hit resets. A red block doubles speed up to maxSpeed and
 * starts a timer that Update counts down.
 */
using UnityEngine;

public class BallController : MonoBehaviour
{

    //Variables
    private float speed = 70f;
    /// <summary>
    /// Copied from speed in Start; FixedUpdate never lets speed fall below it.
    /// </summary>
    public float originalSpeed;
    private float maxSpeed = 170f;

    private MainGame gameManager;
    private AudioSource buffSound;
    private AudioSource impactSound;

    private int greysCleared = 0;
    private int chainScore = 0;

    private bool isSpedUp = false;
    private float spedUpTimer = 0f;

    private Rigidbody2D rigidbody2d;
    private Vector2 velocity;
    private Color originalColor;

    void Start()
    {
        originalSpeed = speed;

        gameManager = GameObject.Find("UI").GetComponent<MainGame>();
        buffSound = GameObject.Find("BuffAudio").GetComponent<AudioSource>();
        impactSound = GameObject.Find("ImpactAudio").GetComponent<AudioSource>();
        impactSound.SetScheduledEndTime(2);

        originalColor = GetComponent<Renderer>().material.GetColor("_Color");

        rigidbody2d = GetComponent<Rigidbody2D>();

        // Keeps the ball still until StartBall clears the constraints.
        rigidbody2d.constraints = RigidbodyConstraints2D.FreezeAll;
    }

    void Update()
    {
        if (isSpedUp)
        {
            spedUpTimer -= Time.deltaTime;
            if (spedUpTimer % 5 == 0)
            {
                speed /= 2;
            } else if (spedUpTimer <= 0)
            {
                // When the timer runs out, the buff ends: speed is halved and the colour saved in
                // Start is restored.
                isSpedUp = false;
                speed /= 2;
                GetComponent<Renderer>().material.SetColor("_Color", originalColor);
            }
        }
    }

    //FixedUpdate function for the ball
    void FixedUpdate()
    {
        if (speed > originalSpeed)
        {
            // Extra speed decays 5 units per second, e.g. 140 becomes 139.9 after a 0.02 s step.
            speed -= 5 * Time.deltaTime;
        } else
        {
            speed = originalSpeed;
        }
        // Only the direction is kept, so the vector reflected in OnCollisionEnter2D is scaled to
        // the current speed.
        velocity = velocity.normalized;
        velocity *= speed;
        rigidbody2d.velocity = velocity;
    }

    // when the game starts release the ball from the paddle and initialize 
    // the ball's velocity at where the paddle is
    public void StartBall()
    {
        rigidbody2d.constraints = RigidbodyConstraints2D.None;
        // A y range of 1 to 20 always starts the ball upward, and x sets the angle.
        velocity = new Vector2(Random.Range(-10f, 10f), 
                Random.Range(1f, 20f)).normalized;
        velocity *= speed;
        rigidbody2d.velocity = velocity;
    }

    // when the ball hits somthing calculate its new velocity and play the impact sound
    public void OnCollisionEnter2D(Collision2D collision)
    {
        if (impactSound.isPlaying)
        {
            impactSound.Stop();
        }
        PlayImpactSound(0.3f);

        switch (collision.collider.gameObject.tag)
        {
            case "GreyBlock":
                greysCleared++;
                if (isSpedUp)
                {
                    // chainScore counts blocks hit since the last paddle hit, e.g. the third grey
                    // block gives 1 + 2 = 3 points, or 5 + 2 = 7 while sped up.
                    gameManager.UpdateScore(5 + chainScore);
                } else
                {
                    gameManager.UpdateScore(1 + chainScore);
                }
                chainScore++;
                Destroy(collision.collider.gameObject);
                break;
            case "RedBlock":
                buffSound.Play();
                gameManager.UpdateScore(5 + chainScore);
                isSpedUp = true;
                // Time is added, not reset, so a second red block extends the buff.
                spedUpTimer += 5;
                GetComponent<Renderer>().material.SetColor("_Color", Color.red);
                // 70 doubles to 140, and a second red block would give 280, which is capped to
                // 170.
                speed *= 2;
                if (speed > maxSpeed)
                {
                    speed = maxSpeed;
                }
                chainScore++;
                Destroy(collision.collider.gameObject);
                break;
            case "YellowBlock":
                buffSound.Play();
                // Grows with grey blocks cleared over the whole game: after 4 greys with
                // chainScore 1, this gives 2 + 4 + 1 = 7.
                gameManager.UpdateScore(2 + greysCleared + chainScore);
                chainScore++;
                Destroy(collision.collider.gameObject);
                break;
            case "BottomWall":
                // if the ball falls then the lose condition is done 
                //but do not make the ball fall if the player has won
                if (!gameManager.wonGame)
                {
                    // The enabled game-over canvas also stops MainGame's stopwatch.
                    rigidbody2d.constraints = RigidbodyConstraints2D.FreezeAll;
                    gameManager.gameOverScreen.enabled = true;
                }
                break;
            case "Player":
                chainScore = 0;
                if (GameObject.Find("Paddle").GetComponent<Player>().isMoving)
                {
                    // A moving paddle adds a tenth of its speed, e.g. 150 adds 15.
                    speed += GameObject.Find("Paddle").GetComponent<Player>().speed / 10;
                }
                if (speed > maxSpeed)
                {
                    speed = maxSpeed;
                }
                break;
        }
        // calculate the velocity of the ball when it bounces after hitting the
        // paddle or a block
        foreach (ContactPoint2D contact in collision.contacts)
        {
            Vector3 inVel = velocity;
            Vector3 normal = contact.normal;
            // Mirrors the velocity across the normal, v − 2(v·n)n, once for each contact in turn.
            velocity = inVel - 2 * Vector3.Dot(inVel, normal) * normal;
        }
    }

    //play the impact sound but stop it before it is over
    public void PlayImpactSound(float time)
    {
        impactSound.Play();
        // Cancelling the earlier pending stop gives each hit the full cut-off time.
        CancelInvoke("StopImpactSound");
        Invoke("StopImpactSound", time);
    }

    private void StopImpactSound()
    {
        impactSound.Stop();
    }
}
