/*
 * Makes a person wander. Whenever it reaches its target, Update picks a new random point within
 * rangeOfWalk of the start position on X and Z, turns toward it and walks there by setting the
 * transform position each frame.
 */
using UnityEngine;

[RequireComponent(typeof(CharacterController))]
public class move : MonoBehaviour
{
    Vector3 initialPosition;
    public float rangeOfWalk;
    Vector3 startingPosition;
    Vector3 endingPosition;
    Vector3 offsetFromStart;

    public float speed;
    float length;
    float startTime;

    bool isMoving;

    public float rotationSpeed;
    Quaternion lookRotation;
    Vector3 _direction;

    private CharacterController controller;

    void Start()
    {
        // getCrowdSpeed returns 2, so speed is 10 units per second; Start overwrites any speed or
        // range set in the Inspector.
        speed = 5 * GameInfo.getCrowdSpeed();
        rangeOfWalk = 5f;
        startingPosition = transform.position;
        initialPosition = transform.position;
        offsetFromStart = new Vector3(0f, 0f, 0f);
        isMoving = false;

        controller = GetComponent<CharacterController>();

        length = 0f;
    }

    //Update is called once per frame
    void Update()
    {
        if (!isMoving)
        {
            // Shifting each range by the current offset keeps the new total offset within
            // rangeOfWalk of the start; with an offset of 3 and a range of 5, x is drawn from -8
            // to 2, so the new offset lands between -5 and 5.
            var newPos = new Vector3(Random.Range(-offsetFromStart.x - rangeOfWalk, rangeOfWalk - offsetFromStart.x), transform.position.y, Random.Range(-offsetFromStart.z - rangeOfWalk, rangeOfWalk - offsetFromStart.z));
            offsetFromStart.Set(offsetFromStart.x + newPos.x, 0f, offsetFromStart.z + newPos.z);
            // The target is built from the fixed start position plus the accumulated offset, whose
            // Y is always 0, so the walker keeps its starting height.
            endingPosition = startingPosition + offsetFromStart;
            isMoving = true;
            startTime = Time.time;
            length = Vector3.Distance(transform.position, endingPosition);

            _direction = (endingPosition - transform.position);
            _direction.Normalize();
            lookRotation = Quaternion.LookRotation(_direction);
            transform.rotation = lookRotation;
            // An extra 90 degree yaw is added after facing the target direction.
            transform.Rotate(0f, 90f, 0f);
        }

        transform.position = Vector3.MoveTowards(transform.position, endingPosition, speed * Time.deltaTime);

        // MoveTowards returns the target exactly once it is within one step, so this equality test
        // does become true and a new target is picked on the next frame.
        if (transform.position == endingPosition)
        {
            isMoving = false;
        }
    }
}
