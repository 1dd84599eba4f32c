/*
 * Runs one level of a vehicle-parking game. It reads the chosen vehicle and level from
 * PlayerPrefs, spawns a truck on even levels or a crane on odd ones, puts it on the first point of
 * the level's path, and spawns hidden targets on the remaining points. Start launches the
 * Initializ coroutine, which turns the vehicle's control scripts on in timed stages and finally
 * sets sceneLoaded so Update can aim the arrow and handle Escape. Reaching a target goes through
 * enemyDown. Each end state (complete, failed, time up) first checks and clears GameStart, so it
 * cannot run after another end state has cleared it, and then saves a score. Panels are switched
 * by UI index through SetActiveItem, and lastUi records which HUD to restore after pause or
 * purchase panels.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GamePlay : MonoBehaviour
{
    //Public variable hoist in inspector
    public static bool GameStart;
    /// <summary>
    /// Count of targets still to reach. Initializ sets it to totalParking and enemyDown decrements
    /// it. LeveComplete only proceeds at zero, and Update uses totalParking - ParkingAreaLeft as
    /// the index of the current target.
    /// </summary>
    public static int ParkingAreaLeft;
    public Sprite[] StartSprite;
    /// <summary>
    /// Panels addressed by index. Pause shows 3, levelFailed shows 1, Timeup shows 4, and the HUD
    /// is 5 together with 9 or 13.
    /// </summary>
    public GameObject[] UI;
    public GameObject[] PlayerCrane;
    public GameObject[] Playertruck;
    public GameObject[] tut;
    public GameObject[] levelProps;
    public Canvas MainCanvas;
    public GameObject arrow, Force, EnemyContainer;
    public GameObject levelPropsPostion;
    public GameObject healthSlider;
    public GameObject coinAnimation;

    [HideInInspector]
    public GameObject PlayerVehicle, _Levelprop;
    [HideInInspector]
    public int CarNumber, currentlevel;

    //Text
    private Text PText, fps;
    private Text parking_txt;
    private Text Coin_txt;
    private Text Distance_Text;

    private bool sceneLoaded;
    /// <summary>
    /// Sized to the whole level path, but the first path point holds the vehicle, so only the first
    /// Length - 1 slots get a target. With a two-point path, slot 0 holds the target and slot 1
    /// stays null.
    /// </summary>
    private GameObject[] parkingArea;
    private GameObject player;

    private int totalParking;
    private int totalParked;
    private int levelname;
    private int life;
    /// <summary>
    /// lastUi is the panel index to restore after pause, warning or purchase panels; 9 and 13 are
    /// restored together with 5.
    /// </summary>
    private int lastUi, totalCoin;
    private int levelscore, CoinTarget;
    private int[] tempObj;
    private int[] newvalue;
    private int randomNumber;
    /// <summary>
    /// Next free slot in parkingArea while loadCar spawns targets.
    /// </summary>
    private int parkingAreaAdded;
    private int nextValue;
    [HideInInspector]
    public Vector3 newPostion, newRotaion;
    [HideInInspector]
    public GameObject lastPostionObject;
    private bool newValue;
    /// <summary>
    /// Set by the first path point, so that point places the vehicle and every later point spawns a
    /// target.
    /// </summary>
    private bool playerPlaced;
    private soundControll soundhandler;
    public GameObject _EnemyPosition;
    public GameObject[] Enemy_;
    private LEVELManagement trollyData;
    private GameObject carload;
    [HideInInspector]
    public bool Win, nextLevel;
    private CraneControll _cranecontroll;
    public Button camChange;
    public GameObject task_txt;
    public bool crane_parked;
    private AD Ad;
    /// <summary>
    /// True on even levels (truck, finished through the dhala path in enemyDown), false on odd
    /// levels (crane).
    /// </summary>
    public bool even;

    public Slider craneBaseSlider;
    public Slider craneArmSlider;
    public Slider craneBucketSlider;
    public Slider craneLowerArmSlider;

    public GameObject MainCamera;

    /// <summary>
    /// Index of the next enemy-position child that checkPostion moves the first target to.
    /// </summary>
    private int postionNumber;
    //Unity Function

    void Start()
    {
        Win = false;
        nextLevel = false;
        GameStart = false;
        crane_parked = false;
        // Time.timeScale is global and survives scene loads, so it is reset before anything else
        // runs.
        Time.timeScale = 1;
        //Getting user setting
        sceneLoaded = false;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        soundhandler = transform.GetComponent<soundControll>();
        soundhandler.sound_();
        Ad = (AD)GetComponent(typeof(AD));
        Debug.Log("gameplay");
        currentlevel = PlayerPrefs.GetInt("CurrentLevel");
        // Odd levels store carType 1 and even levels carType 2, which arrowDistance later reads.
        // For example, level 3 gives 3 % 2 = 1, so carType is 1 and even is false.
        if (currentlevel % 2 != 0)
        {
            PlayerPrefs.SetInt("carType", 1);
            even = false;
        }
        else if (currentlevel % 2 == 0)
        {
            PlayerPrefs.SetInt("carType", 2);
            even = true;
        }
        // Arrow aiming and Escape handling in Update stay off until Initializ sets sceneLoaded,
        // about 3.5 s after these waits begin.
        StartCoroutine(Initializ());

    }
    void Update()
    {
        if (GameStart && parkingArea.Length > 0 && sceneLoaded)
        {
            // With one target, the index is 0 before it is reached and 1 after; slot 1 is null, so
            // the check skips aiming.
            if (parkingArea[totalParking - ParkingAreaLeft])
            {
                arrow.transform.LookAt(parkingArea[totalParking - ParkingAreaLeft].transform);
            }
        }

        // Escape acts only while playing or while pause panel 3 is up, and it is ignored while
        // panel 11 or 12 is showing.
        if (Input.GetKeyDown(KeyCode.Escape) && sceneLoaded && (GameStart || UI[3].activeSelf))
        {
            if (UI[11].activeSelf || UI[12].activeSelf)
            { return; }
            RandomAd.AdLoaded = false;
            // From play it pauses; from the pause panel it restores time and resumes.
            if (!UI[3].activeSelf) {  Pause(); }
			else  { Time.timeScale = 1; Resume(); }
        }

    }

    IEnumerator Initializ()
    {
        // trollyData must be set before loadCar, which reads the level tables from it.
        trollyData = GetComponent<LEVELManagement>();
        loadCar();
        loadGameAssets();
        tempObj = new int[] { 6 };
        // Only panel 6 is visible while the level loads.
        SetActiveItem(tempObj);
        lastUi = 6;
        // Each arrowDistance row holds a single entry, so index 0 is the only valid one.
        arrowDistance(0);
        yield return new WaitForSeconds(2);
        // The control scripts are looked up by type name and enabled only after the first 2 s
        // wait. CarGameplay is enabled a further 1 s later.
        var carControll = PlayerVehicle.GetComponent("CarController") as MonoBehaviour;
        var carAudio = PlayerVehicle.GetComponent("CarAudio") as MonoBehaviour;
        var carUserControl = PlayerVehicle.GetComponent("CarUserControl") as MonoBehaviour;

        var carGameplay = PlayerVehicle.GetComponent("CarGameplay") as MonoBehaviour;
        carControll.enabled = true;
        carAudio.enabled = true;
        carUserControl.enabled = true;
        transform.GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("VolumeLevel");
        transform.GetComponent<AudioSource>().enabled = true;
        yield return new WaitForSeconds(1);
        int uicheck = PlayerPrefs.GetInt("UIcheck");
        // The first path point is the vehicle start, so there is one target fewer than path
        // points: a two-point path gives totalParking 1.
        totalParking = parkingArea.Length - 1;

        ParkingAreaLeft = totalParking;

        carGameplay.enabled = true;

        yield return new WaitForSeconds(.5f);
        GameStart = true;

        updateStatus();
        // On level 1 the tutorial panel 10 is added while UIcheck is at most 5. hideTutorial
        // raises UIcheck each time it is used.
        if (currentlevel == 1 && uicheck <= 5)
        {
            tempObj = new int[] { 5, 9, 10 };
            SetActiveItem(tempObj);
            tutorial();
            lastUi = 9;
        }
        else
        {
            tempObj = new int[] { 5, 9 };
            SetActiveItem(tempObj);
            lastUi = 9;
        }
        // The body becomes physical only after its controls are enabled.
        PlayerVehicle.GetComponent<Rigidbody>().isKinematic = false;
        sceneLoaded = true;
        Ad.RequestInterstitial();
        // Targets are spawned inactive, and only the first one is revealed here.
        parkingArea[0].SetActive(true);
    }




    /// <summary>
    /// Refreshes every HUD text and the health slider from life, CoinTarget, totalCoin,
    /// currentlevel and the stored coin balance. Callers run it after changing any of these.
    /// </summary>
    public void updateStatus()
    {
        Coin_txt.text = PlayerPrefs.GetInt("Coin") + "";
        PText.text = "Life : " + life;
        parking_txt.text = "COIN TARGET : " + CoinTarget + " / " + totalCoin;
        Distance_Text.text = "LEVEL : " + currentlevel;
        healthSlider.GetComponent<Slider>().value = life;
    }
    /// <summary>
    /// Shows tut[1] when the stored Controller setting is 0 and tut[0] otherwise. It does nothing
    /// after level 1.
    /// </summary>
    public void tutorial()
    {
        int controllerType = PlayerPrefs.GetInt("Controller");
        if (currentlevel > 1)
        { return; }
        if (controllerType == 0)
        {
            tut[1].SetActive(true);
            tut[0].SetActive(false);
        }
        else
        {
            tut[1].SetActive(false);
            tut[0].SetActive(true);
        }
    }
    public void hideTutorial()
    {
        PlayerPrefs.SetInt("UIcheck", PlayerPrefs.GetInt("UIcheck") + 1);
        tempObj = new int[] { 5, 9 };
        SetActiveItem(tempObj);
        lastUi = 9;
    }

    /// <summary>
    /// Each reached target adds 500 both to this level's totalCoin and to the stored coin balance.
    /// </summary>
    public void coinCollect()
    {
        totalCoin += 500;
        PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin") + 500);
        updateStatus();
    }

    public void arrowDistance(int i)
    {
        int carType = PlayerPrefs.GetInt("carType");
        // carType is 1 or 2 (set in Start), so carType - 1 selects the row.
        arrow.transform.localPosition = trollyData.arrowDistance[carType - 1][i];
    }

    /// <summary>
    /// Moves the vehicle back to the level's start point, the first entry of its path, and zeroes
    /// its linear velocity.
    /// </summary>
    public void resetPostion()
    {
        PlayerVehicle.transform.rotation = _EnemyPosition.transform.GetChild(trollyData.levelPath[currentlevel - 1][0]).transform.rotation;
        PlayerVehicle.transform.position = _EnemyPosition.transform.GetChild(trollyData.levelPath[currentlevel - 1][0]).transform.position;
        PlayerVehicle.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
    }

    public void loadCar()
    {
        //Getting Player Trolly numbr
        CarNumber = PlayerPrefs.GetInt("car");

        //defining Current character level
        if (CarNumber == 1)
        {
            // levelname is one past the stored progress for the chosen car. For example, Car1Level
            // 4 gives levelname 5, so LeveComplete advances progress only when level 5 itself is
            // finished.
            levelname = PlayerPrefs.GetInt("Car1Level") + 1;
        }
        else if (CarNumber == 2)
        {
            levelname = PlayerPrefs.GetInt("Car2Level") + 1;
        }

        currentlevel = PlayerPrefs.GetInt("CurrentLevel");
        CoinTarget = 0;
        // propsPosition maps a level to a levelProps index. Level 7 reads row 6, which holds 0,
        // the same prefab as level 1.
        _Levelprop = Instantiate(levelProps[trollyData.propsPosition[currentlevel - 1][0]], levelPropsPostion.transform.localPosition, levelPropsPostion.transform.localRotation);
        Debug.Log(currentlevel % 2 == 0);

        //Instantiating Current Trolly
        if (currentlevel % 2 == 0)
        {
            // The car number is 1-based, so CarNumber - 1 picks the prefab from the truck array on
            // even levels or the crane array on odd ones.
            PlayerVehicle = Instantiate(Playertruck[CarNumber - 1], transform.position, transform.rotation);
        }
        else if (currentlevel % 2 != 0)
        {
            PlayerVehicle = Instantiate(PlayerCrane[CarNumber - 1], transform.position, transform.rotation);
        }
        // Parenting this object under the vehicle is what lets GetComponentInParent in enemyDown
        // find the vehicle's TruckDhala.
        transform.parent = PlayerVehicle.transform;
        PlayerPrefs.SetString("carName", PlayerVehicle.name);

        PlayerVehicle.GetComponent<Rigidbody>().drag = 0.05f;
        GameStart = true;
        // The spawned vehicle is handed to ParkingTrigger through its static PlayerCar field.
        ParkingTrigger.PlayerCar = PlayerVehicle;

        // Every enemy-position marker's renderer is turned off; the children are only used for
        // their positions and rotations.
        newvalue = new int[_EnemyPosition.transform.childCount];
        //Deiactivate indicator on Parking Area
        for (int i = 0; i < _EnemyPosition.transform.childCount; i++) { newvalue[i] = 100; _EnemyPosition.transform.GetChild(i).GetComponent<Renderer>().enabled = false; }
        //Getting total number of parking in that level
        parkingArea = new GameObject[trollyData.levelPath[currentlevel - 1].Length];

        // For level 1's path {0,1}, child 0 places the vehicle and child 1 gets an inactive target
        // stored in parkingArea[0].
        for (int i = 0; i < trollyData.levelPath[currentlevel - 1].Length; i++)
        {
            if (!playerPlaced)
            {
                playerPlaced = true;
                PlayerVehicle.transform.rotation = _EnemyPosition.transform.GetChild(trollyData.levelPath[currentlevel - 1][i]).transform.rotation;
                PlayerVehicle.transform.position = _EnemyPosition.transform.GetChild(trollyData.levelPath[currentlevel - 1][i]).transform.position;
            }
            else
            {
                //spawning parking area
                GameObject parkingTarget = Instantiate(Enemy_[0], _EnemyPosition.transform.GetChild(trollyData.levelPath[currentlevel - 1][i]).transform.position, _EnemyPosition.transform.GetChild(trollyData.levelPath[currentlevel - 1][i]).transform.rotation);

                parkingTarget.transform.parent = EnemyContainer.transform;
                parkingTarget.SetActive(false);
                parkingArea[parkingAreaAdded] = parkingTarget;
                parkingAreaAdded++;
            }
        }
    }
    /// <summary>
    /// Leaves only panel 5 up for 2 s while the dhala opens, then calls LeveComplete, which still
    /// checks Win, ParkingAreaLeft and GameStart.
    /// </summary>
    IEnumerator waitforDhalaOpen()
    {
        tempObj = new int[] { 5 };
        SetActiveItem(tempObj);
        yield return new WaitForSeconds(2f);
        LeveComplete();
    }

    /// <summary>
    /// Sets the shared timer for this level and binds the HUD Text components by object name. It
    /// then fills them through updateStatus.
    /// </summary>
    public void loadGameAssets()
    {
        Debug.Log("loadGameAssets");
        timer.currentLevel = currentlevel;
        // The row is CarNumber - 1 and the column is currentlevel - 1, plus 20. For example, car 1
        // on level 2 gives 50 + 20 = 70.
        timer.timeLeft = trollyData.levelTimer[CarNumber - 1][currentlevel - 1] + 20;
        // Life starts at 100 and is shown directly as the health slider value.
        life = 100;

        fps = GameObject.Find("FPS").GetComponent<Text>();
        fps.gameObject.SetActive(true);

        PText = GameObject.Find("P_txt").GetComponent<Text>();
        PText.enabled = false;
        PText.resizeTextMaxSize = 12;

        parking_txt = GameObject.Find("parking_txt").GetComponent<Text>();
        parking_txt.resizeTextMaxSize = 12;


        Coin_txt = GameObject.Find("coin_txt").GetComponent<Text>();
        Coin_txt.resizeTextMaxSize = 12;
        Distance_Text = GameObject.Find("Distance_mesh").GetComponent<Text>();
        Distance_Text.resizeTextForBestFit = true;
        Distance_Text.resizeTextMaxSize = 12;
        Distance_Text.horizontalOverflow = HorizontalWrapMode.Overflow;
        updateStatus();
    }
    public void warning_cancel()
    {
        Time.timeScale = 1;
        RandomAd.AdLoaded = false;
        // The HUD pair 5 and 9 is restored together; any other remembered panel is shown on its
        // own.
        if (lastUi == 9)
        {
            tempObj = new int[] { 5, 9 };
            SetActiveItem(tempObj);
            lastUi = 9;
        }
        else
        {
            tempObj = new int[] { lastUi };
            SetActiveItem(tempObj);
        }
    }

    public void Quit_app()
    {
        // Time scale is reset before leaving because it carries over into the next scene.
        Time.timeScale = 1;
        Application.LoadLevel("LevelSelection");
    }


    /// <summary>
    /// Called when a target is reached. The truck path opens the dhala and tries to finish after 2
    /// s. The crane path switches to the crane's camera and shows panel 13 without setting Win.
    /// </summary>
    public void enemyDown()
    {
        ParkingAreaLeft--;
        totalParked++;
        crane_parked = true;
        if (even)
        {
            // Win is set after the coroutine starts, but the coroutine waits 2 s before
            // LeveComplete reads it.
            StartCoroutine(waitforDhalaOpen());
            transform.GetComponentInParent<TruckDhala>().openDhala();
            Win = true;
        }
        else if (!even)
        {
            _cranecontroll = (CraneControll)FindObjectOfType(typeof(CraneControll));
            camChange.interactable = false;
            tempObj = new int[] { 5, 13 };
            SetActiveItem(tempObj);
            lastUi = 13;
            MainCamera.SetActive(false);
            _cranecontroll.craneCamera.SetActive(true);
            // With its parent cleared, the crane camera keeps its current world pose and no longer
            // follows its former parent.
            _cranecontroll.craneCamera.transform.parent = null;
            StartCoroutine(oddlevelComplete());
        }
        // Coins are awarded on both the truck and the crane paths.
        coinCollect();
        if (ParkingAreaLeft == 0)
        {
            return;
        }
    }
    IEnumerator oddlevelComplete()
    {
        // The typed task text appears only on levels below 6.
        if (currentlevel < 6)
        {
            task_txt.SetActive(true);
            task_txt.GetComponentInChildren<autotype>().Start_text();
        }
        yield return new WaitForSeconds(1f);
    }
    public void deactivate(GameObject self)
    {
        self.SetActive(false);
    }

    public IEnumerator collisioneffect(float _life)
    {
        // Damage is truncated to int before subtracting, then life is clamped at 0. For example,
        // life 15 and damage 20.7 give 15 - 20 = -5, which clamps to 0.
        if (life > 0) { life -= (int)_life; }
        if (life < 0) { life = 0; }
        updateStatus();
        // At zero life, with at least 100 coins and play running, panel 11 offers more life;
        // otherwise levelFailed runs.
        if (life <= 0 && PlayerPrefs.GetInt("Coin") >= 100 && GameStart) { tempObj = new int[] { 11 }; SetActiveItem(tempObj); }
        else if (life <= 0)
            levelFailed();
        yield return new WaitForSeconds(1f);
    }

    public void getMoreLife()
    {
        if (!GameStart || lastUi == 1) { return; }
        // Buys 20 life for 100 coins and restores the HUD recorded in lastUi. With fewer coins,
        // the level fails instead.
        if (PlayerPrefs.GetInt("Coin") >= 100)
        {
            life += 20;
            PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin") - 100);
            Time.timeScale = 1;
            if (lastUi == 9)
            {
                tempObj = new int[] { 5, 9 };
                SetActiveItem(tempObj);
                lastUi = 9;
            }
            else if (lastUi == 13)
            {
                tempObj = new int[] { 5, 13 };
                SetActiveItem(tempObj);
                lastUi = 13;
            }
            else if (lastUi == 2 || lastUi == 0)
            {
                // After a level-complete panel (lastUi 0 or 2), only panel 5 comes back.
                tempObj = new int[] { 5, };
                SetActiveItem(tempObj);
            }

            if (task_txt.activeSelf) { task_txt.SetActive(false); }
            updateStatus();
        }
        else
        { levelFailed(); }
    }
    public void cancelMoreLife()
    {
        levelFailed();
    }

    public void getMoreTimePanel()
    {

        // Freezes time on panel 12 when the balance covers a 100-coin purchase; otherwise it goes
        // straight to Timeup.
        if (PlayerPrefs.GetInt("Coin") >= 100)
        {
            tempObj = new int[] { 12 };
            SetActiveItem(tempObj);
            Time.timeScale = 0;
        }
        else
        { Timeup(); }
    }
    public void getMoreTime()
    {
        if (!GameStart) { return; }
        if (PlayerPrefs.GetInt("Coin") >= 100)
        {
            // Adds 20 to the shared timer for 100 coins; the HUD is then restored the same way as
            // in getMoreLife.
            timer.timeLeft += 20;
            PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin") - 100);
            updateStatus();
            Time.timeScale = 1;

            if (lastUi == 9)
            {
                tempObj = new int[] { 5, 9 };
                SetActiveItem(tempObj);
                lastUi = 9;
            }
            else if (lastUi == 13)
            {
                tempObj = new int[] { 5, 13 };
                SetActiveItem(tempObj);
                lastUi = 13;
            }
            else if (lastUi == 2 || lastUi == 0)
            {
                tempObj = new int[] { 5, };
                SetActiveItem(tempObj);
            }

            if (task_txt.activeSelf) { task_txt.SetActive(false); }
        }
        else
        { Timeup(); }
    }
    public void cancelMoreTime()
    {
        // Time is restored first because getMoreTimePanel froze it.
        Time.timeScale = 1;
        Timeup();
    }

    /// <summary>
    /// Hides every panel, then shows each index listed in obj; indices outside the UI range are
    /// never matched. For example, {5, 9} leaves exactly panels 5 and 9 active.
    /// </summary>
    public void SetActiveItem(int[] obj)
    {
        for (int i = 0; i < UI.Length; i++)
        {
            if (UI[i])
            {
                UI[i].SetActive(false);
            }


            for (int j = 0; j < obj.Length; j++)
            {
                if (obj[j] == i)
                {
                    UI[i].SetActive(true);
                }
            }
        }
    }

    public void Pause()
    {
        RandomAd.AdLoaded = false;
        // Clearing GameStart stops arrow aiming and makes Timeup, levelFailed and LeveComplete
        // return early. Time scale is not changed here.
        GameStart = false;
        tempObj = new int[] { 3 };
        SetActiveItem(tempObj);

        soundhandler.muteSound();
        if (task_txt.activeSelf) { task_txt.SetActive(false); }
    }


    public void Resume()
    {
        // GameStart is set back and the HUD recorded in lastUi is shown again.
        GameStart = true;
        if (lastUi == 9)
        {
            tempObj = new int[] { 5, 9 };
            SetActiveItem(tempObj);
            lastUi = 9;
        }
        else if (lastUi == 13)
        {
            tempObj = new int[] { 5, 13 };
            SetActiveItem(tempObj);
            lastUi = 13;
        }
        else if (lastUi == 2 || lastUi == 0)
        {
            tempObj = new int[] { 5, };
            SetActiveItem(tempObj);
        }

        soundhandler.muteSound();
        if (task_txt.activeSelf) { task_txt.SetActive(false); }
    }
    public void Next()
    {
        // The next level number is stored before reloading this scene, where Start reads it back.
        PlayerPrefs.SetInt("CurrentLevel", currentlevel + 1);
        tempObj = new int[] { 5, 9 };
        SetActiveItem(tempObj);
        lastUi = 9;
        nextLevel = true;
        SceneManager.LoadScene(Application.loadedLevelName);
    }
    public void Retry()
    {

        // nextLevel makes any running showScore loop stop instead of restarting itself.
        nextLevel = true;
        SceneManager.LoadScene(Application.loadedLevelName);
    }
    public void Level()
    {
        // Level stores UINumber 2 before loading Menu; Menu stores 0.
        PlayerPrefs.SetInt("UINumber", 2);
        nextLevel = true;
        SceneManager.LoadScene("Menu");
    }
    public void Menu()
    {
        PlayerPrefs.SetInt("UINumber", 0);
        SceneManager.LoadScene("Menu");
    }

    public void LeveComplete()
    {
        // Runs only once Win is set, no targets are left and play is still on. Clearing GameStart
        // then blocks repeats as well as Timeup and levelFailed.
        if (!Win) { return; }
        if (ParkingAreaLeft != 0) { return; }
        if (!GameStart) { return; }

        GameStart = false;
        PlayerVehicle.GetComponent<Rigidbody>().drag = 5;
        // Stored progress rises only when the newest reachable level is finished, and never from
        // level 20.
        if (levelname == currentlevel && currentlevel < 20)
        {
            if (CarNumber == 1)
            {
                PlayerPrefs.SetInt("Car1Level", PlayerPrefs.GetInt("Car1Level") + 1);
            }
            else if (CarNumber == 2)
            {
                PlayerPrefs.SetInt("Car2Level", PlayerPrefs.GetInt("Car2Level") + 1);
            }
        }

        // Level 20 shows panel 2; all other levels show panel 0.
        if (currentlevel == 20)
        {
            tempObj = new int[] { 2 };
            SetActiveItem(tempObj);
            lastUi = 2;
        }
        else
        {
            tempObj = new int[] { 0 };
            SetActiveItem(tempObj);
            lastUi = 0;
        }
        saveScore(1);
        if (task_txt.activeSelf) { task_txt.SetActive(false); }
       
         Ad.ShowInterstitial();
    }

    /// <summary>
    /// Every 5 seconds, moves the first target, parkingArea[0], through each enemy position in turn
    /// until all of them have been used.
    /// </summary>
    public IEnumerator checkPostion()
    {

        yield return new WaitForSeconds(5f);
        // Each pass restarts the coroutine until postionNumber reaches the child count, so with n
        // children the target moves n times over 5n seconds.
        if (postionNumber < _EnemyPosition.transform.childCount)
        {
            parkingArea[0].transform.position = _EnemyPosition.transform.GetChild(postionNumber).transform.position;
            parkingArea[0].transform.rotation = _EnemyPosition.transform.GetChild(postionNumber).transform.rotation;
            postionNumber++;
            StartCoroutine(checkPostion());
        }

    }

    public void Timeup()
    {
        // The GameStart check makes later calls do nothing once any end state has run.
        if (!GameStart) { return; }
        GameStart = false;
        // Shows panel 4 and saves the lower failure score.
        tempObj = new int[] { 4 };
        SetActiveItem(tempObj);
        saveScore(2);
        Ad.ShowInterstitial();
    }

    public void levelFailed()
    {
        if (!GameStart) { return; }
        GameStart = false;
        // Shows panel 1 and saves the lower failure score.
        tempObj = new int[] { 1 };
        SetActiveItem(tempObj);
        saveScore(2);
        Ad.ShowInterstitial();
    }
    public void saveScore(int gameState)
    {
        // State 1 scores 1000 per target, 10 per life point and 10 per whole second left. For
        // example, 1 target, life 80 and 35.6 s give 1000 + 800 + 350 = 2150. State 2 scores 100
        // per target. The result is added to the stored TotalScore.
        if (gameState == 1)
        {

            levelscore = (totalParked * 1000) + (life * 10) + ((int)timer.timeLeft * 10);
        }
        else if (gameState == 2)
        {
            levelscore = totalParked * 100;
        }
        int totalScore = PlayerPrefs.GetInt("TotalScore");
        totalScore += levelscore;
        Text score = GameObject.Find("score_txt").GetComponent<Text>();
        score.text = "Score : " + levelscore;
        score.resizeTextMaxSize = 20;
        PlayerPrefs.SetInt("TotalScore", totalScore);
        PlayerVehicle.GetComponent<Rigidbody>().drag = 5;
        StartCoroutine(showScore());
    }

    /// <summary>
    /// Alternates the score text between the level score and the remaining time once a second,
    /// restarting itself until nextLevel is set. It stops at once if no active score_txt object
    /// exists.
    /// </summary>
    public IEnumerator showScore()
    {
        Debug.Log(GameObject.Find("score_txt"));
        if (GameObject.Find("score_txt") == null) { yield break; }
        Text score = GameObject.Find("score_txt").GetComponent<Text>();
        score.text = "Score : " + levelscore;
        yield return new WaitForSeconds(1);
        score.text = "Time : " + (int)timer.timeLeft;
        yield return new WaitForSeconds(1);

        if (!nextLevel)
        {
            StartCoroutine(showScore());
        }
        else if (nextLevel)
        {
            yield break;
        }
        yield return new WaitForSeconds(1);
    }
    public void AD1()
    {
    }
}
