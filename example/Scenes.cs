// The host's part: builds the MainMenu and Hospital scenes in code when Application.LoadLevel asks
// for them, laid out as read off the scripts: the objects, components and references each script looks up.
// Art and sound are blank placeholders; every rule stays in the scripts of src/.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Scenes
{
    /// <summary>
    /// Both levels share these two Material instances. Being static, they outlive every level load,
    /// which removes only scene objects.
    /// </summary>
    static readonly Material glow = new Material("Glow"), nonGlow = new Material("Non Glow");

    /// <summary>
    /// Must run before any LoadLevel. Step looks the pending name up in this table at the end of
    /// the frame, and an unregistered name throws there.
    /// </summary>
    public static void Register()
    {
        Engine.levels["MainMenu"] = MainMenu;
        Engine.levels["Hospital"] = Hospital;
    }

    /// <summary>
    /// Runs at the end of a frame, after every root object not kept has been removed, so the whole
    /// menu is rebuilt each time it loads.
    /// </summary>
    static void MainMenu()
    {
        // Only the main camera starts enabled; the high-score and credits cameras are built
        // switched off.
        Camera mainCamera = Camera("Main Camera", true);
        // The keyboard controller hangs under the main camera. Every option below gets this same
        // controller and the same paddle.
        KeyboardMenu keyboard = Make("KeyboardGamepadController", mainCamera.gameObject).AddComponent<KeyboardMenu>();
        Camera highScoresCamera = Camera("High Scores Camera", false);
        Camera creditsCamera = Camera("Credits Camera", false);
        GameObject paddle = ShockPaddle(null, -23, 3);

        // Options stand with y from 3 at the top down to 0 at Quit. The Magnets call at the end
        // lists them in that same order, Play first.
        GameObject play = Option("Play", null, paddle, keyboard, 3);
        LoadSceneButton load = play.AddComponent<LoadSceneButton>();
        load.sceneName = "Hospital";
        load.glow = glow;

        GameObject scores = Option("High Scores", null, paddle, keyboard, 2);
        HighScores highScores = scores.AddComponent<HighScores>();
        highScores.mainCamera = mainCamera;
        highScores.highScoresCamera = highScoresCamera;
        highScores.glow = glow;
        highScores.nonGlow = nonGlow;

        Credits credits = Option("Credits", null, paddle, keyboard, 1).AddComponent<Credits>();
        credits.mainCamera = mainCamera;
        credits.creditsCamera = creditsCamera;
        // The credits roll is a root object at (-40, 12, 0) that holds a single TextMesh.
        credits.creditsParent = Make("Credits Roll", null, -40, 12, 0);
        Text("Credits Text", credits.creditsParent);
        credits.glow = glow;
        credits.nonGlow = nonGlow;

        GameObject quit = Option("Quit", null, paddle, keyboard, 0);
        quit.AddComponent<QuitGameButton>().glow = glow;
        keyboard.selections = Magnets(play, scores, credits.gameObject, quit);

        GameObject board = Make("Score Controller", null, -60, 0, 0);
        ScoreController scoreController = board.AddComponent<ScoreController>();
        scoreController.highScoreButton = highScores;
        // Five rows each of names and scores, "Name 1" to "Name 5" and "Score 1" to "Score 5", all
        // children of the board.
        scoreController.names = Enumerable.Range(1, 5).Select(i => Text("Name " + i, board)).ToList();
        scoreController.scores = Enumerable.Range(1, 5).Select(i => Text("Score " + i, board)).ToList();
        // In order: the heading, the name being entered, then its score.
        scoreController.newHighScoreTextMeshes = new List<TextMesh> { Text("New High Score", board), Text("Entry Name", board), Text("Entry Score", board) };

        Make("Social Button", null, -18, 0, 0).AddComponent<SocialButton>().URL = "https://example.com/";
        // The sample is marked a prefab, so it stays out of the live scene and exists only to be
        // copied by the spawner.
        GameObject sample = Prefab(Make("Sample"));
        Make("Nested Prefab Spawner", null, -30, 0, 0).AddComponent<NestedPrefabSampleSpawner>().prefabToSpawn = sample;

        // A character that takes no control stands behind the menu with its own corridors.
        // RoomController and NPCSpawner therefore run in the menu as well.
        Character backdrop = Runner(false);
        Corridors(backdrop);
        GameObject ghostSwap = Make("Ghost Swap");
        Box(ghostSwap, 2, 2, 2, true);
        ghostSwap.AddComponent<PlayerTextureSwap>().ghost = new Material("Ghost");
    }

    /// <summary>
    /// The character comes first because the camera script, the corridors and the menu all hold
    /// references to it.
    /// </summary>
    static void Hospital()
    {
        Character character = Runner(true);
        Camera mainCamera = Camera("Main Camera", true);
        CameraScript cameraScript = mainCamera.gameObject.AddComponent<CameraScript>();
        cameraScript.CharacterGameObject = character.gameObject;
        // The four image effects sit on the camera object itself, and CameraScript is handed each
        // one directly.
        cameraScript.tunnelVisionScript = mainCamera.gameObject.AddComponent<Vignetting>();
        cameraScript.contrastScript = mainCamera.gameObject.AddComponent<ContrastEnhance>();
        cameraScript.darkeningScript = mainCamera.gameObject.AddComponent<ScreenOverlay>();
        cameraScript.bloomScript = mainCamera.gameObject.AddComponent<Bloom>();
        mainCamera.gameObject.AddComponent<BlurEffect>().enabled = false;
        character.cameraObject = mainCamera.gameObject;

        // Corridors returns the room controller, whose powerbox prefab the tutorial device needs
        // further down.
        RoomController roomController = Corridors(character);

        // A 200 x 20 x 1 trigger across the origin. Having no Rigidbody, it is tested only against
        // objects that have one.
        GameObject deleter = Make("NPC Deleter");
        deleter.AddComponent<NPCDeleter>();
        Box(deleter, 200, 20, 1, true);
        deleter.AddComponent<BackPreventer>().player = character.gameObject;

        GameObject gui = Make("GUI");
        gui.AddComponent<GUIController>().character = character;
        gui.AddComponent<ScoreFeed>().scoreTextMesh = Text("Volts", gui);

        // The pause menu sits at x = 30, and its paddle and options are placed relative to it.
        GameObject menuObject = Make("In Game Menu", null, 30, 0, 0);
        InGameMenu menu = menuObject.AddComponent<InGameMenu>();
        menu.mainCamera = mainCamera;
        menu.character = character;
        // Both extra cameras start switched off.
        menu.borderCamera = Camera("Border Camera", false);
        menu.titleCamera = Camera("Title Camera", false);
        menu.titleParticles = new[] { Make("Title Particles").AddComponent<ParticleSystem>() };
        GameObject paddle = ShockPaddle(menuObject, -3, 2);
        KeyboardMenu keyboard = Make("KeyboardGamepadController", menuObject).AddComponent<KeyboardMenu>();
        GameObject resume = Option("Resume", menuObject, paddle, keyboard, 2);
        resume.AddComponent<Unpause>().menu = menu;
        GameObject mainMenu = Option("Main Menu", menuObject, paddle, keyboard, 1);
        LoadSceneButton load = mainMenu.AddComponent<LoadSceneButton>();
        load.sceneName = "MainMenu";
        load.glow = glow;
        GameObject quit = Option("Quit", menuObject, paddle, keyboard, 0);
        quit.AddComponent<QuitGameButton>().glow = glow;
        keyboard.selections = Magnets(resume, mainMenu, quit);

        // Built live in the scene rather than as a prefab, the tutorial device reuses the icon
        // prefab held by the powerbox prefab.
        ElectricDevice tutorial = Device("Tutorial Powerbox", roomController.powerboxPrefab.GetComponent<ElectricDevice>().iconPrefab, false);
        tutorial.transform.position = new Vector3(0, 0, 4);
        tutorial.tutorial = true;
        tutorial.roomController = roomController;

        // A 1 x 2 x 1 trigger at z = 8 with no Rigidbody, carrying both control schemes' materials
        // for the swapper to choose from.
        GameObject prompt = Make("Prompt", null, 0, 0, 8);
        prompt.AddComponent<DeleteOnHit>();
        Box(prompt, 1, 2, 1, true);
        prompt.AddComponent<MeshRenderer>().material = new Material("Prompt");
        InputTextureSwapper swapper = prompt.AddComponent<InputTextureSwapper>();
        swapper.gamepadMaterial = new Material("Gamepad Prompt");
        swapper.mouseMaterial = new Material("Mouse Prompt");
    }

    /// <summary>The "Character", with a model whose skinned mesh sits three levels down.</summary>
    static Character Runner(bool controllable)
    {
        GameObject o = Make("Character");
        Character character = o.AddComponent<Character>();
        character.controllable = controllable;
        character.speed = 7;
        character.model = Make("Model", o);
        character.animation = character.model.AddComponent<Animation>();
        character.model.AddComponent<AudioSource>();
        GameObject armature = Make("Armature", character.model);
        character.hip = armature.transform;
        Make("Body", armature).AddComponent<SkinnedMeshRenderer>().material = new Material("Skin");
        character.speedParticles = Make("Speed Particles", o).AddComponent<ParticleSystem>();
        character.electrocutionParticles = new[] { Make("Electricity", o) };
        character.electrocutionParticles[0].AddComponent<ParticleSystem>();
        character.vinylSound = new AudioClip { name = "Vinyl" };
        character.carpetSound = new AudioClip { name = "Carpet" };
        // The scorch decal is a prefab, so copies of it appear only through Instantiate.
        character.scorchDecal = Prefab(Make("Scorch"));
        character.scorchDecal.AddComponent<ScorchMark>();
        o.AddComponent<Rigidbody>().useGravity = false;
        Box(o, 1, 2, 1, false);
        // The character carries two AudioSources: one on the model with no clip, and this one on
        // the root with the heartbeat.
        o.AddComponent<AudioSource>().clip = new AudioClip { name = "Heartbeat" };
        o.AddComponent<AudioListener>();
        return character;
    }

    /// <summary>The "Room Controller" with its prefabs, and its "NPC Spawner" facing the player.</summary>
    static RoomController Corridors(Character character)
    {
        // One icon prefab is shared by both device prefabs, the doctor and both patient kinds.
        GameObject icon = Prefab(Make("Icon"));
        // The room controller stands at z = 10 with a 20 x 4 x 1 trigger and no Rigidbody.
        GameObject o = Make("Room Controller", null, 0, 0, 10);
        Box(o, 20, 4, 1, true);
        RoomController roomController = o.AddComponent<RoomController>();
        roomController.character = character;
        // Device builds a live object; Prefab then takes it out of the scene.
        roomController.powerboxPrefab = Prefab(Device("Powerbox", icon, false).gameObject);
        roomController.defibPrefab = Prefab(Device("Defib", icon, true).gameObject);
        // Two blank corridor prefabs, plus one for each door layout and one for traffic.
        roomController.blankCorridors = new[] { Corridor("Corridor"), Corridor("Corridor B") };
        roomController.leftRoomDoorCorridor = Corridor("Left Door Corridor");
        roomController.rightRoomDoorCorridor = Corridor("Right Door Corridor");
        roomController.bothRoomDoorCorridor = Corridor("Both Doors Corridor");
        roomController.trafficCorridor = Corridor("Traffic Corridor");
        // The traffic spawner lives inside the traffic corridor prefab, 3 units to its left and
        // turned 90 degrees about y, so each copy of that corridor brings its own.
        GameObject traffic = Make("Traffic", roomController.trafficCorridor, -3, 0, 0);
        traffic.transform.localRotation = Quaternion.Euler(0, 90, 0);
        GameObject doctor = Person("Doctor", true);
        Doctor doctorScript = doctor.AddComponent<Doctor>();
        doctorScript.iconPrefab = icon;
        // Person always makes a "Model" child, which this lookup relies on.
        doctorScript.model = doctor.transform.Find("Model").gameObject;
        doctorScript.animation = doctorScript.model.GetComponent<Animation>();
        traffic.AddComponent<TrafficSpawner>().doctor = new[] { doctor };
        roomController.endRoom = Prefab(Make("End Room"));
        roomController.roomParent = Make("Rooms");
        // One room prefab on each side.
        roomController.leftRooms = new[] { Room() };
        roomController.rightRooms = new[] { Room() };

        // A child 20 units along the room controller's z, turned 180 degrees about y so it faces
        // back toward the player.
        GameObject spawnerObject = Make("NPC Spawner", o, 0, 0, 20);
        spawnerObject.transform.localRotation = Quaternion.Euler(0, 180, 0);
        NPCSpawner spawner = spawnerObject.AddComponent<NPCSpawner>();
        // Patient and guard differ only in the guard flag.
        spawner.patient = Patient("Patient", icon, false);
        spawner.guard = Patient("Guard", icon, true);
        // The cart has no reach trigger, only its solid box.
        spawner.cart = Person("Cart", false);
        spawner.cart.AddComponent<Cart>();
        spawner.ambulance = Person("Ambulance", true);
        // The ambulance's Animation goes on its root, beside the one Person put on its Model.
        spawner.ambulance.AddComponent<Ambulance>().anim = spawner.ambulance.AddComponent<Animation>();
        spawner.player = character;
        return roomController;
    }

    /// <summary>A corridor segment, 5 units long, with its "Spotlight" and "PowerboxSpawn".</summary>
    static GameObject Corridor(string name)
    {
        // Each corridor is a prefab with a spotlight 3 units up and a powerbox spawn point 2 units
        // to the side.
        GameObject o = Prefab(Make(name));
        RestingLight(Make("Spotlight", o, 0, 3, 0));
        Make("PowerboxSpawn", o, 2, 0, 0);
        return o;
    }

    static GameObject Room()
    {
        GameObject o = Prefab(Make("Room"));
        o.AddComponent<Room>();
        // The room's 6 x 3 x 5 box is a trigger without a Rigidbody, like the other level
        // triggers.
        Box(o, 6, 3, 5, true);
        Make("Ceiling Light", o, 0, 2, 0).AddComponent<Light>();
        // The computer sits 1 unit above a desk placed 2 units to the side. Its light script is
        // handed the Light on the same object.
        GameObject computer = Make("Computer", Make("Desk", o, 2, 0, 0), 0, 1, 0);
        computer.AddComponent<ComputerLight>().computerLight = computer.AddComponent<Light>();
        // The defib spawn point is 1.5 units forward of the room's centre.
        Make("DefibSpawn", o, 0, 0, 1.5f);
        return o;
    }

    static ElectricDevice Device(string name, GameObject icon, bool defib)
    {
        GameObject o = Make(name);
        ElectricDevice device = o.AddComponent<ElectricDevice>();
        // Every device starts at 100 power.
        device.power = 100;
        device.iconPrefab = icon;
        device.defib = defib;
        // The lamp hangs 2 units above the device.
        device.lightComponent = RestingLight(Make("Lamp", o, 0, 2, 0));
        o.AddComponent<AudioSource>().clip = new AudioClip { name = "Zap" };
        // A 1.5 x 2 x 1.5 trigger around the device.
        Box(o, 1.5f, 2, 1.5f, true);
        // Only defibs get a Bone child, with a Movement child under it, set as the bone to rotate.
        if (defib)
        {
            device.rotateBone = Make("Bone", o);
            Make("Movement", device.rotateBone);
        }
        return device;
    }

    /// <summary>A light whose LightEffect rests on once its timer runs out, and after a charge's flicker.</summary>
    static GameObject RestingLight(GameObject o)
    {
        o.AddComponent<Light>();
        o.AddComponent<LightEffect>().alternate = LightEffect.LightEffectEnum.On;
        return o;
    }

    static GameObject Patient(string name, GameObject icon, bool guard)
    {
        GameObject o = Person(name, true);
        Patient patient = o.AddComponent<Patient>();
        patient.guard = guard;
        patient.iconPrefab = icon;
        // Person made the "Model" child this lookup expects.
        patient.model = o.transform.Find("Model").gameObject;
        patient.animation = patient.model.GetComponent<Animation>();
        o.AddComponent<AudioSource>();
        return o;
    }

    /// <summary>
    /// A prefab with a body that moves (Rigidbody without gravity, a solid box), maybe a wider
    /// trigger for its reach, and a "Model" child that carries the Animation.
    /// </summary>
    static GameObject Person(string name, bool reach)
    {
        GameObject o = Prefab(Make(name));
        Make("Model", o).AddComponent<Animation>();
        o.AddComponent<Rigidbody>().useGravity = false;
        Box(o, 1, 2, 1, false);
        if (reach) Box(o, 3, 2, 3, true);
        return o;
    }

    /// <summary>The menu cursor: two arms, each with a "Paddle" that holds a light.</summary>
    static GameObject ShockPaddle(GameObject parent, float x, float y)
    {
        GameObject o = Make("Shock Paddle", parent, x, y, 0);
        ShockPaddle paddle = o.AddComponent<ShockPaddle>();
        // The particle systems are made under the parent, as siblings of the paddle rather than
        // its children.
        paddle.particles1 = Make("Paddle Particles 1", parent).AddComponent<ParticleSystem>();
        paddle.particles2 = Make("Paddle Particles 2", parent).AddComponent<ParticleSystem>();
        foreach (float side in new[] { -1f, 1f })
            Make("Light", Make("Paddle", Make(side < 0 ? "Left Arm" : "Right Arm", o, side, 0, 0))).AddComponent<Light>();
        return o;
    }

    static GameObject Option(string name, GameObject parent, GameObject paddle, KeyboardMenu keyboard, float y)
    {
        // Every option stands at x = -20 relative to its parent, with y setting its place in the
        // column.
        GameObject o = Make(name, parent, -20, y, 0);
        PaddleMagnet magnet = o.AddComponent<PaddleMagnet>();
        magnet.paddle = paddle;
        magnet.keyboardMenu = keyboard;
        // Each label starts with the non-glowing material.
        Make(name + " Label", o).AddComponent<MeshRenderer>().material = nonGlow;
        return o;
    }

    /// <summary>
    /// Keeps the argument order, which becomes the menu's keyboard order.
    /// </summary>
    static PaddleMagnet[] Magnets(params GameObject[] options) => options.Select(o => o.GetComponent<PaddleMagnet>()).ToArray();

    static Camera Camera(string name, bool on)
    {
        // All cameras stand at (0, 5, -3).
        GameObject o = Make(name, null, 0, 5, -3);
        // Only the camera named "Main Camera" gets the tag that Camera.main looks for.
        if (name == "Main Camera") o.tag = "MainCamera";
        Camera camera = o.AddComponent<Camera>();
        camera.enabled = on;
        return camera;
    }

    static TextMesh Text(string name, GameObject parent) => Make(name, parent).AddComponent<TextMesh>();

    static void Box(GameObject o, float x, float y, float z, bool trigger)
    {
        BoxCollider box = o.AddComponent<BoxCollider>();
        box.size = new Vector3(x, y, z);
        box.isTrigger = trigger;
    }

    /// <summary>
    /// Returns the same object so the call can wrap a Make.
    /// </summary>
    static GameObject Prefab(GameObject o)
    {
        Engine.Prefab(o);
        return o;
    }

    /// <summary>
    /// The position is relative to the parent. Without a parent the object is a root, which a level
    /// load removes together with its children.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        GameObject o = new GameObject(name);
        if (parent) o.transform.parent = parent.transform;
        o.transform.localPosition = new Vector3(x, y, z);
        return o;
    }
}
