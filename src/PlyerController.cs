/*
 * Drives the player object through a run: before Go it drifts slowly forward, and after Go it
 * steps forward every frame, spins its mesh, and updates the distance, progress slider and gem
 * score. Trigger contacts decide the outcome: GameOver stops the run, Perfect raises a streak,
 * Color recolors the scene, and Gem adds a point. Three counted perfects start a fever that
 * doubles speed for three seconds. In Mode 0 the run completes when z reaches the finish distance
 * set in Go. Speeds, distances and the score come from and go back to Preferences.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class PlyerController : MonoBehaviour
{
    public EnvironmentGenerator environmentGenerator;
    public GameManager GM;
    public LevelManager levelManager;
    public ZooningManager zooningManager;
    public InputController inputController;
    public CurveController curveController;
    public Text txtDistance;
    public Text txtScore;
    public Slider slider;
    public GameObject levelCompleteFlag;
    public GameObject txtLevelComplete;
    public GameObject gameOverParticles;
    public GameObject perfectParticles;
    public GameObject colorParticles;
    public GameObject gemCollectParticles ;

    /// <summary>
    /// Player position when Go ran; the slider shows progress as the z travelled since then.
    /// </summary>
    Vector3 lastPosition;
    /// <summary>
    /// Offset added to the current z for the shown distance. Go sets it so the display starts at
    /// LevelEndDistance.
    /// </summary>
    int coveredDistance;
    bool running;
    public bool perfect = false;
    GameObject rotateMesh;
    float rotationSpeed = 100f;
    public bool complete = false;

    /// <summary>
    /// Z at which a Mode 0 run completes. Go sets it to LevelStartDistance plus the starting z.
    /// </summary>
    float currentDistance = 100;
    /// <summary>
    /// Gem score for this session, seeded from Preferences. It is written back only in Complete, or
    /// on game over when complete is true.
    /// </summary>
    int temScore;

    bool again;
    /// <summary>
    /// Interpolation progress for the forward step; again marks that a step is under way.
    /// </summary>
    float t;

    /// <summary>
    /// Turned on by Go so the HUD only updates once the run has started.
    /// </summary>
    bool calculate;

    public float playerSpeed = 10;


    public GameObject[] speedParticles;
    /// <summary>
    /// Index of the next speed particle that AcitveOther will enable.
    /// </summary>
    int particleCount = 0;

    public GameObject perfectText;
    /// <summary>
    /// Perfects counted since the last fever; reaching 3 calls GetFever, which resets it.
    /// </summary>
    public int perfectCount = 0;
    public GameObject feverText;
    public bool fever = false;

    GameObject alignPart;
    GameObject colorObject;

    /// <summary>
    /// Speeds saved by GetFever and restored by FinishFever.
    /// </summary>
    float lastSpeed,lastRotationSpeed;

  
    /// <summary>
    /// True before Go, while Update applies the fixed idle drift; Go clears it.
    /// </summary>
    public bool slowMotion = true;



    /// <summary>
    /// Loads the run speeds. It also cancels the delayed AlighFirst so it cannot fire after the
    /// player has already started.
    /// </summary>
    void AwakeGo()
    {
        playerSpeed = Preferences.Instance.Speed;
        rotationSpeed = Preferences.Instance.RotationSpeed;
        CancelInvoke("AlighFirst");
    }


    void Start()
    {
        temScore = Preferences.Instance.Score;
        txtScore.text = temScore.ToString();
        rotateMesh = transform.GetChild(0).gameObject;

        // Aligns the first part after 3 s, unless Go cancels it first.
        Invoke("AlighFirst", 3f);

    }

    void AlighFirst()
    {
        environmentGenerator.AlignFirst();
    }
    void Update()
    {
        if (running)
        {
            if (!again)
            {
                again = true;
                t = 0;
            }



            // The loop finishes inside one frame, so each frame moves the player exactly
            // playerSpeed units forward. With 0.3 and 60 frames per second that is 18 units per
            // second, which is why lower frame rates get a larger Speed.
            var start = transform.position;
            while (t < 1)
            {
                t += Time.deltaTime;
                transform.position = Vector3.Lerp(start, start + Vector3.forward * playerSpeed, t);
                if (t >= 1)
                {
                    again = false;
                }
            }


            // Unlike the forward step, the spin is scaled by deltaTime, so it is in degrees per
            // second.
            rotateMesh.transform.Rotate(Vector3.right * rotationSpeed * Time.deltaTime);
            if (calculate)
            {
                // Progress is the z travelled since Go; the slider's max is LevelStartDistance, so
                // 50 of 100 shows half.
                slider.value = transform.position.z - lastPosition.z;
                // With LevelEndDistance 500 and a start z of 5, coveredDistance is 495, so the
                // display reads 500 at z 5 and 550 at z 55.
                txtDistance.text = (coveredDistance + (int)transform.position.z).ToString();
                // Speed creeps up every frame; after 1000 frames a run at 0.3 is stepping 0.45.
                playerSpeed += 0.00015f;
            }

            // In endless mode complete is already true, so the finish check is skipped.
            if (complete)
                return;
            if (transform.position.z >= currentDistance)
            {
                running = false;
                Complete();
            }



        }
        // Idle drift of 3 units per second with a fixed spin before the run starts.
        if (slowMotion)
        {
            transform.Translate(Vector3.forward * 3 * Time.deltaTime);
            rotateMesh.transform.Rotate(Vector3.right * 100 * Time.deltaTime);
        }
    }


    public void Go()
    {
        slider.maxValue = Preferences.Instance.LevelStartDistance;
        lastPosition = transform.position;
        // Example: LevelStartDistance 100 and a start z of 5 put the finish at z 105.
        currentDistance = Preferences.Instance.LevelStartDistance + (int)lastPosition.z;

        coveredDistance = Preferences.Instance.LevelEndDistance - (int)lastPosition.z;

        txtDistance.text = (coveredDistance + (int)lastPosition.z).ToString();
        running = true;

        slowMotion = false;
        // AwakeGo runs after the start values are set, so the pending first alignment is cancelled
        // before the run goes on.
        curveController.ChangeNOw();

        AwakeGo();
        AcitveOther();
        calculate = true;

        // Mode 0 is a finite level: the flag is placed at the finish z.
        if (Preferences.Instance.Mode == 0)
        {
            levelCompleteFlag.SetActive(true);
            levelCompleteFlag.transform.position = new Vector3(0, 0, currentDistance);
            complete = false;
        }
        else
        {
            complete = true; //Endless level will complete by itelf so... we have to stop backend check
        }

    }


    /// <summary>
    /// Each call enables one more speed particle; once all are on, further calls do nothing.
    /// </summary>
    void AcitveOther()
    {
        if (particleCount < speedParticles.Length)
        {
            speedParticles[particleCount].SetActive(true);
            particleCount++;
        }
    }
    /// <summary>
    /// Perfects are not counted during a fever. The third one starts a fever.
    /// </summary>
    public void GetPerfect()
    {
        if (fever)
            return;
        perfectText.SetActive(true);
        perfectCount++;
        perfectText.GetComponent<Text>().text = "PERFECT X" + perfectCount;
        GameObject perfectParticle = Instantiate(perfectParticles, transform.position, new Quaternion(0, 0, 0, 0));
        Destroy(perfectParticle, 2f);
        Invoke("HidePerfect", 0.5f);

        if (perfectCount == 3)
            GetFever();
    }
    void HidePerfect()
    {
        perfectText.SetActive(false);
    }

    /// <summary>
    /// Resumes after a game over by clearing the over flags, hiding the panel and restarting
    /// movement at base speed, so the per-frame gains are lost. The part that was hit gets its
    /// colliders back after 0.4 s, giving the player time to pass. This relies on alignPart having
    /// been set by a GameOver trigger.
    /// </summary>
    public void SecondLife()
    {
        GM.over = false;
        curveController.ChangeNOw();
        inputController.over = false;
        FindObjectOfType<GameManager>().panelGameOver.SetActive(false);
        running = true;
      
        transform.GetChild(1).gameObject.SetActive(true);
        Invoke("ActiveCollider", 0.4f);
        playerSpeed = Preferences.Instance.Speed;
        rotationSpeed = Preferences.Instance.RotationSpeed;
        perfect = false;
      

        FindObjectOfType<EnvironmentGenerator>().AlignPart();
        environmentGenerator.ChangeAlignPart();
    }


    /// <summary>
    /// Restores the BoxCollider and first three children that DeactiveColliders turned off.
    /// </summary>
    void ActiveCollider()
    {
        alignPart.GetComponent<BoxCollider>().enabled = true;
        alignPart.transform.GetChild(0).gameObject.SetActive(true);
        alignPart.transform.GetChild(1).gameObject.SetActive(true);
        alignPart.transform.GetChild(2).gameObject.SetActive(true);
    }


    void DeactiveColliders()
    {
        alignPart.GetComponent<BoxCollider>().enabled = false;
        alignPart.transform.GetChild(0).gameObject.SetActive(false);
        alignPart.transform.GetChild(1).gameObject.SetActive(false);
        alignPart.transform.GetChild(2).gameObject.SetActive(false);


    }
    /// <summary>
    /// Dispatches on the tag of the trigger entered.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        switch (other.tag)
        {
            case "GameOver":
                print("Calling Over: ");
                // Obstacles are ignored for the whole fever, including the second after it ends.
                if (fever)
                    return;
                // Stops every running tween, including the fever blink.
                DOTween.KillAll();
                alignPart = other.transform.parent.gameObject;
                // When the stored GameOver value is 0, the hit part is disabled so a revival can
                // pass through it.
                if (Preferences.Instance.GameOver == 0)
                    DeactiveColliders();
                
                


                // Reports the same shown distance the HUD displays.
                levelManager.GameOverCalculations(coveredDistance + (int)transform.position.z);

                // Only endless runs commit the gem score here; Mode 0 commits it in Complete.
                if (complete)
                {
                    Preferences.Instance.Score = temScore;
                }
                Instantiate(gameOverParticles, transform.position,Quaternion.Euler(-90,0,0));
               
                running = false;
             




                // Restores speeds, stops the blink and returns input one second later.
                FinishFever();
                foreach (GameObject speedParticle in speedParticles)
                {
                    speedParticle.SetActive(false);
                }
                curveController.StopNow();
                GM.GameOver();

                break;
            case "Perfect":
                // Stays true until the player leaves a ChangeObject trigger.
                perfect = true;
                AcitveOther();
                // Before Go, a perfect moves on to the next align part.
                if (slowMotion)
                    environmentGenerator.ChangeAlignPart();
                break;
            case "Color":
                colorObject = other.gameObject;
                // The pickup hides now and reappears after 10 s; ZooningManager moves to the next
                // palette.
                Invoke("AcitveColor", 10f);
                other.gameObject.SetActive(false);
                GameObject colorParticle = Instantiate(colorParticles, transform.position, Quaternion.Euler(-90, 0, 0));
                Destroy(colorParticle, 2f);
                zooningManager.ChangeColors();


                break;
            case "Gem":
                    GameObject gemParticle = Instantiate(gemCollectParticles, transform.position, gemCollectParticles.transform.rotation);
                    Destroy(gemParticle, 2f);
                    // Hiding the gem stops it from scoring twice; recycling and fever show it again.
                    other.gameObject.SetActive(false);
                    temScore = temScore + 1;
                    txtScore.text = temScore.ToString();
                
                   
                    break;
        }

    }


    void AcitveColor()
    {
        colorObject.SetActive(true);
    }

    /// <summary>
    /// Ignored once the game is over. Otherwise it commits the score, swaps the flag's children,
    /// reports progress and final distance, stops the run and shows level complete.
    /// </summary>
    void Complete()
    {
        if (GM.over)
            return;
       
        Preferences.Instance.Score = temScore;
        txtLevelComplete.SetActive(true);
        FinishFever();
        levelCompleteFlag.transform.GetChild(2).gameObject.SetActive(true);
        levelCompleteFlag.transform.GetChild(1).gameObject.SetActive(false);

        levelManager.LeveProgress(coveredDistance + (int)transform.position.z);
        running = false;
        transform.GetChild(1).gameObject.SetActive(false);

        levelManager.GameOverCalculations(coveredDistance + (int)transform.position.z);
        foreach (GameObject speedParticle in speedParticles)
        {
            speedParticle.SetActive(false);
        }

        GM.LevelComplet();
    }

    /// <summary>
    /// Doubles both speeds (0.4 becomes 0.8) after saving them, and blocks input through
    /// inputController.over. It blinks the label every 0.5 s, shows all gems, and calls FinishFever
    /// after 3 s.
    /// </summary>
    public void GetFever()
    {

        lastSpeed = playerSpeed;
        lastRotationSpeed = rotationSpeed;
        playerSpeed = playerSpeed * 2;
        rotationSpeed = rotationSpeed * 2;
        inputController.over = true;
        perfectCount = 0;
        
        feverText.SetActive(true);
        perfectText.SetActive(false);
        fever = true;
        Invoke("FinishFever", 3f);
        InvokeRepeating("BlinkingFever", 0f, 0.5f);


        environmentGenerator.ActivaAllGems();
    }

    /// <summary>
    /// Restores the speeds saved by GetFever. The fever flag and input return one second later in
    /// ControlBySelf.
    /// </summary>
    void FinishFever()
    {
        playerSpeed = lastSpeed;
        rotationSpeed = lastRotationSpeed;
        Invoke("ControlBySelf", 1f);
        CancelInvoke("BlinkingFever");
        feverText.SetActive(false);
    }
    void ControlBySelf()
    {
        fever = false;
        inputController.over = false;
    }

    void BlinkingFever()
    {
        // Red for 0.2 s, then white for 0.2 s, which fits inside the 0.5 s repeat.
        feverText.GetComponent<Text>().DOColor(Color.red, 0.2f).OnComplete(() => { feverText.GetComponent<Text>().DOColor(Color.white, 0.2f); });
    }

    /// <summary>
    /// Leaving a ChangeObject trigger ends the perfect window and advances the align part.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "ChangeObject")
        {
            environmentGenerator.ChangeAlignPart();
            perfect = false;
        }
    }
}
