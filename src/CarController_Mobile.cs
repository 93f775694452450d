using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

// Controls all car logic
public class CarController_Mobile : MonoBehaviour
{

    public TrackGenerator track;
    public float speed;
    public bool isInvincible;
    public bool headStart;
    public UnityAction rewardedVideoListener;
    public UnityAction headStartListener;
    private Skidmark[] skids = null; // Array of tire skidmarks (standard Unity prefab)
    private CarInfo carInfo; // Selected car's info

    private bool m_Invincible;
    private bool hasCollided;
    private bool canDrive;
    static int s_BlinkingValueHash;
    
    // Car variables
    private bool pressed;                                   // holds true if the finger is touched on the screen
    protected const float k_DefaultInvincibleTime = 2f;     // The default amount of time to make the player temporarily invincible after a hit.

    private List<ParticleSystem> smoke = new List<ParticleSystem>(4); // Tire smoke particle systems

  
    // Wheel holders
    private Transform FLWheel;
    private Transform FRWheel;
    private Transform RLWheel;
    private Transform RRWheel;
    public Vector3 currentPos;
    public Vector3 currentRotation;
    

    // Body directions will be dependent on tires!
    public static bool isRevived; // Holds if game is revived to restart
    private GameObject car; // Instiated car model
    private Transform trans; // Reference to an object itself
    private CarState state; // What state of movement the car is doe
    private Vector3 currDirection; // Current direction of the car, used to set tires
    private Vector3 nextDirection; // Next direction
    private float carRotationSpeed = 360f; // Rotation speed of a car, used to guide it in corners

    private Transform[] visualWheels = new Transform[4]; // Array of VISUAL wheels

    private bool cornerPassed = true;  // Flag for corner

    private Vector3 currentRowStartPos; // Middle line for cars

    // Car's movement and other parameters
    private Quaternion targetBodyRotation;
    private Quaternion targetFLRotation;
    private Quaternion targetFRRotation;
    private float currentSpeed;

    private bool crashed; // Flag for detection

    public GameObject tireParticles; // Smoke prefab

    public Text distance;
    public float distVal; // Car's distance

    private Vector3 contactPoint; // To instantiate crash particle


    private void OnEnable()
    {
        // Awake runs before OnEnable, so these register Revive and HeadStart rather than null
        // delegates. The event names must match the publisher's strings exactly.
        EventManager.StartListening("RewrdedVideoListener", rewardedVideoListener);
        EventManager.StartListening("HeadStartListener", headStartListener);
    }

    private void OnDisable()
    {
        // Removes the same delegate instances stored in Awake, so a disabled or destroyed car no
        // longer receives revive or head start events.
        EventManager.StopListening("HeadStartListener", headStartListener);
        EventManager.StopListening("RewrdedVideoListener", rewardedVideoListener);
    }

    private void HeadStart()
    {
        headStart = true;
        Debug.Log("HEad STart");
        // The head start lasts 15 seconds. InvincibleTimer clears headStart at the end, which also
        // stops OnTriggerStay from auto-cornering.
        StartCoroutine(InvincibleTimer(15f));
    }

    private void Awake()
    {
        rewardedVideoListener = Revive;
        headStartListener = HeadStart;
        // The hash is cached once for InvincibleTimer. A global shader value outlives the scene,
        // so it is reset to 0 here.
        s_BlinkingValueHash = Shader.PropertyToID("_BlinkingValue");
        Shader.SetGlobalFloat("_BlinkingValue", 0f);
    }

    /// <summary>
    /// Counts 3 seconds before input is enabled. The text shows whole seconds truncated, so 2.4
    /// shows "2" and the last second shows "0".
    /// </summary>
    public IEnumerator CountDownCoroutine()
    {
        float countDownTime = 3f;

        GameManager.instance.countDownText.gameObject.SetActive(true);
        GameManager.instance.countDownText.text = string.Empty + (int)countDownTime;

        GetComponent<Rigidbody>().isKinematic = true;

        while (countDownTime > 0f)
        {
            // Yielding before subtracting keeps the full "3" on screen for the first frame.
            yield return null;

            countDownTime -= Time.deltaTime;
            GameManager.instance.countDownText.text = string.Empty + (int)countDownTime;
        }

        GameManager.instance.countDownText.gameObject.SetActive(false);
        // Update returns early until this is set, so no distance or input is processed during the
        // countdown.
        canDrive = true;
        GetComponent<Rigidbody>().isKinematic = false; // Start the game
    }

    /// <summary>
    /// Scores go to PlayerPrefs because loading scene 3 destroys this object, and GameStart reads
    /// them back. Time scale is global and is left near zero by a collision, so it is restored
    /// before the load.
    /// </summary>
    private void Revive()
    {
        Time.timeScale = 1f;
        PlayerPrefs.SetInt("reviveCoins", GameManager.instance.coinScore);
        PlayerPrefs.SetInt("reviveDistance", (int)this.distVal);
        // Stored as an int, so the fractional part of the drift score and distance is dropped on
        // revive.
        PlayerPrefs.SetInt("reviveDrift", (int)GameManager.instance.DriftScore);
        Debug.Log("Drift = " + PlayerPrefs.GetInt("reviveDrift"));
        // Static, so it survives the scene reload and tells the next car's GameStart to restore
        // the saved values.
        isRevived = true;
        GameManager.instance.revivePanel.SetActive(false);
        SceneManager.LoadScene(3);
    }

    private void Start()
    {
        trans = GetComponent<Transform>();

        if (track == null)
        {
            Debug.LogError("TrackGenerator script is not assigned to CarController");            
        }

        // The order matters. The model needs carInfo, the mounts need the model, wheels and smoke
        // need the mounts, and skidmarks are collected from children after these are spawned.
        LoadCarInfo(); // Load selected car's preset info
        InstantiateCarModel(); // Instiate model
        GetWheelMountPoints(); // Find holders for tires        
        SetupWheels(); // Instiate tire prefabs
        GetSkidmarks(); // Save reference on all skidmarks of a car
        GetSmoke(); // Get references on all the smoke

        // Must precede GameStart, which orients the tires and camera from currDirection and
        // nextDirection.
        GetDirections(); // Save direction transform in instance variables        

        GameStart(); // Sequence that is played when the game starts
    }

    /// <summary>
    /// Initiate all values when the car spawns. If the car is revived, get it's variables from
    /// <see cref="PlayerPrefs"/>
    /// </summary>
    private void GameStart()
    {
        if (isRevived)
        {
            // Load all data if player revived
            distVal = PlayerPrefs.GetInt("reviveDistance");
            GameManager.instance.driftScore = PlayerPrefs.GetInt("reviveDrift");
            GameManager.instance.coinScore = PlayerPrefs.GetInt("reviveCoins");
            // Restored once: a later restart or new run starts from zero.
            isRevived = false;
        }

        targetFLRotation = Quaternion.LookRotation(currDirection, trans.up); // Set tires in correct direction
        // The right tire faces the negated direction. The same pairing is used when a drift
        // starts.
        targetFRRotation = Quaternion.LookRotation(-currDirection, trans.up);
        currentRowStartPos = track.GetRowStartPosition(0); // Set middle line
        GameManager.instance.cam.RotateCam(currDirection, nextDirection); // Rotate camera to the corner

        currentSpeed = 0f;
        // Scales both distance gain in Update and straight-line movement in MoveForward.
        GameConstants.speedFactor = .7f;

        StartCoroutine(CountDownCoroutine());
    }

    /// <summary>
    /// Load all data about a selected car
    /// </summary>
    private void LoadCarInfo()
    {
        string selectedCar = PlayerPrefs.GetString("SelectedCar");
        // The saved name must match a CarInfo asset under a Resources folder.
        carInfo = Resources.Load(selectedCar, typeof(CarInfo)) as CarInfo;
    }

    /// <summary>
    /// Firended to save reference to the first two directions
    /// </summary>
    private void GetDirections()
    {
        // Index 0 is the segment being driven and 1 the next. This is re-read after each corner
        // once the track has shifted.
        currDirection = track.GetDirections(0);
        nextDirection = track.GetDirections(1);
    }

    /// <summary>
    /// Instuiate the car body
    /// </summary>
    private void InstantiateCarModel()
    {
        car = Instantiate(carInfo.carBody, trans.position, trans.rotation); // Instiate a car body
        car.transform.SetParent(trans, false); // Set it as a child 
    }

    /// <summary>
    /// Save reference to the wheel holders of the selected car body
    /// </summary>
    private void GetWheelMountPoints()
    {
        if (carInfo.carBody == null)
        {
            Debug.LogError("CarBody prefab is not assigned!");
        }

        // Holders must be direct children of the body with these exact names.
        FLWheel = car.transform.Find("FLWheel");
        FRWheel = car.transform.Find("FRWheel");
        RLWheel = car.transform.Find("RLWheel");
        RRWheel = car.transform.Find("RRWheel");

        if (FLWheel == null || FRWheel == null || RLWheel == null || RRWheel == null)
        {
            Debug.LogError("Some of wheel holders cannot be found!");
        }
    }

    /// <summary>
    /// Instiate all 4 wheels and save them for later
    /// </summary>
    private void SetupWheels()
    {
        // Setting up all visual wheels
        visualWheels[0] = Instantiate(carInfo.wheelPrefab, FLWheel.position, FLWheel.rotation).transform;
        // Slot order is FL, RL, FR, RR. SpinWheels treats 0 and 1 as the left side, 2 and 3 as the
        // right, and 1 and 3 as the rear.
        visualWheels[0].transform.SetParent(FLWheel);

        visualWheels[1] = Instantiate(carInfo.wheelPrefab, RLWheel.position, RLWheel.rotation).transform;
        visualWheels[1].transform.SetParent(RLWheel);

        visualWheels[2] = Instantiate(carInfo.wheelPrefab, FRWheel.position, FRWheel.rotation).transform;
        visualWheels[2].transform.SetParent(FRWheel);

        visualWheels[3] = Instantiate(carInfo.wheelPrefab, RRWheel.position, RRWheel.rotation).transform;
        visualWheels[3].transform.SetParent(RRWheel);
    }

    /// <summary>
    /// Save reference to all the skidmarks of a car
    /// </summary>
    private void GetSkidmarks()
    {
        // Set all skidmarks
        skids = trans.GetComponentsInChildren<Skidmark>();
    }

    /// <summary>
    /// Turn skidmarks on and off based on the input
    /// </summary>
    /// <param name="on">Whether to create skids (TRUE) or not (FALSE)</param>
    private void Skidmarks(bool on)
    {
        // Does nothing when the car has no Skidmark components.
        for (int i = 0; i < skids.Length; ++i)
        {
            skids[i].emit = on;
        }
    }

    /// <summary>
    /// Store references to 2 or 4 particle smoke prefabs. Based on car drivetrain there will be
    /// 2 smoke yets for FWD or RWD cars and 4 for AWD car
    /// </summary>
    private void GetSmoke()
    {

        // Any drivetrain other than rear gets front smoke and any other than front gets rear
        // smoke, so all-wheel drive gets four emitters.
        GameObject smokePrefab = null;

        // Setting up all smoke
        if (carInfo.drivetrain != Drivetrain.RearWheel) // If we drift with front wheels - setup FW particle system
        {
            smokePrefab = Instantiate(tireParticles, FLWheel.position, Quaternion.identity);
            smoke.Add(smokePrefab.GetComponent<ParticleSystem>());
            // Needs the holder to have at least one child. The world position is kept.
            smokePrefab.transform.SetParent(FLWheel.GetChild(0), true);

            smokePrefab = Instantiate(tireParticles, FRWheel.position, Quaternion.identity);
            smoke.Add(smokePrefab.GetComponent<ParticleSystem>());
            smokePrefab.transform.SetParent(FRWheel.GetChild(0), true);
        }

        if (carInfo.drivetrain != Drivetrain.FrontWheel) // If we drift with rear wheels - setup RW particle system
        {
            smokePrefab = Instantiate(tireParticles, RRWheel.position, Quaternion.identity);
            smoke.Add(smokePrefab.GetComponent<ParticleSystem>());
            smokePrefab.transform.SetParent(RRWheel.GetChild(0), true);

            smokePrefab = Instantiate(tireParticles, RLWheel.position, Quaternion.identity);
            smoke.Add(smokePrefab.GetComponent<ParticleSystem>());
            smokePrefab.transform.SetParent(RLWheel.GetChild(0), true);
        }

        // Emitters stay off until a drift starts.
        TurnSmoke(false);
    }

    /// <summary>
    /// Turn smoke based on the input
    /// </summary>
    /// <param name="on">Whether to turn smoke ON (TRUE) or OFF (FALSE)</param>
    private void TurnSmoke(bool on)
    {
        for (int i = 0; i < smoke.Count; ++i)
        {
            // The module is a struct handle. Setting enabled on the copy still applies to the
            // particle system.
            ParticleSystem.EmissionModule em = smoke[i].emission;
            em.enabled = on;
        }
    }

    /// <summary>
    /// Make smoke thicker (bigger alpha) the faster the car is going
    /// </summary>
    private void SmokeBasedOnSpeed()
    {
        // instead of calculating smoke percentage based on speed and acceleration - do the opposite
        // take it directly from the current value of speed / top speed ratio, since speed is approaching it anyway

        float alpha = currentSpeed / carInfo.topSpeed; // Calculate alpha based on speed/topSpeed ratio        

        // Assign the same color to each particle system        
        for (int i = 0; i < smoke.Count; ++i)
        {
            smoke[i].startColor = new Color(1f, 1f, 1f, alpha); // Set smoke particle from white to transparent
        }
    }

    // Update is called once per frame
    private void Update()
    {
        if (!canDrive || crashed) return; // Don't move at all until start counter

        // Distance grows at 4 × speedFactor per second regardless of currentSpeed. At the starting
        // 0.7 that is 2.8 per second.
        distVal += 4f * GameConstants.speedFactor * Time.deltaTime;
        distance.text = distVal.ToString("F"); // Update distance

        #region Touch and move the screen
        if (state == CarState.MoveForward)
        {

            if (Input.GetMouseButtonDown(0) || isInvincible)
            {
                GameManager.instance.driftSource.Play();
                // This is done so player would instantly know how to drift
                PlayerPrefs.SetInt(GameConstants.help, 1);
            }

            // A drift starts once per corner. cornerPassed is cleared here and set again only when
            // a Corner trigger is left, so holding longer does not restart it.
            if (pressed || isInvincible)
            {
                // Set target rotation and tire rotation directions, also turn on all other bools
                if (cornerPassed)
                {
                    cornerPassed = false;

                    // Based on drivetrain the car body will go inward or outward of a corner
                    float dirAngle = carInfo.steerAngle / 60f;
                    // steerAngle / 60, so 30 gives 0.5. Front drive uses 1 − 0.5 = 0.5 and blends
                    // the current direction in. The others use −0.5 and subtract it, so the body
                    // swings past the new direction.
                    if (carInfo.drivetrain == Drivetrain.FrontWheel) // FWD
                    {
                        dirAngle = 1f - dirAngle;
                    }
                    else // AWD or RWD
                    {
                        dirAngle *= -1;
                    }

                    targetBodyRotation = Quaternion.LookRotation(nextDirection + currDirection * (dirAngle), Vector3.up);

                    targetFLRotation = Quaternion.LookRotation(nextDirection, trans.up);
                    targetFRRotation = Quaternion.LookRotation(-nextDirection, trans.up);

                    Skidmarks(true);
                    TurnSmoke(true);

                    state = CarState.Drifting;
                }
            }

            MoveForward();
            SpinWheels();
        }
        else if (state == CarState.Drifting)
        {
            // Release or invincibility ends the drift, and Drift still runs once this frame.
            if (!pressed || isInvincible)
            {
                GameManager.instance.driftSource.Stop();
                // Set all corners
                currDirection = nextDirection;
                // Index 2 is used because the track has not shifted yet. OnTriggerExit re-reads 0
                // and 1 after CornerPassed.
                nextDirection = track.GetDirections(2);

                // Rotate camera
                GameManager.instance.cam.RotateCam(currDirection, nextDirection);

                // Set target rotation and decrease speed
                targetBodyRotation = Quaternion.LookRotation(currDirection, Vector3.up);
                // Each corner exit costs 10% of speed (20 becomes 18), and MoveForward accelerates
                // back.
                currentSpeed *= .9f;

                // Turn off drift state
                Skidmarks(false);
                TurnSmoke(false);

                state = CarState.MoveForward;
            }

            Drift();
            SpinWheels();
        }
        #endregion



        // Rotate body based on target rotation
        trans.rotation = Quaternion.RotateTowards(trans.rotation, targetBodyRotation, Time.deltaTime * carRotationSpeed);


        // Every frame update front wheel while drifting and moving straight
        FRWheel.rotation = targetFRRotation;
        // Front holders are set absolutely every frame, overriding the body's rotation on them.
        FLWheel.rotation = targetFLRotation;
    }
    /// <summary>
    /// The only writer of pressed, which Update reads as the drift-hold state.
    /// </summary>
    public void OnPointerUpDown(bool val)
    {
        pressed = val;
    }
    public void startMovement()
    {

        hasCollided = false;
    }
    private void MoveForward()
    {
        if (!GameManager.instance.carSource.isPlaying) { GameManager.instance.carSource.Play(); }
        // Increase current speed to approach top speed
        currentSpeed += carInfo.acceleration * Time.deltaTime;


        // Limit the speed
        if (currentSpeed >= carInfo.topSpeed) { currentSpeed = carInfo.topSpeed; }

        // Position uses speed, not currentSpeed. currentSpeed only affects centering rate, wheel
        // spin and smoke alpha.
        trans.Translate(currDirection * speed * GameConstants.speedFactor * Time.deltaTime, Space.World); // Move forward until the state is changed

        // Centering runs only after the corner trigger is left, so it does not fight the drift.
        if (cornerPassed)
        {
            GuideCarToTheMiddle();
        }
    }
    private void GuideCarToTheMiddle()
    {
        GameManager.instance.driftSource.Stop();
        TurnSmoke(false);
        // Will set Y axis in a middle
        if (cornerPassed)
        {
            float valueToChange;

            // Ranges from 1 to 2. A gap of 2 at dt 0.02 and modifier 1.5 moves 0.06 this frame,
            // easing in without overshoot.
            float guideModifier = 1f + currentSpeed / carInfo.topSpeed;

            // The dominant axis picks which coordinate to correct. A tie corrects x.
            if (Mathf.Abs(currDirection.x) > Mathf.Abs(currDirection.z)) // Car is moving on X axis
            {
                valueToChange = Mathf.Abs(trans.position.z - currentRowStartPos.z);
                trans.position = Vector3.MoveTowards(trans.position,
                    new Vector3(trans.position.x, trans.position.y, currentRowStartPos.z),
                    valueToChange * Time.deltaTime * guideModifier);
            }
            else // Z axis
            {
                valueToChange = Mathf.Abs(trans.position.x - currentRowStartPos.x);
                trans.position = Vector3.MoveTowards(trans.position,
                    new Vector3(currentRowStartPos.x, trans.position.y, trans.position.z),
                    valueToChange * Time.deltaTime * guideModifier);
            }

        }
    }
    private void Drift()
    {
        TurnSmoke(true);
        // Unlike MoveForward, drift movement is not scaled by speedFactor.
        trans.Translate(currDirection * speed * Time.deltaTime, Space.World);

        // Lessen speed while drifting so the car can dinamically approach target speed after corner
        currentSpeed -= carInfo.grip * Time.deltaTime;
        if (currentSpeed <= 0f) { currentSpeed = 0f; }

        // This checks the public speed, not currentSpeed. Score accrues at speed / 10 × grip per
        // second, so speed 20 and grip 2 give 4 points per second.
        if (speed <= 0)
        {
            speed = 0;
        }
        else
        {
            GameManager.instance.AddDriftScore(speed/10 * carInfo.grip * Time.deltaTime);
        }
    }

    /// <summary>
    /// Rotate VISUAL wheels while moving straight
    /// </summary>
    private void SpinWheels()
    {
        // The left wheels turn positively and the right negatively, since the two sides face
        // opposite ways.
        if (state == CarState.MoveForward)
        {
            // Rotate wheels
            for (int i = 0; i < 2; ++i)
            {
                visualWheels[i].Rotate(Vector3.right * currentSpeed * 180 * Time.deltaTime, Space.Self);
            }

            for (int i = 2; i < 4; ++i)
            {
                visualWheels[i].Rotate(Vector3.right * currentSpeed * 180 * Time.deltaTime * (-1), Space.Self);
            }
        }
        else if (state == CarState.Drifting)
        {
            // Rear wheels spin unless the car is front-wheel drive
            if (carInfo.drivetrain != Drivetrain.FrontWheel)
            {
                // While drifting, only the driven wheels spin.
                visualWheels[1].Rotate(Vector3.right * currentSpeed * 180 * Time.deltaTime, Space.Self);
                visualWheels[3].Rotate(Vector3.right * currentSpeed * 180 * Time.deltaTime * (-1), Space.Self);
            }

            // Front wheels spin unless the car is rear-wheel drive
            if (carInfo.drivetrain != Drivetrain.RearWheel)
            {
                visualWheels[0].Rotate(Vector3.right * currentSpeed * 180 * Time.deltaTime, Space.Self);
                visualWheels[2].Rotate(Vector3.right * currentSpeed * 180 * Time.deltaTime * (-1), Space.Self);
            }
        }
    }

    /// <summary>
    /// Crash a car at the contact point of the collision
    /// </summary>
    public void CrashCarAt()
    {
        // The effect spawns midway between the contact point and the car, on the ground. Contact
        // (4,1,0) with the car at (2,1,0) gives (3,0,0).
        Vector3 position = contactPoint;

        crashed = true;

        position = (position + trans.position) / 2f; // Get middle point

        position.y = 0f;

        currentSpeed = 0f;

        Skidmarks(false); // Turn skidmarks off

        GameManager.instance.GameOver();

        // Rotate cam and push it backward from the left or right of the wall
        GameManager.instance.cam.LookAtThisPos(position);

        Instantiate(GameManager.instance.crashEffect, position, Quaternion.identity); // Instantiate Particle 

        GameManager.instance.explosionSource.Play();
        GameManager.instance.driftSource.Stop();
        // Destroy takes effect at the end of the frame, so the lines above all run. It also
        // removes the body, wheels and smoke children and stops this object's coroutines.
        Destroy(gameObject); // Destroy objects
    }

    /// <summary>
    /// Invincible timer
    /// </summary>
    /// <param name="timer">Duration of invinciblity</param>
    protected IEnumerator InvincibleTimer(float timer)
    {
        m_Invincible = true;
        Debug.Log("Starting Invincible Coroutone");
        float time = 0f;
        GameManager.instance.freRun.SetActive(true);
        float currentBlink = 1f;
        float lastBlink = 0f;
        
        // Runs while m_Invincible is set and the timer has not elapsed.
        while (time < timer && (m_Invincible))
        {
            Shader.SetGlobalFloat(s_BlinkingValueHash, currentBlink);

            yield return null;

            time += Time.deltaTime;
            lastBlink += Time.deltaTime;
            // The slider drains by elapsed seconds and is set to 10 afterwards whatever the timer
            // length.
            GameManager.instance.freeRunSlider.value -= Time.deltaTime;
            // The blink flips between 1 and 0 roughly every 0.1 s.
            if(lastBlink > 0.1f)
            {
                lastBlink = 0f;
                currentBlink = 1f - currentBlink;
            }
        }
        GameManager.instance.freeRunSlider.value = 10f;
        GameManager.instance.freRun.SetActive(false);
        Shader.SetGlobalFloat(s_BlinkingValueHash, 0f);
        // Clearing headStart ends OnTriggerStay's automatic cornering.
        headStart = false;
        m_Invincible = false;
    }

    void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.CompareTag("Wall"))
        {
            // Only the first contact is kept. CrashCarAt uses it for the effect position.
            contactPoint = other.contacts[0].point; // Save contact point where collision occured

            // When a rewarded video is ready, the revive panel is shown instead of crashing.
            if (ConsoliAds.Instance.IsRewardedVideoAvailable(1))
            {
                GameManager.instance.revivePanel.SetActive(true);
            }
            else
            {
                this.CrashCarAt();
            }

            // Applies in both branches. Revive sets it back to 1.
            Time.timeScale = 0.0000001f;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Corner"))
        {
            // Ends this corner's auto-turn. OnTriggerStay can set it again in the next corner.
            isInvincible = false;
            // Must run before GetDirections so indices 0 and 1 refer to the new segments.
            track.CornerPassed(); // Generate next 2 corners
            GetDirections(); // Get next track direction to turn car in a correct rotation
            currentRowStartPos = track.GetRowStartPosition(1); // Get one past track position to move car to middle of the line

            cornerPassed = true; // Mark this boolean as true so the car can USE turnCar function
            currentPos = this.transform.position;
            currentRotation = this.transform.localEulerAngles;
            Debug.Log(this.transform.localEulerAngles);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Corner"))
        {
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (other.CompareTag("Corner") && headStart)
        {

            RaycastHit hit;
            // During a head start, a wall closer than 7 units ahead (out of a 10-unit ray) sets
            // isInvincible, which Update treats like a held finger.
            if (Physics.Raycast(transform.position, transform.forward, out hit, 10.0f))
            {
                Debug.DrawRay(transform.position, transform.forward * hit.distance, Color.red);
                if(hit.collider.gameObject.CompareTag("Wall"))
                {
                    if(hit.distance < 7.0f)
                        isInvincible = true;
                }
                
            }
        }
    }

    IEnumerator SetInvincibleCoroutine()
    {
        yield return new WaitForSeconds(0.05f);
        isInvincible = true;
        StopCoroutine(SetInvincibleCoroutine());
    }
}
