// The host: does Unity's part for the play scene. It builds the scene in code (art left blank), then
// reads commands, one a line, that run frames and pass on keys, button clicks, slider moves and
// trigger and collision events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Vehicles.Car;
using Object = UnityEngine.Object;

public static class Host
{
    /// <summary>
    /// One frame lasts 1/32 s. The command "wait 1" therefore runs exactly 32 frames, and every
    /// input command works at that step.
    /// </summary>
    public const float FrameTime = 1f / 32;

    /// <summary>
    /// Command-line arguments are the KEY=VALUE prefs. Commands are then read one per line until
    /// standard input ends.
    /// </summary>
    public static void Main(string[] args)
    {
        Start(args);
        string line;
        while ((line = Console.ReadLine()) != null) { Run(line); }
    }

    /// <summary>Saves the prefs that the menu would (KEY=VALUE each), then loads the play scene.</summary>
    public static void Start(params string[] prefs)
    {
        // Only the prefs given here exist, so one Start never sees the prefs of an earlier one.
        PlayerPrefs.values.Clear();
        foreach (string[] pref in prefs.Select(p => p.Split('=')))
        {
            // Each value is tried as an int first, so "5" is stored as an int and GetFloat of that
            // key gives 0; write "5.0" for a float. Floats go straight into the dictionary because
            // no SetFloat is used here.
            if (int.TryParse(pref[1], out int i)) { PlayerPrefs.SetInt(pref[0], i); }
            else if (float.TryParse(pref[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) { PlayerPrefs.values[pref[0]] = f; }
            else { PlayerPrefs.SetString(pref[0], pref[1]); }
        }
        // Engine.Load calls this after destroying the old scene. The game loading "Play" again
        // rebuilds the scene, and loading any other scene only prints its name.
        Engine.sceneLoaded = name =>
        {
            if (name == "Play") { Build(); }
            else { Console.WriteLine("loaded scene " + name); }
        };
        // The load runs at once and Build creates the objects. Their Start methods run only on the
        // first frame, from a "wait" or "key" command.
        Engine.Load("Play");
    }

    /// <summary>
    /// The lookup runs again on every use because a scene load replaces the GamePlay. It gives null
    /// while GamePlay's object is inactive.
    /// </summary>
    public static GamePlay Game { get { return (GamePlay)Object.FindObjectOfType(typeof(GamePlay)); } }

    public static void Run(string line)
    {
        // A blank line gives an empty array, so FirstOrDefault is null and the command is ignored.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        GamePlay gp = Game;
        try
        {
            switch (w.FirstOrDefault())
            {
                case "wait":
                    // The frame count is rounded up. "wait 0.1" gives 0.1 / 0.03125 = 3.2, so i
                    // runs 0 to 3 and four frames pass.
                    for (int i = 0; i < Number(w[1]) / FrameTime; i++) { Engine.Frame(FrameTime); }
                    break;
                case "key":
                    // Engine.Frame clears keysDown at its end, so the key counts as pressed for
                    // exactly this one frame.
                    Engine.keysDown.Add(Enum.Parse<KeyCode>(w[1]));
                    Engine.Frame(FrameTime);
                    break;
                case "click":
                    // Calls a public no-argument method of GamePlay by name, as a button would. A
                    // method that returns an IEnumerator is started as a coroutine: its first step
                    // runs now and the rest during later frames.
                    if (typeof(GamePlay).GetMethod(w[1]).Invoke(gp, null) is IEnumerator routine) { gp.StartCoroutine(routine); }
                    break;
                // Sets a public Slider field of GamePlay without running a frame. Scripts that
                // read the slider in Update see the new value on the next "wait".
                case "slider":
                    ((Slider)typeof(GamePlay).GetField(w[1]).GetValue(gp)).value = Number(w[2]);
                    break;
                case "move":
                    // Only the position changes. No trigger fires; use "enter" for that.
                    gp.PlayerVehicle.transform.position = new Vector3(Number(w[1]), Number(w[2]), Number(w[3]));
                    break;
                case "enter":
                    // GameObject.Find sees only active objects, so a hidden target cannot be
                    // entered.
                    GameObject trigger = GameObject.Find(w[1]);
                    // The event goes both ways, as in a real contact. The trigger's scripts
                    // receive the vehicle's collider, and the vehicle's scripts receive the
                    // trigger's collider.
                    trigger.SendMessage("OnTriggerEnter", gp.PlayerVehicle.GetComponent<Collider>());
                    gp.PlayerVehicle.SendMessage("OnTriggerEnter", trigger.GetComponent<Collider>());
                    break;
                case "hit":
                    // The speed is put on the z axis, so the impact magnitude equals its absolute
                    // value: "hit -12" and "hit 12" both give 12.
                    gp.PlayerVehicle.SendMessage("OnCollisionEnter", new Collision { relativeVelocity = new Vector3(0, 0, Number(w[1])) });
                    break;
                case "show":
                    Show(gp);
                    break;
                case null:
                    break;
                default:
                    Console.WriteLine("commands: wait S, key KEY, click METHOD, slider NAME VALUE, move X Y Z, enter NAME, hit SPEED, show");
                    break;
            }
        }
        catch (Exception e)
        {
            // Reflection wraps exceptions thrown inside invoked methods, so the inner one is
            // printed. The loop then goes on with the next command.
            Console.WriteLine("error: " + (e.InnerException ?? e).Message);
        }
    }

    static float Number(string text)
    {
        // Invariant culture makes "0.5" parse the same on every system locale.
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    static IEnumerable<Transform> Parts(Transform parent)
    {
        // Lists all descendants depth-first, each before its own children, without the parent
        // itself. A crane gives CraneCamera, Base, Arm, LowerArm, Bucket.
        return Enumerable.Range(0, parent.childCount).Select(parent.GetChild).SelectMany(child => Parts(child).Prepend(child));
    }

    static void Show(GamePlay gp)
    {
        // Prints the slot index with each name because GamePlay addresses panels by index. The
        // empty slots 7 and 8 count as false and are skipped.
        Console.WriteLine("panels: " + string.Join(", ", Enumerable.Range(0, gp.UI.Length).Where(i => gp.UI[i] && gp.UI[i].activeSelf).Select(i => i + " " + gp.UI[i].name)));
        foreach (Text text in Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Text>()).Where(t => t && t.enabled))
        {
            Console.WriteLine("text " + text.gameObject.name + ": " + text.text);
        }
        Transform vehicle = gp.PlayerVehicle.transform;
        Console.WriteLine("vehicle: " + vehicle.gameObject.name + " at " + vehicle.position + ", velocity " + vehicle.GetComponent<Rigidbody>().velocity);
        // Leaves out GamePlay's own object and its children in case they sit under the vehicle.
        foreach (Transform part in Parts(vehicle).Except(Parts(gp.transform).Prepend(gp.transform)))
        {
            Console.WriteLine("  part " + part.gameObject.name + " turned " + part.localRotation.eulerAngles);
        }
        foreach (Transform target in Parts(gp.EnemyContainer.transform).Where(t => t.gameObject.activeSelf))
        {
            Console.WriteLine("target: " + target.gameObject.name + " at " + target.position);
        }
        if (gp._Levelprop.activeSelf) { Console.WriteLine("prop: " + gp._Levelprop.name + " at " + gp._Levelprop.transform.position); }
        Console.WriteLine("arrow at " + gp.arrow.transform.localPosition + " facing " + gp.arrow.transform.rotation.eulerAngles);
        CraneControll crane = gp.PlayerVehicle.GetComponent<CraneControll>();
        // Trucks have no CraneControll, so the crane camera shows as false for them.
        Console.WriteLine("health " + gp.healthSlider.GetComponent<Slider>().value + ", main camera " + gp.MainCamera.activeSelf + ", crane camera " + (crane && crane.craneCamera.activeSelf) + ", camChange interactable " + gp.camChange.interactable
            + ", sound paused " + AudioListener.pause + ", timeScale " + Time.timeScale);
        Console.WriteLine("prefs: " + string.Join(" ", PlayerPrefs.values.Select(p => p.Key + "=" + p.Value)));
    }

    /// <summary>
    /// Parenting keeps the world position. A child made under a parent already moved from the
    /// origin gets an offsetting local position.
    /// </summary>
    static GameObject Obj(string name, GameObject parent, params Type[] components)
    {
        var o = new GameObject(name);
        if (parent) { o.transform.parent = parent.transform; }
        foreach (Type t in components) { o.AddComponent(t); }
        return o;
    }

    static T Add<T>(string name, GameObject parent) where T : Component
    {
        return Obj(name, parent, typeof(T)).GetComponent<T>();
    }

    /// <summary>Builds the play scene as the level designer laid it out, with blank art.</summary>
    static void Build()
    {
        // These components come before GamePlay in the list, and Engine.Frame calls Start in list
        // order, so theirs run before GamePlay's.
        GameObject root = Obj("GamePlay", null, typeof(AudioSource), typeof(LEVELManagement), typeof(soundControll), typeof(AD));
        root.GetComponent<AudioSource>().enabled = false;
        GamePlay gp = root.AddComponent<GamePlay>();
        // Slot order matters: GamePlay reaches panels by index. HUD is 5, Controls 9, Tutorial 10
        // and CraneTask 13; 7 and 8 stay empty.
        string[] panels = { "Win", "Fail", "LastWin", "Pause", "TimeUp", "HUD", "Loading", null, null, "Controls", "Tutorial", "MoreLife", "MoreTime", "CraneTask" };
        gp.UI = panels.Select(name => name == null ? null : Obj(name, null)).ToArray();
        // Only the HUD starts shown. The timer sits under it, so the countdown runs only while the
        // HUD is active.
        foreach (GameObject panel in gp.UI.Where(p => p)) { panel.SetActive(panel.name == "HUD"); }
        foreach (string name in new[] { "FPS", "P_txt", "parking_txt", "coin_txt", "Distance_mesh" }) { Obj(name, gp.UI[5], typeof(Text)); }
        Obj("time_txt", gp.UI[5], typeof(Text), typeof(timer));
        gp.healthSlider = Obj("healthSlider", gp.UI[5], typeof(Slider));
        gp.camChange = Add<Button>("camChange", gp.UI[9]);
        // All four texts share the name "score_txt", so a lookup by name finds whichever one sits
        // on an active panel.
        foreach (int i in new[] { 0, 1, 2, 4 }) { Obj("score_txt", gp.UI[i], typeof(Text)); }
        gp.tut = new[] { Obj("tut0", gp.UI[10], typeof(Text)), Obj("tut1", gp.UI[10], typeof(Text)) };
        gp.craneBaseSlider = Add<Slider>("craneBaseSlider", gp.UI[13]);
        gp.craneArmSlider = Add<Slider>("craneArmSlider", gp.UI[13]);
        gp.craneLowerArmSlider = Add<Slider>("craneLowerArmSlider", gp.UI[13]);
        gp.craneBucketSlider = Add<Slider>("craneBucketSlider", gp.UI[13]);
        gp.task_txt = Obj("task_txt", gp.UI[13]);
        // autotype keeps this text as its message the first time Start_text runs, then types it
        // out again.
        Obj("task", gp.task_txt, typeof(Text), typeof(autotype)).GetComponent<Text>().text = "Lift the load";
        gp.task_txt.SetActive(false);
        gp.arrow = Obj("arrow", root);
        gp.EnemyContainer = Obj("EnemyContainer", null);
        gp.levelPropsPostion = Obj("levelPropsPostion", null);
        gp.levelPropsPostion.transform.localPosition = new Vector3(0, 0, 50);
        gp.MainCamera = Obj("MainCamera", null);
        gp._EnemyPosition = Obj("EnemyPosition", null);
        // Places 22 spawn points 10 apart along x at z 20; Position3, for example, is at (30, 0,
        // 20).
        for (int i = 0; i < 22; i++) { Obj("Position" + i, gp._EnemyPosition, typeof(Renderer)).transform.position = new Vector3(10 * i, 0, 20); }
        // Prefabs leave Engine.objects. Their scripts never run, and finds cannot see them until
        // Instantiate copies them into the scene.
        gp.Enemy_ = new[] { Prefab("Target", typeof(Collider), typeof(ParkingTrigger)) };
        gp.levelProps = Enumerable.Range(0, 13).Select(i => Prefab("Prop" + i, typeof(Collider))).ToArray();
        gp.PlayerCrane = new[] { Vehicle("Crane1", typeof(CraneControll)), Vehicle("Crane2", typeof(CraneControll)) };
        gp.Playertruck = new[] { Vehicle("Truck1", typeof(TruckDhala)), Vehicle("Truck2", typeof(TruckDhala)) };
    }

    static GameObject Prefab(string name, params Type[] components)
    {
        GameObject prefab = Obj(name, null, components);
        // Every prefab made here has a Collider, which is made a trigger so that "enter" commands
        // and ParkingTrigger apply to it.
        prefab.GetComponent<Collider>().isTrigger = true;
        Engine.Prefab(prefab);
        return prefab;
    }

    static GameObject Vehicle(string name, Type kind)
    {
        GameObject vehicle = Obj(name, null, typeof(Rigidbody), typeof(Collider), typeof(CarController), typeof(CarAudio), typeof(CarUserControl), typeof(CarGameplay), kind);
        // Disabled components get no Start or Update, and CarGameplay ignores hits, until the game
        // enables them.
        foreach (Type t in new[] { typeof(CarController), typeof(CarAudio), typeof(CarUserControl), typeof(CarGameplay) }) { ((Behaviour)vehicle.GetComponent(t)).enabled = false; }
        vehicle.GetComponent<Rigidbody>().isKinematic = true;
        CraneControll crane = vehicle.GetComponent<CraneControll>();
        if (crane)
        {
            crane.craneCamera = Obj("CraneCamera", vehicle);
            crane.craneCamera.SetActive(false);
            crane.craneBase = Obj("Base", vehicle).transform;
            // Each crane part is the child of the one before, so the slider angles add up along
            // the chain.
            crane.craneArm = Obj("Arm", crane.craneBase.gameObject).transform;
            crane.craneLowerArm = Obj("LowerArm", crane.craneArm.gameObject).transform;
            crane.craneBucket = Obj("Bucket", crane.craneLowerArm.gameObject).transform;
        }
        else { vehicle.GetComponent<TruckDhala>().dhala = Obj("Dhala", vehicle).transform; }
        // The vehicle and all its parts leave the scene together, so only copies the game
        // instantiates are live.
        Engine.Prefab(vehicle);
        return vehicle;
    }
}
