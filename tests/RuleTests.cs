/*
 * Drives the game through scripted input commands given to Run, then checks the score board,
 * menus, speed boosts, health, spawning and the trailing deleter against fixed numbers. The score
 * tests open the board through EnterName and read the text of named TextMesh objects. They also
 * read scores/scores.txt back through ScoreFile, which holds names and scores on alternating
 * lines. Most other tests start with ToHospital and act on Player.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths the jobs rest on.</summary>
public class RuleTests : GameTest
{
    /// <summary>Opens the board in name entry, as GUIController does at the end of a run.</summary>
    static ScoreController EnterName(int score)
    {
        Run("wait 0.02");
        ScoreController board = Find<ScoreController>("Score Controller");
        // CheckNewScore decides from the score whether the board goes to name entry or straight to
        // View, and ScoresBegin then opens it.
        board.CheckNewScore(score);
        board.highScoreButton.ScoresBegin();
        return board;
    }

    static string Entry => Find<TextMesh>("Entry Name").text;

    [Fact]
    public void ScoreFileIsReadBackAndANewScoreIsInsertedInOrder()
    {
        Directory.CreateDirectory("scores");
        // The five names are written highest first, so 650 falls between C's 700 and D's 600.
        File.WriteAllLines("scores/scores.txt", new[] { "A", "900", "B", "800", "C", "700", "D", "600", "E", "500" });
        ScoreController board = EnterName(650);
        Assert.Equal("E", Find<TextMesh>("Name 5").text);
        Run("type x", "press Return");
        Assert.Equal(ScoreController.State.View, board.currentState);
        // X and 650 are inserted after C, and E with 500 drops off, so the file keeps ten lines.
        Assert.Equal(new[] { "A", "900", "B", "800", "C", "700", "X", "650", "D", "600" }, ScoreFile());
    }

    [Fact]
    public void AScoreThatBeatsNoneLeavesTheBoardAsItIs()
    {
        // 250 equals the lowest score on the board, shown in the fifth row, and a tie does not
        // earn name entry.
        ScoreController board = EnterName(250);
        Assert.Equal(ScoreController.State.View, board.currentState);
        Run("wait 0.1");
        Assert.Equal("250 VOLTS", Find<TextMesh>("Score 5").text);
    }

    [Fact]
    public void AnEmptyNameIsNeverSavedAndTypingStopsAtTenCharacters()
    {
        ScoreController board = EnterName(800);
        // Return with nothing typed keeps the board in Enter and leaves the last score in the file
        // at 250.
        Run("press Return");
        Assert.Equal(ScoreController.State.Enter, board.currentState);
        Assert.Equal("250", ScoreFile()[9]);
        // Letters show in upper case; the digit and everything after the tenth letter never
        // appear.
        Run("type abcdefghij2kl");
        Assert.Equal("ABCDEFGHIJ", Entry);
        Assert.Equal("800 VOLTS", Find<TextMesh>("Entry Score").text);
    }

    [Fact]
    public void StickStepsTheLastLetterThroughTheUnderscoreBothWays()
    {
        EnterName(800);
        Run("type Y");
        string Step(string value)
        {
            // Each call waits 0.3 s, pushes the stick for one short frame, then centres it, so the
            // last letter moves one step.
            Run("wait 0.3", "axis Horizontal " + value, "wait 0.02", "axis Horizontal 0");
            return Entry;
        }
        // From Y, moving right goes to Z, then the underscore, then wraps to A; moving left goes
        // back through the underscore to Z.
        Assert.Equal(new[] { "Z", "_", "A", "_", "Z" }, new[] { Step("1"), Step("1"), Step("1"), Step("-1"), Step("-1") });
        // Fire1 keeps the current letter and starts a new one at A, giving ZA.
        Run("wait 0.3", "press Fire1");
        Assert.Equal("ZA", Entry);
        // One step left turns the new A into the underscore, which Fire1 keeps as a space.
        Step("-1");
        Run("wait 0.3", "press Fire1");
        Assert.Equal("Z A", Entry);
        // Backspace and Fire2 each remove the last character.
        Run("wait 0.3", "press Backspace");
        Assert.Equal("Z ", Entry);
        Run("wait 0.3", "press Fire2");
        Assert.Equal("Z", Entry);
    }

    [Fact]
    public void CreditsCloseOnEscapeAndTheBoardOnStart()
    {
        Credits credits = Find<Credits>("Credits");
        // Escape ends the credits early: the main camera is back on and the credits parent is at y
        // 12.
        Run("click Credits", "wait 2", "press Escape");
        Assert.True(credits.mainCamera.enabled);
        Assert.Equal(12, credits.creditsParent.transform.position.y);
        HighScores board = Find<HighScores>("High Scores");
        Run("click High Scores", "wait 1.1", "press Start");
        Assert.False(board.highScoresCamera.enabled);
    }

    [Fact]
    public void OnlyTheLargestLiveBoostCountsUntilItExpires()
    {
        ToHospital();
        Character player = Player;
        // Speed 12 is the base of 7 plus only the larger boost of 5, not the sum of both.
        player.speedBoosts.Add(new Character.SpeedBoost { boost = 3, timer = 1 });
        player.speedBoosts.Add(new Character.SpeedBoost { boost = 5, timer = 0.5f });
        Run("wait 0.02");
        Assert.Equal(12, player.speed);
        // After 0.6 s the 0.5 s boost has run out, leaving 7 + 3 = 10.
        Run("wait 0.6");
        Assert.Equal(10, player.speed);
        // After 1.1 s both boosts have run out, so the list is empty and the speed is back at 7.
        Run("wait 0.5");
        Assert.Equal(7, player.speed);
        Assert.Empty(player.speedBoosts);
        player.speedBoosts.Add(new Character.SpeedBoost { boost = 3, timer = 1 });
        // Mouse2 clears a live boost at once.
        Run("press Mouse2", "wait 0.02");
        Assert.Empty(player.speedBoosts);
        Assert.Equal(7, player.speed);
    }

    [Fact]
    public void DoctorsComeEveryTwoToThreeSecondsAndTheirBoostLastsThree()
    {
        Run("wait 6");
        // After 6 s each traffic spawner has produced exactly two doctors.
        Assert.Equal(2 * All<TrafficSpawner>().Length, All<Doctor>().Length);
        Run("seed 4");
        ToHospital();
        Character player = Player;
        Transform traffic = All<TrafficSpawner>().First().transform;
        WalkTo(new Vector3(0, 0, traffic.position.z));
        Until(() => All<Doctor>().Any(), 3);
        Doctor doctor = WalkIntoReach<Doctor>(d => true);
        // Mouse1 knocks the doctor down and adds 5 to the speed, which still holds at 2.8 s and is
        // gone by 3.1 s.
        Run("press Mouse1");
        Assert.Equal("Fetal", doctor.animation.playing);
        Assert.Equal(12, player.speed);
        Run("wait 2.8");
        Assert.Equal(12, player.speed);
        Run("wait 0.3");
        Assert.Equal(7, player.speed);
    }

    [Fact]
    public void AZapEasesHealthToItsClampedTarget()
    {
        ToHospital();
        Character player = Player;
        Run("hold W", "wait 0.45", "release W");
        player.health = 30;
        // From 30, health is part way up after 0.1 s and between 98 and 100 after 1.1 s, so the
        // target is held at 100.
        Run("press Mouse0", "wait 0.1");
        Assert.InRange(player.health, 40, 90);
        Run("wait 1");
        Assert.InRange(player.health, 98, 100);
    }

    [Fact]
    public void HeartbeatsSkipOnlyBelowHalfHealth()
    {
        ToHospital();
        Character player = Player;
        // The loop ends only once health drains below 50 by itself, and no heartbeat may skip
        // before then.
        for (int i = 0; player.health >= 50; i++)
        {
            Run("wait 0.0167");
            Assert.False(player.skip);
        }
        player.health = 10;
        Until(() => player.skip, 3);
    }

    [Fact]
    public void CartsKnockOverPatientsAndAnAmbulanceTopplesCartsAndEndsTheRun()
    {
        ToHospital();
        NPCSpawner spawner = Find<NPCSpawner>("NPC Spawner");
        Quaternion towardPlayer = spawner.transform.rotation;
        // The patient at z 7 is nearest the player, the cart is behind it at z 10, and the
        // ambulance is at z 16, all facing the player.
        Patient patient = ((GameObject)Object.Instantiate(spawner.patient, new Vector3(1.2f, 0, 7), towardPlayer)).GetComponent<Patient>();
        Cart cart = ((GameObject)Object.Instantiate(spawner.cart, new Vector3(1.2f, 0, 10), towardPlayer)).GetComponent<Cart>();
        Object.Instantiate(spawner.ambulance, new Vector3(0, 0, 16), towardPlayer);
        // By 0.45 s the cart has knocked the patient over and is still without gravity; by 0.75 s
        // the ambulance has hit it and turned gravity on.
        Run("wait 0.45");
        Assert.Equal("Fetal", patient.animation.playing);
        Assert.False(cart.rigidbody.useGravity);
        Run("wait 0.3");
        Assert.True(cart.rigidbody.useGravity);
        Until(() => Application.loadedLevelName == "MainMenu", 0.3f);
    }

    [Fact]
    public void TheDeleterTrailsThePlayerAndRemovesAllButAmbulances()
    {
        ToHospital();
        Run("hold W");
        Until(() => Player.transform.position.z > 15);
        Run("release W", "wait 0.05");
        float furthest = Player.transform.position.z;
        Run("hold S", "wait 0.2", "release S");
        Transform deleter = GameObject.Find("NPC Deleter").transform;
        // The deleter stays 10 behind the furthest z reached and does not move back when the
        // player walks backward.
        Assert.Equal(furthest - 10, deleter.position.z, 0.01f);
        NPCSpawner spawner = Find<NPCSpawner>("NPC Spawner");
        GameObject cart = (GameObject)Object.Instantiate(spawner.cart, new Vector3(5, 0, deleter.position.z + 2), spawner.transform.rotation);
        GameObject ambulance = (GameObject)Object.Instantiate(spawner.ambulance, new Vector3(-5, 0, deleter.position.z + 4), spawner.transform.rotation);
        Run("wait 0.6");
        // Within 0.6 s the cart two units ahead of the deleter is destroyed, while the ambulance
        // passes behind the deleter and remains.
        Assert.False(cart);
        Assert.True(ambulance && ambulance.transform.position.z < deleter.position.z);
    }
}
