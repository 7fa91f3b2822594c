using UnityEngine;

[RequireComponent(typeof(CharacterController))]
[AddComponentMenu ("Character/Character Motor")]
public class CharacterMotor : MonoBehaviour {
    // Shared by every motor; levels and cutscenes switch the player's control off and on through it.
    [System.NonSerialized]
    public static bool canControl = true;

    // Set each frame by the input controller: the wanted direction, no longer than 1, and the jump button.
    [System.NonSerialized]
    public Vector3 inputMoveDirection = Vector3.zero;
    [System.NonSerialized]
    public bool inputJump = false;

    public float maxSpeed = 6;
    public float jumpSpeed = 5;
    public float gravity = 20;

    private CharacterController controller;
    private bool grounded = true;
    private float groundHeight;
    private float verticalSpeed;

    void Awake () {
        controller = GetComponent(typeof(CharacterController)) as CharacterController;
    }

    void Update () {
        Vector3 velocity = Vector3.zero;
        if (canControl) {
            velocity = inputMoveDirection * maxSpeed;
            // A jump starts only from the ground, and remembers the height it left.
            if (inputJump && grounded) {
                grounded = false;
                groundHeight = transform.position.y;
                verticalSpeed = jumpSpeed;
            }
        }
        if (!grounded) {
            verticalSpeed -= gravity * Time.deltaTime;
            velocity.y = verticalSpeed;
        }
        controller.Move (velocity * Time.deltaTime);

        // There is no level geometry here, so the ground is the height the jump left.
        if (!grounded && transform.position.y <= groundHeight) {
            Vector3 landed = transform.position;
            landed.y = groundHeight;
            transform.position = landed;
            grounded = true;
            verticalSpeed = 0;
        }
    }
}
