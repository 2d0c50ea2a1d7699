/*
 * Plays the menu and hospital levels through text commands (press, hold, release, click, hover,
 * axis, type, wait), then checks components, cameras, the score file and the level name. The
 * GameTest constructor gives each test a fresh game in its own temporary folder with the random
 * seed at 1, so spawns repeat from run to run. Tests run one at a time because the engine state
 * they read is static. Tests that start with ToHospital play a run; the rest act on the main menu,
 * whose backdrop runner keeps going behind it.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One test for each job the game does, played as a person plays it.</summary>
public class JobTests : GameTest
{
    /// <summary>
    /// Selection starts at 0 and S moves it to 1; UpArrow then W go 1 to 0 to 3, so moving up from
    /// the top wraps to the last entry.
    /// </summary>
    [Fact]
    public void MenuSelectionMovesWrapsAndPullsThePaddle()
    {
        KeyboardMenu menu = Find<KeyboardMenu>("KeyboardGamepadController");
        Run("press S");
        Assert.Equal(1, menu.selection);
        Run("press UpArrow", "press W");
        Assert.Equal(3, menu.selection);
        // A held negative Vertical axis steps once downward, from 3 around to 0; the waits let the
        // step register and the axis come to rest.
        Run("axis Vertical -1", "wait 0.2", "axis Vertical 0", "wait 0.1");
        Assert.Equal(0, menu.selection);
        // Hovering selects too, Credits being entry 2, and within half a second the paddle sits on
        // that entry.
        Run("hover Credits", "wait 0.5");
        Assert.Equal(2, menu.selection);
        Assert.True(Vector3.Distance(GameObject.Find("Shock Paddle").transform.position, GameObject.Find("Credits").transform.position) < 0.01f);
    }

    /// <summary>
    /// Return on entry 0 lights the paddle's light, three children deep, and sets both particle
    /// rates at once. The level is still MainMenu at 0.9 s and Hospital by 1.1 s.
    /// </summary>
    [Fact]
    public void PlayShocksThePaddleAndLoadsHospitalASecondLater()
    {
        ShockPaddle paddle = Find<ShockPaddle>("Shock Paddle");
        Run("press Return");
        Assert.True(paddle.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Light>().enabled);
        Assert.Equal(1000, paddle.particles1.emissionRate);
        Assert.Equal(600, paddle.particles2.emissionRate);
        Run("wait 0.9");
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Run("wait 0.2");
        Assert.Equal("Hospital", Application.loadedLevelName);
    }

    [Fact]
    public void QuitShocksThePaddleThenQuits()
    {
        // The click marks the paddle shocking at once, and quitting follows within 1.1 s.
        Run("click Quit");
        Assert.True(Find<ShockPaddle>("Shock Paddle").shocking);
        Run("wait 1.1");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void CreditsRiseOnTheirCameraThenEverythingIsPutBack()
    {
        Credits credits = Find<Credits>("Credits");
        Transform roll = credits.creditsParent.transform;
        // Two S presses reach entry 2. The cameras swap after about a second, and by 3.05 s the
        // roll is near y 14. By 7.15 s the main camera is back, the roll is exactly 12 again and
        // the paddle has stopped.
        Run("press S", "press S", "press Return", "wait 1.05");
        Assert.True(credits.creditsCamera.enabled);
        Assert.False(credits.mainCamera.enabled);
        Run("wait 2");
        Assert.InRange(roll.position.y, 13.9f, 14.1f);
        Run("wait 4.1");
        Assert.True(credits.mainCamera.enabled);
        Assert.False(credits.creditsCamera.enabled);
        Assert.Equal(12, roll.position.y);
        Assert.False(Find<ShockPaddle>("Shock Paddle").shocking);
    }

    [Fact]
    public void HighScoreBoardShowsTheDefaultFileAndSwapsCameras()
    {
        // The fresh folder has no score file, so after 0.1 s the default exists: ten lines of name
        // and score pairs, 1250 down to 250, with the fifth pair on the board and VOLTS appended.
        Run("wait 0.1");
        Assert.Equal(new[] { "JOHN DOE", "1250", "JOHN DOE", "1000", "JOHN DOE", "750", "JOHN DOE", "500", "JOHN DOE", "250" }, ScoreFile());
        Assert.Equal("JOHN DOE", Find<TextMesh>("Name 5").text);
        Assert.Equal("250 VOLTS", Find<TextMesh>("Score 5").text);
        HighScores board = Find<HighScores>("High Scores");
        GameObject controller = GameObject.Find("KeyboardGamepadController");
        // Opening the board also switches off the keyboard controller object; Escape alone undoes
        // both, with no wait.
        Run("click High Scores", "wait 1.1");
        Assert.True(board.highScoresCamera.enabled);
        Assert.False(board.mainCamera.enabled);
        Assert.False(controller.activeSelf);
        Run("press Escape");
        Assert.True(board.mainCamera.enabled);
        Assert.True(controller.activeSelf);
    }

    [Fact]
    public void SocialButtonGrowsShrinksAndOpensItsUrl()
    {
        // The button's scale eases to 1.5 under the pointer and back to 1 once the pointer moves
        // to Play, each within a second.
        Transform button = GameObject.Find("Social Button").transform;
        Run("hover Social Button", "wait 1");
        Assert.InRange(button.localScale.x, 1.49f, 1.5f);
        Run("hover Play", "wait 1");
        Assert.InRange(button.localScale.x, 1f, 1.01f);
        // The open-URL line goes to the console, so Console.Out is swapped for a StringWriter and
        // restored in finally, even if the click throws.
        TextWriter standard = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try { Run("click Social Button"); }
        finally { Console.SetOut(standard); }
        Assert.Contains("open URL https://example.com/", output.ToString());
    }

    [Fact]
    public void MenuBackdropDriftsThroughCorridorsWithoutRoomsOrPatients()
    {
        // After 2 s the menu runner is near z 2, and after 12 s the first corridor sits at z 5;
        // this backdrop builds corridors without any Room or Patient.
        RoomController rooms = Find<RoomController>("Room Controller");
        Run("wait 2");
        Assert.InRange(Player.transform.position.z, 1.9f, 2.1f);
        Run("wait 10");
        Assert.Equal(5, rooms.firstCorridor.corridor.transform.position.z);
        Assert.Empty(All<Room>());
        Assert.Empty(All<Patient>());
    }

    [Fact]
    public void RunningDrainsHealthScalesSpeedAndBuildsTheCorridor()
    {
        // Running 1 s costs about 4 health, and speed is 7 times health over 100: at health 96 the
        // forward velocity is 6.72.
        ToHospital();
        Character player = Player;
        CameraScript view = Find<CameraScript>("Main Camera");
        RoomController rooms = Find<RoomController>("Room Controller");
        GameObject first = rooms.firstCorridor.corridor;
        float health = player.health;
        Run("hold W", "wait 1");
        Assert.InRange(health - player.health, 3.9f, 4.1f);
        Assert.Equal(7 * player.health / 100, player.rigidbody.velocity.z, 2);
        Assert.True(player.GetComponent<AudioSource>().isPlaying);
        // By 2.5 s the first corridor is destroyed, so it tests false, and rooms and a
        // defibrillator stand ahead.
        Run("wait 1.5");
        Assert.False(first);
        Assert.NotEmpty(All<Room>());
        Assert.Contains(All<ElectricDevice>(), d => d.defib);
        // The camera trails by 2.81 times (health/200 + 0.5): at health 90 that is 2.81 times
        // 0.95, about 2.67 units.
        Assert.Equal(player.transform.position.z - 2.81f * (player.health / 200 + 0.5f), view.transform.position.z, 0.2f);
        // After a short strafe and 10 s standing, tunnel vision is 10 - health/10 and darkening is
        // health/50: at health 60 these are 4 and 1.2.
        Run("release W", "hold D", "wait 0.7", "release D", "wait 10");
        Assert.Equal(10 - player.health / 10, view.tunnelVisionScript.intensity, 0.3f);
        Assert.Equal(player.health / 50, view.darkeningScript.intensity, 0.1f);
        // Health keeps falling while standing; 12 s later the run is back in MainMenu with health
        // below zero while alive stays true.
        Run("wait 12");
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.True(player.alive && player.health < 0);
    }

    [Fact]
    public void ChargingAtAPowerboxShocksThePlayerAndFlickersTheCorridor()
    {
        ToHospital();
        Character player = Player;
        RoomController rooms = Find<RoomController>("Room Controller");
        // A plain powerbox past z 4, neither tutorial nor defibrillator, is approached from x 1.75
        // level with it.
        ElectricDevice box = All<ElectricDevice>().First(d => !d.tutorial && !d.defib && d.transform.position.z > 4);
        WalkTo(new Vector3(1.75f, 0, box.transform.position.z));
        float health = player.health;
        // One charge gives 100 volts without lowering health, strobes the box light, flickers the
        // last corridor's spotlight and leaves a single scorch mark. After 0.75 s health is near
        // full and the lights are back to Off and On.
        Run("press Mouse0", "wait 0.3");
        Assert.Equal(100, player.voltageCharged);
        Assert.InRange(player.health, health, 100);
        Assert.Equal(LightEffect.LightEffectEnum.Strobe, box.lightComponent.GetComponent<LightEffect>().lightEffect);
        Assert.Equal(LightEffect.LightEffectEnum.Flicker, rooms.lastCorridor.corridor.transform.Find("Spotlight").GetComponent<LightEffect>().lightEffect);
        GameObject scorch = All<ScorchMark>().Single().gameObject;
        Run("wait 0.75");
        Assert.InRange(player.health, 99.5f, 100);
        Assert.Equal(LightEffect.LightEffectEnum.Off, box.lightComponent.GetComponent<LightEffect>().lightEffect);
        Assert.Equal(LightEffect.LightEffectEnum.On, rooms.lastCorridor.corridor.transform.Find("Spotlight").GetComponent<LightEffect>().lightEffect);
        // A second click at the same box adds nothing, so a box gives its volts once.
        Run("press Mouse0", "wait 0.1");
        Assert.Equal(100, player.voltageCharged);

        // The defibrillator's bone faces the player across the floor: the offset's height is
        // dropped before normalizing, so only the level direction is compared.
        ElectricDevice defib = All<ElectricDevice>().First(d => d.defib);
        Vector3 toPlayer = player.transform.position - defib.transform.position;
        Assert.True(Vector3.Distance(defib.rotateBone.transform.forward, new Vector3(toPlayer.x, 0, toPlayer.z).normalized) < 0.01f);
        Transform movement = defib.rotateBone.transform.Find("Movement");
        WalkTo(defib.transform.position);
        Vector3 before = movement.position;
        // Using it pushes its Movement child 0.8 units and adds another 100 volts.
        Run("press Mouse0");
        Assert.Equal(0.8f, Vector3.Distance(before, movement.position), 3);
        Assert.Equal(200, player.voltageCharged);
        // The scorch mark lasts past 26 s and is gone by 30 s, while the run goes on in Hospital.
        Run("hold Fire1", "hold W", "wait 26");
        Assert.True(scorch);
        Run("wait 4");
        Assert.False(scorch);
        Assert.Equal("Hospital", Application.loadedLevelName);
    }

    [Fact]
    public void TacklingAPatientGivesABoostAndTheCooldownDropsIt()
    {
        ToHospital();
        Character player = Player;
        // Once guardSlowdown is 0, Mouse1 with nobody in reach gives 20 volts and a 0.2
        // electrocution target, and a guard ends in the Fetal pose.
        Run("hold W");
        Until(() => player.guardSlowdown == 0);
        Run("release W", "press Mouse1");
        Assert.Equal(20, player.voltageCharged);
        Assert.Equal(0.2f, player.electrocutionTimerTarget);
        Assert.Contains(All<Patient>(), p => p.guard && p.animation.playing == "Fetal");
        // The nearest non-guard patient counts as reached once its icon child appears. After
        // Mouse2 the cooldown reads below zero and the Mouse1 tackle lands.
        Patient patient = WalkIntoReach<Patient>(p => !p.guard);
        int tackled = player.patientsTackled;
        Run("press Mouse2");
        Assert.True(player.tackleCooldown < 0);
        Run("press Mouse1");
        Assert.Equal("Fetal", patient.animation.playing);
        Assert.True(player.patientsTackled > tackled);
        // The boost lifts speed to 12 within 0.3 s. Once W is released the boost list empties and
        // speed is 7 within 1.1 s, and a second later Mouse2 leaves the cooldown just under 5.
        Until(() => player.speed == 12, 0.3f);
        Run("release W");
        Until(() => player.speedBoosts.Count == 0 && player.speed == 7, 1.1f);
        Run("wait 1", "press Mouse2");
        Assert.InRange(player.tackleCooldown, 4.9f, 5);
    }

    [Fact]
    public void TrafficSpawnsPatientsAndCartsThatKnockThePlayerDown()
    {
        ToHospital();
        Character player = Player;
        Run("hold W");
        // By z 10 the start prompt is gone. Once the room controller reaches z 20, one more frame
        // adds exactly one patient.
        Until(() => player.transform.position.z > 10);
        Assert.False(GameObject.Find("Prompt"));
        int patients = All<Patient>().Length;
        Until(() => Find<RoomController>("Room Controller").transform.position.z >= 20);
        Run("wait 0.02");
        Assert.Equal(patients + 1, All<Patient>().Length);
        Run("release W");
        // Standing still, a cart or ambulance has 20 s to appear. The first cart runs at -7.5
        // along z, the player goes down within 10 s and the menu returns 2.5 s later at most.
        Until(() => All<Cart>().Length + All<Ambulance>().Length > 0, 20);
        Cart cart = All<Cart>().First();
        Run("wait 0.1");
        Assert.Equal(-7.5f, cart.rigidbody.velocity.z, 3);
        Until(() => !player.alive, 10);
        Until(() => Application.loadedLevelName == "MainMenu", 2.5f);
    }

    [Fact]
    public void VoltsDisplayPopsOnEachCharge()
    {
        ToHospital();
        // Running 0.45 s and then Mouse0 charges 100 volts; the display pops to a scale of 0.25 to
        // 0.3 and settles at 0.15 within 2 s.
        Run("hold W", "wait 0.45", "release W", "press Mouse0");
        TextMesh volts = Find<TextMesh>("Volts");
        Assert.Equal("100 VOLTS", volts.text);
        Assert.InRange(volts.transform.localScale.x, 0.25f, 0.3f);
        Run("wait 2");
        Assert.InRange(volts.transform.localScale.x, 0.15f, 0.151f);
    }

    [Fact]
    public void RunEndOpensNameEntryAndSavesTheName()
    {
        ToHospital();
        // A 0.15 s strafe, then 6 s running with Fire1 held, must gather at least 300 volts before
        // the run is left through the pause menu.
        Run("hold D", "wait 0.15", "release D", "hold Fire1", "hold W", "wait 6", "release W", "release Fire1");
        Assert.True(Player.voltageCharged >= 300);
        int score = (int)Player.voltageCharged;
        Run("press Escape", "click Main Menu", "wait 1.1");
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.Equal(ScoreController.State.Enter, Find<ScoreController>("Score Controller").currentState);
        // Typed letters are stored upper case, and the name takes the fifth slot: the file keeps
        // ten lines, ending with ADA and the score cut to a whole number.
        Run("type ada", "press Return");
        Assert.Equal("ADA", Find<TextMesh>("Name 5").text);
        Assert.Equal(new[] { "ADA", score.ToString() }, ScoreFile().Skip(8));
    }

    [Fact]
    public void PauseStopsTimeAndItsMenuResumesLeavesOrQuits()
    {
        ToHospital();
        InGameMenu menu = Find<InGameMenu>("In Game Menu");
        // Escape pauses at once: time stops, the menu and blur appear, the border and title
        // cameras turn on and the player's listener turns off.
        Run("press Escape");
        Assert.Equal(0, Time.timeScale);
        Assert.True(GameObject.Find("Resume"));
        Assert.True(menu.mainCamera.GetComponent<BlurEffect>().enabled);
        Assert.True(menu.borderCamera.enabled && menu.titleCamera.enabled);
        Assert.False(menu.character.GetComponent<AudioListener>().enabled);
        ParticleSystem sparks = Find<ShockPaddle>("Shock Paddle").particles1;
        // Title particles and paddle sparks still advance in a wait at timeScale 0, so they are
        // stepped apart from scaled time.
        float stepped = menu.titleParticles[0].time, sparked = sparks.time;
        Run("wait 0.1");
        Assert.True(menu.titleParticles[0].time > stepped && sparks.time > sparked);
        // Escape again and the Resume button each restore timeScale 1 and remove the menu.
        Run("press Escape");
        Assert.Equal(1, Time.timeScale);
        Assert.False(GameObject.Find("Resume"));
        Run("press Escape", "click Resume");
        Assert.Equal(1, Time.timeScale);
        // In the pause menu, S then Return picks its second entry and reaches MainMenu after 1.1
        // s; Quit from a fresh pause ends the game.
        Run("press Escape", "press S", "press Return", "wait 1.1");
        Assert.Equal("MainMenu", Application.loadedLevelName);
        ToHospital();
        Run("press Escape", "click Quit", "wait 1.1");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void SideRoomLightsAndFootstepsFollowThePlayer()
    {
        ToHospital();
        // Lights in a right-hand side room stay off until the player stands at its centre on
        // carpet; back in the corridor at x 0 the floor is vinyl and they go out.
        Room room = All<Room>().First(r => r.transform.position.x > 0);
        Light ceiling = room.transform.Find("Ceiling Light").GetComponent<Light>();
        Light computer = room.transform.Find("Desk").Find("Computer").GetComponent<Light>();
        Assert.False(ceiling.enabled || computer.enabled);
        WalkTo(room.transform.position);
        Assert.True(ceiling.enabled && computer.enabled);
        Assert.Equal(Character.Footstep.Carpet, Player.footstep);
        WalkTo(new Vector3(0, 0, room.transform.position.z));
        Assert.False(ceiling.enabled || computer.enabled);
        Assert.Equal(Character.Footstep.Vinyl, Player.footstep);
    }

    [Fact]
    public void GhostSwapTurnsTheBackdropRunnerIntoAGhost()
    {
        // The menu runner is a ghost within 0.1 s, with ghost material and no shadows. Holding
        // Fire2 for 55 s earns it no boost and downs no doctor.
        SkinnedMeshRenderer body = Find<SkinnedMeshRenderer>("Body");
        Run("wait 0.1");
        Assert.True(Player.ghost);
        Assert.Equal("Ghost", body.material.name);
        Assert.False(body.castShadows || body.receiveShadows);
        Run("hold Fire2", "wait 55");
        Assert.Empty(Player.speedBoosts);
        Assert.DoesNotContain(All<Doctor>(), d => d.animation.playing == "Fetal");
    }

    [Fact]
    public void InputPromptFollowsTheLastKindOfInput()
    {
        // The prompt starts plain, turns to the mouse prompt on a key press and to the gamepad
        // prompt when an analog axis moves.
        ToHospital();
        MeshRenderer prompt = Find<MeshRenderer>("Prompt");
        Run("wait 0.5");
        Assert.Equal("Prompt", prompt.material.name);
        Run("press D");
        Assert.Equal("Mouse Prompt", prompt.material.name);
        Run("axis Horizontal 0.5", "wait 0.1");
        Assert.Equal("Gamepad Prompt", prompt.material.name);
    }

    [Fact]
    public void NestedPrefabSpawnerSpawnsOnEachRelease()
    {
        // On the menu each Mouse0 press spawns one Sample copy at the spawner's position.
        Run("press Mouse0", "press Mouse0");
        GameObject[] copies = Engine.Objects.Where(o => o.name == "Sample(Clone)").ToArray();
        Assert.Equal(2, copies.Length);
        Assert.Equal(GameObject.Find("Nested Prefab Spawner").transform.position, copies[0].transform.position);
    }
}
