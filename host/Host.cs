// The start: a console program that plays the engine's part. It builds each level's objects in
// code, runs frames of 1/30 s, reads input commands from stdin and prints what the GUI drew.
using System.Linq;
using UnityEngine;

public static class Host
{
    public static void Main(string[] args)
    {
        // With no argument the program opens on MenuScene; any other name is passed to LoadLevel
        // as given.
        Start(args.Length > 0 ? args[0] : "MenuScene");
        string line;
        // Each stdin line is one command. The loop ends at the end of input or after the game
        // calls Application.Quit. After each command it prints the GUI lines recorded during that
        // command's last frame.
        while (!Application.quit && (line = System.Console.ReadLine()) != null)
        {
            Run(line);
            GUI.drawn.ForEach(System.Console.WriteLine);
        }
    }

    public static void Start(string level)
    {
        // A fixed seed makes anything drawn from UnityEngine.Random repeat from run to run.
        UnityEngine.Random.seed = 1;
        Screen.width = 1280;
        Screen.height = 720;
        // The order sets the level indexes: LoadLevel(1) gives selectionScene and LoadLevel(2)
        // gives GameScene.
        Application.levels = new[] { "MenuScene", "selectionScene", "GameScene" };
        Application.buildLevel = Build;
        // Clearing the list first keeps the earlier scene's scripts from running in the frame that
        // performs the load.
        Engine.objects.Clear();
        Application.LoadLevel(level);
        // LoadLevel only records the level name. This frame calls Build at its end, and the new
        // objects' Start runs on the next frame.
        Engine.Frame();
    }

    // key NAME | click X Y | touch X Y DX DY | move NAME X Y Z | wait SECONDS
    public static void Run(string line)
    {
        // Repeated spaces are dropped, so word[0] is always the command.
        string[] word = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
        // Words that are not numbers give 0, so number[i] lines up with word[i]; for example,
        // "click 640 360" gives {0, 640, 360}.
        float[] number = word.Select(w => float.TryParse(w, out float n) ? n : 0).ToArray();
        // An empty line gives null here and falls through to the usage text.
        switch (word.FirstOrDefault())
        {
            // Key names are stored as typed; GetKeyDown(KeyCode) looks them up in lower case, so
            // "key escape" matches KeyCode.Escape.
            case "key": Input.keys.Add(word[1]); break;
            // The click is in screen pixels and is tested against each GUI.Button's scaled
            // rectangle in the next frame's OnGUI.
            case "click": Input.click = new Vector2(number[1], number[2]); break;
            case "touch":
                Input.touches = new[] { new Touch { phase = TouchPhase.Moved, position = new Vector2(number[1], number[2]), deltaPosition = new Vector2(number[3], number[4]) } };
                break;
            // Find sees only active objects, so an unknown or inactive name fails here on a null
            // object.
            case "move": GameObject.Find(word[1]).transform.position = new Vector3(number[2], number[3], number[4]); break;
            case "wait":
                // The loop runs frames while frame < seconds × 30, and the frame after the switch
                // adds one more; for example, wait 10 gives 299 frames here plus 1, which is 300.
                for (int frame = 1; frame < number[1] * 30; frame++) Engine.Frame();
                break;
            // The usage text returns before any frame runs, so no time passes and Main prints the
            // previous GUI lines again.
            default: System.Console.WriteLine("commands: key NAME, click X Y, touch X Y DX DY, move NAME X Y Z, wait SECONDS"); return;
        }
        // Each accepted command ends with one frame, which also clears the input the command set.
        Engine.Frame();
    }

    /// <summary>
    /// Builds a level's objects in code; selectionScene gets none at all, and MenuScene and
    /// GameScene both get the ad and sound objects.
    /// </summary>
    static void Build(string level)
    {
        if (level == "selectionScene") return;
        new GameObject("admob").AddComponent<AdMob>();
        GameObject sound = new GameObject("StartUpSoundController");
        sound.AddComponent<AudioSource>();
        StartUpSoundController_Script soundController = sound.AddComponent<StartUpSoundController_Script>();
        // These clip names are what PlayOneShot prints, for example "Sound fireButton".
        soundController.playButtonClip = new AudioClip { name = "playButton" };
        soundController.fireButtonClip = new AudioClip { name = "fireButton" };
        soundController.deathClip = new AudioClip { name = "death" };
        if (level == "MenuScene")
        {
            new GameObject("Menu").AddComponent<Menu>().bgTexture = new Texture { name = "menuBackground" };
            return;
        }

        // The player at the origin looking along +z; enemies come down that line toward it.
        GameObject player = new GameObject("Player") { tag = "Player" };
        // Contacts count when two centres are closer than the sum of the radii, so the cure at x 8
        // (radius 0.5) touches the player only within 4 units.
        player.AddComponent<Collider>().radius = 3.5f;
        // The camera is 1.5 above the player, the same height as each enemy's Head; a level ray
        // passes 1.5 above a body centre, outside its radius of 1, so it can hit only the head.
        GameObject camera = Place("So", player, new Vector3(0, 1.5f, 0));
        camera.AddComponent<MouseLookNew>();
        player.AddComponent<PlayerController>().playerCamera = camera.transform;
        GameObject muzzle = Place("PlayerMuzzle", camera, Vector3.zero);
        muzzle.AddComponent<Renderer>();
        muzzle.AddComponent<MuzzulFlash>();

        // The enemy is an inactive template: frames, Find and Raycast skip it, and StartWaves
        // clones it, with Instantiate activating each copy.
        GameObject enemy = new GameObject("Enemy");
        enemy.SetActive(false);
        enemy.AddComponent<Collider>().radius = 1;
        EnemyAI enemyAI = enemy.AddComponent<EnemyAI>();
        enemy.AddComponent<NavMeshAgent>();
        enemy.AddComponent<Animation>();
        // The waypoints have no parent, so Instantiate does not copy them, and every clone points
        // at these same four transforms.
        enemyAI.target = new[] { 8, 12, 16, 20 }.Select(z => Place("Waypoint", null, new Vector3(0, 0, z)).transform).ToArray();
        GameObject head = Place("Head", enemy, new Vector3(0, 1.5f, 0));
        head.AddComponent<HeadShot>();
        head.AddComponent<Collider>().radius = 0.3f;
        GameObject enemyMuzzle = Place("EnemyMuzzle", enemy, new Vector3(0, 1.5f, 0));
        enemyMuzzle.AddComponent<Renderer>();
        // Instantiate remaps fields that point inside the template, so each clone's other field
        // points at its own muzzle.
        enemyAI.other = enemyMuzzle.AddComponent<EnemyMuzzulFlash>();
        enemyAI.bloodeffect = new GameObject("BloodEffect");
        enemyAI.bloodeffect.SetActive(false);
        enemyAI.blood = new GameObject("Blood");
        enemyAI.blood.SetActive(false);

        // The two spawn points, at z 25 and 30, give two enemies per wave.
        StartWaves waves = new GameObject("StartWaves").AddComponent<StartWaves>();
        waves.enemy = enemy;
        waves.spawnPoints = new[] { 25, 30 }.Select(z => Place("SpawnPoint", null, new Vector3(0, 0, z)).transform).ToArray();

        GameObject overlays = new GameObject("Overlays");
        overlays.AddComponent<PauseController_Script>();
        overlays.AddComponent<GameOver_Script>();
        overlays.AddComponent<StopWatch>();
        GameObject cure = Place("Cure", null, new Vector3(8, 0, 0));
        cure.AddComponent<Collider>();
        cure.AddComponent<Cure>();
    }

    static GameObject Place(string name, GameObject parent, Vector3 localPosition)
    {
        var placed = new GameObject(name);
        // A null parent puts the object at the root; setting parent before localPosition makes
        // that offset relative to the parent.
        placed.transform.parent = parent ? parent.transform : null;
        placed.transform.localPosition = localPosition;
        return placed;
    }
}
