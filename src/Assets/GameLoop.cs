/*
 * Runs a golf shot as a per-frame state machine on the ball object. Update dispatches on
 * currState. State 0 waits until the Rigidbody2D is at rest, refreshes the HUD and counts a
 * stroke. States 1 to 3 pick the club, set the aim from the mouse and set a cycling power. State 4
 * sets the body's velocity and returns to state 0. Every exit goes through rageQuit, which needs a
 * SceneSwitch on the same object, and aiming needs a LineRenderer there.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameLoop : MonoBehaviour
{
    [SerializeField] private float iniX = -4;
    [SerializeField] private float iniY = -5;
    [SerializeField] private int par = 6;
    [SerializeField] private int framesThresh = 10;
    [SerializeField] private float powerCorrection = 1.2f;
    /// <summary>
    /// Top of the power range and the divisor that maps power onto the slider's 0 to 1 range.
    /// </summary>
    private int defMaxPower = 50;
    [SerializeField] private float defSliderSpeed = 40;
    [SerializeField] private GameObject AngTrack;
    [SerializeField] private GameObject PowTrack;
    [SerializeField] private GameObject PowSlide;
    [SerializeField] private GameObject StrokeCnt;
    [SerializeField] private GameObject ParDisplay;

    [SerializeField] private GameObject target;

    private int stroke;         //Stroke counter
    private int clubPicked;     //Which club to pick
    private bool holeFlag;      //Check for completion and stuff

    private float shotX;
    private float shotY;
    private float currDeg;
    /// <summary>
    /// Moves from 0 to 4 in order, and state 4 resets it to 0; Update ignores any other value.
    /// </summary>
    private int currState;      //Current Game State
    private float currPower;    //Current power

    // Start is called before the first frame update
    void Start()
    {
        transform.position = new Vector2(iniX,iniY);
        //Always to Zero at start
        currState = 0;
    }

    // Update is called once per frame
    void Update()
    {
        // Cancel works in every state and skips the state handler for this frame.
        if(Input.GetButtonDown("Cancel"))
        {
            rageQuit(1);
            return;
        }
        switch(currState)
        {
            case 0: //Check movement
                    state0();
                    break;
            case 1: //Select club
                    state1();
                    break;
            case 2: //Select angle
                    state2();
                    break;
            case 3: //Select power
                    state3();
                    break;
            case 4: //Give a velocity and chip
                    state4();
                    break;
        }
    }

    /// <summary>
    /// val only adds a log line; every call loads the next scene in build order.
    /// </summary>
    private void rageQuit(int val)
    {
        if(val > 0)
        {
           Debug.Log("Are you sure you want to quit?"); 
        }
        GetComponent<SceneSwitch>().LoadNextScene();
    }

    private void state0()
    {
        Debug.Log("I'm in state 0!");

        ParDisplay.GetComponent<Text>().text = "Par: " + par;
        StrokeCnt.GetComponent<Text>().text = "Stroke: " + stroke;

        if(!checkIsMoving())
        {
            // A ball resting below y = -7 counts as holed.
            if(transform.position.y < -7)
            {
                holeFlag = true;
                nextLevel();
            }
            PowTrack.GetComponent<Text>().text = "POWER: " + 0;
            PowSlide.GetComponent<Slider>().value = 0;
            // With par 6, the seventh time the ball comes to rest pushes stroke to 7 and loads the
            // next scene.
            stroke++;
            if(stroke > par)
            {
                rageQuit(0);
            }
            currDeg = 0;
            currPower = 0;
            currState++;
        }
    }

    private void state1()
    {
        Debug.Log("I'm in state 1!");

        clubPicked = 0; //Give only one club
        currState++;
    }

    private void state2()
    {
        Debug.Log("I'm in state 2!");

        Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // Atan gives -90 to 90 degrees, so aiming up-left is negative: dx = -2 and dy = 2 gives
        // -45.
        currDeg = Mathf.Atan((mousePos.y - transform.position.y)/(mousePos.x - transform.position.x))*180/Mathf.PI;

        target.transform.position = Input.mousePosition;
        GetComponent<LineRenderer>().SetPosition(0,transform.position);
       
        GetComponent<LineRenderer>().SetPosition(1,mousePos+new Vector3(0,0,1));


            // Aim is accepted only at or above the ball's height, so a negative currDeg always
            // means up-left.
            if(mousePos.y >= transform.position.y)
            {
                AngTrack.GetComponent<Text>().text = "ANGLE: " + (int)currDeg + " deg";
                if(Input.GetButtonDown("Fire1"))
                {
                    shotX = mousePos.x - transform.position.x;
                    shotY = mousePos.y - transform.position.y;
                    currState++;
                }
            }
            else
            {
                AngTrack.GetComponent<Text>().text = "Do not go below horizontal"; 
            }
    }

    private void state3()
    {
        Debug.Log("I'm in state 3!");

        // With speed 40, power rises 0.4 per frame, so it passes 50 after about 125 frames and
        // wraps to 0.
        currPower += defSliderSpeed/100;
        PowTrack.GetComponent<Text>().text = "POWER: " + (int)currPower;
        // A click keeps this frame's power, which state 4 then uses.
        if(Input.GetButtonDown("Fire1"))
        {
            currState++;
        }
        PowSlide.GetComponent<Slider>().value =  currPower/defMaxPower;
        if(currPower > defMaxPower)
        {
            currPower = 0;
        }
        
    }

    private void state4()
    {
        Debug.Log("I'm in state 4!");

        currPower = (int)currPower;
        Vector2 v;
        // Cos and sin of a negative angle point down-right, so both are negated to point up-left:
        // -45 degrees becomes (-0.707, 0.707). Power 30 gives speed 30 / 1.2 = 25.
        if(currDeg >= 0)
        {
            v = new Vector2(currPower/powerCorrection * Mathf.Cos(currDeg*Mathf.PI/180), currPower/powerCorrection * Mathf.Sin(currDeg*Mathf.PI/180));
        }
        else
        {
            v = new Vector2( - currPower/powerCorrection * Mathf.Cos(currDeg*Mathf.PI/180), - currPower/powerCorrection * Mathf.Sin(currDeg*Mathf.PI/180));
        }
        GetComponent<Rigidbody2D>().velocity = v;
        // Back in state 0, the next shot waits until the ball stops.
        currState = 0;
    }

    /// <summary>
    /// Returns true while the body has any velocity, so state 0 keeps waiting until physics brings
    /// it to rest.
    /// </summary>
    private bool checkIsMoving()
    {
        Vector2 zero = new Vector2(0,0);
        for(int i=0; i<framesThresh; i++)
        {
            if(GetComponent<Rigidbody2D>().velocity != zero)
            {
                Debug.Log("STILL MOVING!!");
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Called from state 0 once the ball rests in the hole area.
    /// </summary>
    private void nextLevel()
    {
        Debug.Log("YOU WIN!");
        rageQuit(0);
    }
}
