using UnityEngine;

public class Player : MonoBehaviour
{
    //Variables
    public float speed = 130f;
    public float maxSpeed = 200f;

    public bool isMoving;

    private float horizontal;
    private Rigidbody2D rigidbody2d;

    private float originalSpeed;

    private Vector3 lastPosition;

    //the Start function is used to freeze the paddle so it doesn't move sideways
    void Start()
    {
        // Saved so the paddle drops back to its base speed whenever it stops.
        originalSpeed = speed;

        rigidbody2d = GetComponent<Rigidbody2D>();

        // Holds the paddle still until StartPaddle is called.
        rigidbody2d.constraints = RigidbodyConstraints2D.FreezePositionX;
    }

    //Update grabs player inputs
    void Update()
    {
        horizontal = Input.GetAxis("Horizontal");

        //isMoving tracks if the player is moving the paddle by comparing the paddle's last position
        //and current position
        if (lastPosition != transform.position)
        {
            isMoving = true;
            if (speed < maxSpeed)
            {
                // Speed ramps by 2 per rendered frame while moving, so it climbs faster at higher
                // frame rates, up to about 200.
                speed += 2;
            }
        } else
        {
            isMoving = false;
            speed = originalSpeed;
        }
    }

    //Unfreezes the paddle when the player is ready to play
    public void StartPaddle()
    {
        // Unfreezes X and freezes Y and rotation, so the paddle slides only sideways.
        rigidbody2d.constraints = ~RigidbodyConstraints2D.FreezePositionX;
    }

    //the paddle is moved here
    void FixedUpdate()
    {
        // Recorded before the move, so Update sees a change only if the paddle actually moved
        // during this step.
        lastPosition = transform.position;
        Vector3 position = transform.position;
        position.x += speed * horizontal * Time.deltaTime;
        rigidbody2d.MovePosition(position);
    }
}
