/*
 * Moves one puzzle shape along lines through a per-frame state machine. Trigger contacts with line
 * ends record which of the four sides the shape may move to, and where. A swipe angle then picks a
 * side, and Move sets the target, which Update glides toward before switching to Stop. A leading
 * shape asks ShapeManager to move the others, and those call MoveOpposite to travel against the
 * leader's direction. Each move is appended to ShapeManager's directionMoved string for hints, and
 * Respawn reverses a death animation and re-registers the shape.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Shapes : MonoBehaviour
{
    public enum ShapeState
    {
        Idle,
        Move,
        Stop,
        Destroy,
        Respawn
    }

    //MOVEMENT
    ShapeState currentState;                                //enum for the current state
    /// <summary>
    /// Target for the Move state; Move sets it, and a nearby arrow on the same floor can overwrite
    /// it while the shape travels.
    /// </summary>
    public Vector2 newPos;                                  //the new position
    /// <summary>
    /// Floor index; only lines and arrows with the same floor affect this shape.
    /// </summary>
    int floor;                                              //floor of the cube
    /// <summary>
    /// Used by CheckLine's mummy rules; the reverse-animation flag is the separate ismummy field.
    /// </summary>
    public bool isMummy;                                    //check if mummy
    /// <summary>
    /// Side targets and availability flags, one pair per direction. The flags are set only by the
    /// On methods and cleared only by ResetChecks, so an open side stays open until the next reset.
    /// </summary>
    Vector2 rightPos, leftPos, upPos, downPos;              //Vector2 positions for the sides
    bool isRight, isLeft, isUp, isDown;                     //Bool for the sides
    public Animator anim;                                   //Animaotr for rhe cube
    public bool isZombie, isFire, isKraken, isFalls, ismummy;   //Check if zombie, fire, kraken, fall, mummy anim
    /// <summary>
    /// World units per second. Example: a one-unit move at 60 frames per second advances about
    /// 0.167 units per frame and finishes in six frames.
    /// </summary>
    float cubeSpeed = 10f;                                  //Cube speed
    string hints;                                           //Hint for the cubes

    //HIDDEN HINTS
    bool isDefault;                                         //check if the cube is default
    /// <summary>
    /// Chooses the prefix SetHintMoves writes: 1 when true, 2 otherwise.
    /// </summary>
    bool isActiveCube;                                      //check if the cube is active
    public bool wrathAttack;                                //check if wrath zeus is attacking the cube
    /// <summary>
    /// Set back to true on each frame the shape is Idle while ShapeManager is neither stopped nor
    /// moving.
    /// </summary>
    public bool isOpposite = true;                          //Check if the cube is moving on another surface same colour

    public ShapeState CurrentState
    {
        get { return currentState; }
        set { currentState = value; }
    }
    public int Floor
    {
        get { return floor; }
        set { floor = value; }
    }
    public bool IsMummy
    {
        get { return isMummy; }
        set { isMummy = value; }
    }
    public bool ISDEFAULT
    {
        get { return isDefault; }
        set { isDefault = value; }
    }
    public bool ISACTIVECUBE
    {
        get { return isActiveCube; }
        set { isActiveCube = value; }
    }
    public void SetState(ShapeState newState)
    {
        currentState = newState;
    }

    public ShapeState GetState()
    {
        return currentState;
    }
    /// <summary>
    /// Each case returns, so exactly one state is handled per frame.
    /// </summary>
    void Update()
    {
        switch (currentState)
        {
            #region //IDLE STATE
            case ShapeState.Idle:
                if (!ShapeManager._instance.isStop && !ShapeManager._instance.isMove)
                {
                    isOpposite = true;
                }
                // Once ShapeManager reports stopped and not moving, with no mummy and no moving
                // platforms, every idle shape calls StopElements on each frame this holds.
                if (ShapeManager._instance.isStop && !ShapeManager._instance.isMove && !ShapeManager._instance.isMummy && !PlatformManager.Instance.movingPlatforms) {
                    PlatformManager.Instance.StopElements();
                }
                return;
            #endregion

            #region //MOVE STATE
            case ShapeState.Move:
                //Smooth moving
                this.transform.position = Vector2.MoveTowards(this.transform.position, newPos, cubeSpeed * Time.deltaTime);
                // A keyframe is recorded on every frame of the move, not only when it ends.
                this.gameObject.GetComponent<PathDataHandler>().RecordKeyFrames();
                // Within 0.01 units the shape snaps exactly onto the target so no small offset is
                // left, then becomes Stop and plays the stopping clip.
                if(Vector2.Distance(this.transform.position, newPos) <= 0.01) {
                    this.transform.position = newPos;
                    currentState = ShapeState.Stop;
                    AudioManager.Instance.PlaySoundEfx(AudioManager.Instance.clipStopping, 1f);
                }
                return;
            #endregion

            #region //STOP STATE
            case ShapeState.Stop:
                // A cube returns to Idle when ShapeManager is both stopped and moving. A mummy
                // returns to Idle, firing TurnBack, when ShapeManager is not stopped and
                // isMummyStop is set.
                if(this.gameObject.CompareTag("Cube")) {
                    //if swiped again, continue moving
                    if (ShapeManager._instance.isStop && ShapeManager._instance.isMove)
                    {
                        currentState = ShapeState.Idle;
                    }
                }
                else if(this.gameObject.CompareTag("Mummy")) {
                    if(!ShapeManager._instance.isStop && ShapeManager._instance.isMummyStop) {
                        this.gameObject.GetComponent<Animator>().SetTrigger("TurnBack");
                        currentState = ShapeState.Idle;
                    }
                }
                return;
            #endregion

            #region //DESTROY STATE
            case ShapeState.Destroy:
                // This case does not change currentState, so DestroyShape is called on every frame
                // the shape stays in Destroy.
                ShapeManager._instance.DestroyShape(this.gameObject);
                return;
            #endregion

            #region //RESPAWN STATE
            case ShapeState.Respawn:
                // Respawn takes one frame: it flags the path handler as undoing, reverses the
                // recorded death animation, hands the shape back to ShapeManager and returns to
                // Idle.
                this.gameObject.GetComponent<PathDataHandler>().isUndo = true;
                CheckReverseAnim();
                ShapeManager._instance.AddShape(this.gameObject);
                currentState = ShapeState.Idle;
                return;
            #endregion
        }
    }
    #region //REVERSE ANIM
    /// <summary>
    /// Only the first set flag is reversed, checked in the order fire, mummy, zombie, falls,
    /// kraken, and that flag is cleared. If several were set, the rest remain for a later call.
    /// </summary>
    void CheckReverseAnim()
    {
        if (isFire) {
            gameObject.GetComponent<Animator>().SetTrigger("ReverseFire");
            isFire = false;
        }
        else if (ismummy) {
            gameObject.GetComponent<Animator>().SetTrigger("ReverseMummy");
            ismummy = false;
        }
        else if (isZombie) {
            gameObject.GetComponent<Animator>().SetTrigger("ReverseZombie");
            isZombie = false;
        }
        else if (isFalls) {
            gameObject.GetComponent<Animator>().SetTrigger("ReverseFalls");
            isFalls = false;
        }
        else if (isKraken) {
            gameObject.GetComponent<Animator>().SetTrigger("ReverseKraken");
            isKraken = false;
        }
    }
#endregion

    #region //RESET SIDE CHECKING
    /// <summary>
    /// Clears all four sides so that later trigger contacts decide afresh which moves exist.
    /// </summary>
    public void ResetChecks() {
        isUp = false;
        isDown = false;
        isLeft = false;
        isRight = false;
        Dot.EnableMovesChecking();
    }
#endregion
    #region //MOVE FUNCTION
    /// <summary>
    /// Children 0 to 3 are the up, down, left and right sides, and child 4 is what shapeToFollow is
    /// compared with. Only the shape whose child 4 was registered as leader therefore calls
    /// MoveOtherShapes. Player input is switched off on every move.
    /// </summary>
    public void Move(Vector2 MoveTo)
    {
        newPos = MoveTo;
        currentState = ShapeState.Move;
        if (ShapeManager._instance.shapeToFollow == transform.GetChild(4).gameObject && currentState == ShapeState.Move) {
            ShapeManager._instance.MoveOtherShapes();
        }
        InputManager.Instance.input = false;
    }
#endregion

    #region //CHECK MOVE AVAILABILITY
    //for the first individual cube controller, check for availabilty of that side
    //then move in the direction that is available
    public void CheckMoveAvailabilty(GameObject g, float swipeAngle, bool isLeader)
    {
        if (isLeader)
        {
            // Set before any move so Move can recognise the leader by its fifth child.
            ShapeManager._instance.shapeToFollow = g;
        }
        //right
        if (swipeAngle > 10 && swipeAngle < 80)
        {
            if (HintController.Instance.ISHINT == false)
            {
                if (isRight)
                {
                    // MovedDirection runs before Move so whatever it records is in place before
                    // Move may start the other shapes.
                    ShapeManager._instance.MovedDirection("Right");
                    Move(rightPos);
                    SetHintMoves("R");

                    // On the tutorial level, index -1, a right move fires Moved on the first
                    // tutorial animator; no other direction does this.
                    if (LevelManager.instance.currentLevel == -1 && GamePlay._instance.isTutorial)
                    {
                        Tutorial.Instance.tutorialAnim[LevelManager.instance.currentLevel + 1].SetTrigger("Moved");
                    }
                }
            }
            else
            {
                if (isRight)
                {
                    if (Hint.Instance.HINTDIRECTION == "1R" || Hint.Instance.HINTDIRECTION == "2R")
                    {
                        ShapeManager._instance.MovedDirection("Right");
                        Move(rightPos);
                        SetHintMoves("R");
                        Hint.Instance.DisableTrial();
                    }
                }
            }
        }

        //left
        if (swipeAngle > 185 && swipeAngle < 235)
        {
            if (HintController.Instance.ISHINT == false)
            {
                if (isLeft)
                {
                    ShapeManager._instance.MovedDirection("Left");
                    Move(leftPos);
                    SetHintMoves("L");
                }
            }
            else
            {
                if (isLeft)
                {
                    if (Hint.Instance.HINTDIRECTION == "1L" || Hint.Instance.HINTDIRECTION == "2L")
                    {
                        ShapeManager._instance.MovedDirection("Left");
                        Move(leftPos);
                        SetHintMoves("L");
                        Hint.Instance.DisableTrial();
                    }
                }
            }
        }

        //up
        if (swipeAngle > 100 && swipeAngle < 180)
        {
            if (HintController.Instance.ISHINT == false)
            {
                if (isUp)
                {
                    ShapeManager._instance.MovedDirection("Up");
                    Move(upPos);
                    SetHintMoves("U");
                }
            }
            else
            {
                if (isUp)
                {
                    if (Hint.Instance.HINTDIRECTION == "1U" || Hint.Instance.HINTDIRECTION == "2U")
                    {
                        ShapeManager._instance.MovedDirection("Up");
                        Move(upPos);
                        SetHintMoves("U");
                        Hint.Instance.DisableTrial();
                    }
                }
            }
        }

        //down
        if (swipeAngle > 280 && swipeAngle < 360)
        {
            if (HintController.Instance.ISHINT == false)
            {
                if (isDown)
                {
                    ShapeManager._instance.MovedDirection("Down");
                    Move(downPos);
                    SetHintMoves("D");
                }
            }
            else
            {
                if (isDown)
                {
                    if (Hint.Instance.HINTDIRECTION == "1D" || Hint.Instance.HINTDIRECTION == "2D")
                    {
                        ShapeManager._instance.MovedDirection("Down");
                        Move(downPos);
                        SetHintMoves("D");
                        Hint.Instance.DisableTrial();
                    }
                }
            }
        }
    }
#endregion

    #region //OTHER MOVING CUBE
    //for the other cube controllers, move opposite of first direction
    public void MoveOpposite(bool sameColour, bool isCube)
    {
        // Only same-coloured shapes respond. Each moves opposite to ShapeManager.currentDirection
        // if that side is open, and otherwise becomes Stop. Example: the leader moved Right and
        // isLeft is set, so this shape goes to leftPos. Turn triggers fire only when isCube is
        // false, and a down move fires none. With sameColour false, nothing changes.
        if (sameColour)
        {
            if (isLeft && ShapeManager._instance.currentDirection == "Right")
            {
                if(!isCube)
                this.gameObject.GetComponent<Animator>().SetTrigger("TurnLeft");
                Move(leftPos);
            }
            else if (isRight && ShapeManager._instance.currentDirection == "Left")
            {
                if (!isCube)
                this.gameObject.GetComponent<Animator>().SetTrigger("TurnRight");
                Move(rightPos);
            }
            else if (isDown && ShapeManager._instance.currentDirection == "Up")
            {
                Move(downPos);
            }
            else if (isUp && ShapeManager._instance.currentDirection == "Down")
            {
                if (!isCube)
                this.gameObject.GetComponent<Animator>().SetTrigger("TurnUp");
                Move(upPos);
            }
            else
            {
                currentState = ShapeState.Stop;
            }
        }
    }
#endregion

    #region //CHECK FOR SIDES
    //check one of the 4 sides of the cube and set the state
    public void OnRight(GameObject g, Vector3 pos)
    {
        // Each side is accepted only when g is its matching child, here child 3 for right; the
        // position is then stored as that side's target and the side is marked open.
        if (g == transform.GetChild(3).gameObject)
        {
            rightPos = pos;
            isRight = true;
        }
    }

    public void OnLeft(GameObject g, Vector3 pos)
    {
        if (g == transform.GetChild(2).gameObject)
        {
            leftPos = pos;
            isLeft = true;
        }
    }

    public void OnUp(GameObject g, Vector3 pos)
    {
        if (g == transform.GetChild(0).gameObject)
        {
            upPos = pos;
            isUp = true;
        }
    }

    public void OnDown(GameObject g, Vector3 pos)
    {
        if (g == transform.GetChild(1).gameObject)
        {
            downPos = pos;
            isDown = true;
        }
    }
#endregion

    #region //CHECK FOR DIRECTION FOR HINTS,ANIMS AND SIDES
    //set hints, if for the hidden hint or normal hint
    void SetHintMoves(string Direction)
    {
        // Builds directionMoved as a comma-separated list with prefix 1 for a default shape and 2
        // otherwise. Example: a default shape moving right and then another shape moving up gives
        // "1R,2U", the same form as the hint directions checked above.
        if (isDefault)
        {
            if (ShapeManager._instance.directionMoved == string.Empty)
            {
                ShapeManager._instance.directionMoved = ("1" + Direction);
            }
            else
            {
                ShapeManager._instance.directionMoved += (",1" + Direction);
            }
        }
        else
        {
            if (ShapeManager._instance.directionMoved == string.Empty)
            {
                ShapeManager._instance.directionMoved = ("2" + Direction);
            }
            else
            {
                ShapeManager._instance.directionMoved += (",2" + Direction);
            }
        }
    }

    void SetAnimation()
    {
        // Picks the first side, in the order right, left, up, down, whose stored position equals
        // newPos and plays that animation.
        if (currentState == ShapeState.Move)
        {
            if (newPos == rightPos)
            {
                StartCoroutine(Animate("Right"));
            }
            else if (newPos == leftPos)
            {
                StartCoroutine(Animate("Left"));
            }
            else if (newPos == upPos)
            {
                StartCoroutine(Animate("Up"));
            }
            else if (newPos == downPos)
            {
                StartCoroutine(Animate("Down"));
            }
        }
    }
#endregion

    #region //CHECK WHEN THE CUBE IS ON A PORTAL AND ROCKET
    void OnTriggerStay2D(Collider2D other)
    {
        // Runs on every physics step while a collider overlaps, but only when the undo system is
        // Idle. An Arrow within 0.3 units on the same floor replaces newPos with its destination,
        // so a shape in Move heads there instead.
        if (UndoSysytem.Instance.GetState() == UndoSysytem.UndoState.Idle)
        {
            //CHECK FOR SIDES
            CheckLine(other.gameObject);

            //IF POSITION OF PORTAL IS EQUAL TO CUBE POSITION,
            //DESTINATION OF CUBE IS POARTAL DESTRINATION
            if (other.CompareTag("Arrow") && Vector2.Distance(other.gameObject.transform.position, this.gameObject.transform.position) < 0.3) {
                Arrow arrow = other.GetComponent<Arrow>();
                if (floor == arrow.Floor) {
                    newPos = arrow.Destination;
                }
            }
        }
    }
#endregion

    #region //CHECK FOR SIDES
    void CheckLine(GameObject other)
    {
        // A Start end gives a move toward EndPos, down for a vertical line and right for a
        // horizontal one. An End end gives a move toward StartPos, up or left. Both need the shape
        // Idle, on the line's floor, with the line's Start and End both set.
        if (other.CompareTag("Start") && CurrentState == ShapeState.Idle)
        {
            Line line = other.GetComponentInParent<Line>();
            if(line.Floor == floor && line.Start && line.End) {
                // The first three terms reduce to: IsMummyE is set, or the shape is not a mummy.
                // Example: a mummy on a line with IsMummyE false passes only through the last
                // term, which needs no mummy at either end and IsArrow set.
                if ((!line.IsMummyE && !isMummy) || (line.IsMummyE && isMummy) || (line.IsMummyE && !isMummy) || (!line.IsMummyE && !line.IsMummyS && line.IsArrow))
                {
                    if (line.direction == "Vertical")
                    {
                        OnDown(transform.GetChild(1).gameObject, line.EndPos);

                    }
                    if (line.direction == "Horizontal")
                    {
                        OnRight(transform.GetChild(3).gameObject, line.EndPos);
                    }
                }
            }
        }
        if (other.CompareTag("End") && CurrentState == ShapeState.Idle)
        {
            Line line = other.GetComponentInParent<Line>();
            if (line.Floor == floor && line.Start && line.End) {
                // The same rule as for a Start end, with IsMummyS in the first three terms.
                if ((!line.IsMummyS && !isMummy) || (line.IsMummyS && isMummy) || (line.IsMummyS && !isMummy) || (!line.IsMummyE && !line.IsMummyS && line.IsArrow))
                {

                    if (line.direction == "Vertical")
                    {
                        OnUp(transform.GetChild(0).gameObject, line.StartPos);
                    }
                    if (line.direction == "Horizontal")
                    {
                        OnLeft(transform.GetChild(2).gameObject, line.StartPos);
                    }
                }
            }
        }
    }
#endregion

    #region //ANIMATION
    //animate the cube
    IEnumerator Animate(string direction)
    {
        // Plays the Animator state named by direction, such as "Right", then waits half a second
        // before the coroutine ends.
        anim.Play(direction);
        yield return new WaitForSeconds(0.5f);
        StopCoroutine("Animate");
    }

    #endregion
}
