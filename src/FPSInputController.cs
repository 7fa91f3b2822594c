using UnityEngine;

[RequireComponent(typeof(CharacterMotor))]
[AddComponentMenu ("Character/FPS Input Controller")]
public class FPSInputController : MonoBehaviour {
    private CharacterMotor motor;
    public GUITexture TOP;
    public GUITexture RIGHT;
    public GUITexture LEFT;
    public GUITexture MENU;
    public GUITexture drop;
    float buttonSize;
    float maxSpeedX;
    float maxSpeedZ;
    public GameObject PauseMenu;
    public GameObject theCamera;

    public int touchID;
    public bool touched;

    private float velX;
    private float velZ;

    private Vector3 directionVector;
    public virtual void Awake () {
        motor = GetComponent(typeof(CharacterMotor)) as CharacterMotor;
    }

    // Use this for initialization
    public virtual void Start () {
        maxSpeedX = 5;
        maxSpeedZ = 5;
        // Buttons scale to 10% of screen width, e.g. 1080 px wide gives 108 px squares, and MENU
        // gets half that.
        buttonSize = (Screen.width) * 0.1f;
        Rect inset;

        // pixelInset is a struct, so each change is copied, edited and assigned back.
        inset = RIGHT.pixelInset;
        inset.width = buttonSize;
        RIGHT.pixelInset = inset;
        inset = RIGHT.pixelInset;
        inset.height = buttonSize;
        RIGHT.pixelInset = inset;

        inset = LEFT.pixelInset;
        inset.width = buttonSize;
        LEFT.pixelInset = inset;
        inset = LEFT.pixelInset;
        inset.height = buttonSize;
        LEFT.pixelInset = inset;

        inset = TOP.pixelInset;
        inset.width = buttonSize;
        TOP.pixelInset = inset;
        inset = TOP.pixelInset;
        inset.height = buttonSize;
        TOP.pixelInset = inset;

        inset = MENU.pixelInset;
        inset.width = buttonSize * 0.5f;
        MENU.pixelInset = inset;
        inset = MENU.pixelInset;
        inset.height = buttonSize * 0.5f;
        MENU.pixelInset = inset;

        // LEFT, TOP and RIGHT sit at 0.1, 1.1 and 2.1 button widths, leaving a 0.1 gap between
        // them, with TOP one button higher.
        inset = LEFT.pixelInset;
        inset.x = buttonSize * 0.1f;
        LEFT.pixelInset = inset;
        inset = LEFT.pixelInset;
        inset.y = buttonSize * 0.5f;
        LEFT.pixelInset = inset;

        inset = RIGHT.pixelInset;
        inset.x = buttonSize * 2.1f;
        RIGHT.pixelInset = inset;
        inset = RIGHT.pixelInset;
        inset.y = buttonSize * 0.5f;
        RIGHT.pixelInset = inset;

        inset = TOP.pixelInset;
        inset.x = buttonSize * 1.1f;
        TOP.pixelInset = inset;
        inset = TOP.pixelInset;
        inset.y = buttonSize * 1.5f;
        TOP.pixelInset = inset;

        inset = MENU.pixelInset;
        // MENU is half a button wide, so this leaves a half-button margin from the right edge.
        inset.x = Screen.width - buttonSize;
        MENU.pixelInset = inset;
        inset = MENU.pixelInset;
        inset.y = Screen.height * 0.7f + buttonSize * 0.5f;
        MENU.pixelInset = inset;
    }

    // Update is called once per frame
    public virtual void Update () {
        directionVector = new Vector3 (velX, 0, velZ);
        int n = Input.touchCount;

        for (int i = 0; i < n; i ++){
            Touch t = Input.GetTouch (i);
            // First frame touch is used for left or right
            if (i == 0) {
                velX = 0;
                velZ = 0;
                touched = false;
                // 100 marks that no touch is tracked.
                touchID = 100;
            }
            // Only the first touch in the left 35% of the screen drives movement.
            if (!touched) if (t.position.x < Screen.width * 0.35f) {
                touchID = i;
                touched = true;
            }

            // Pause menu opening touches are checked for
            if (t.phase == TouchPhase.Began && MENU.HitTest (t.position)) {
                Pausar ();
            }

            // Terminating left or right touch 
            if (t.position.x < Screen.width * 0.35f && (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) && i == touchID) {
                velX = 0;
                velZ = 0;
                touched = false;
                touchID = 100;
            }

            // Preventing multitouch issues
            if (t.position.x >= Screen.width * 0.35f && i == touchID) {
                velX = 0;
                velZ = 0;
                touched = false;
                touchID = 100;
            }

            // Checkig if the moving touchad started on the method to define which one it was (left, right, forward)
            if (touched && i == touchID) if (t.phase == TouchPhase.Moved || t.phase == TouchPhase.Stationary) {

                if (TOP.HitTest (t.position)) {
                    velZ = maxSpeedZ;
                }
                else {
                    velZ = 0;
                }
                    
                // Forward and sideways are tested separately, so one touch over overlapping areas
                // can give a diagonal.
                if (LEFT.HitTest (t.position)) {
                    velX = -maxSpeedX;
                } else if (RIGHT.HitTest (t.position)) {
                    velX = maxSpeedX;
                }
                else {
                    velX = 0;
                }
                    
            }
        }
            
        if (Input.GetKeyDown (KeyCode.Escape)) {
            Pausar ();
        }
        directionVector = new Vector3 (velX, 0, velZ);

        if (directionVector != Vector3.zero) {
            // Get the length of the directon vector and then normalize it
            // Dividing by the length is cheaper than normalizing when we already have the length anyway
            float directionLength = directionVector.magnitude;
            directionVector = directionVector / directionLength;

            // Make sure the length is no bigger than 1
            directionLength = Mathf.Min (1, directionLength);

            // Make the input vector more sensitive towards the extremes and less sensitive in the middle
            // This makes it easier to control slow speeds when using analog sticks
            directionLength = directionLength * directionLength;

            // Multiply the normalized direction vector by the modified length
            directionVector = directionVector * directionLength;
        }
        // Rotates the local input into the character's facing.
        motor.inputMoveDirection = transform.rotation * directionVector;
        motor.inputJump = (Input.GetButton ("Jump"));

    }
    public virtual void  Pausar (){
        RIGHT.active = false;
        LEFT.active = false;
        TOP.active = false;
        drop.active = false;
        MENU.active = false;
        PauseMenu.SetActive (true);
        // DontRequireReceiver avoids an error when the camera has no PausarFunc.
        theCamera.SendMessage ("PausarFunc", SendMessageOptions.DontRequireReceiver);
    }

    public virtual void  Despausar (){
        RIGHT.active = true;
        LEFT.active = true;
        TOP.active = true;
        MENU.active = true;
        drop.active = true;
        PauseMenu.SetActive (false);
    }
}
