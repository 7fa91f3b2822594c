// Level Cena1 and the player's controls, played through host/.
using UnityEngine;
using Xunit;

/// <summary>
/// Drives level Cena1 through Play, with each test starting a fresh Game and its own PlayerPrefs
/// file, then checking printed log lines, transforms and static flags such as
/// CharacterMotor.canControl and touchLook.canLook. The Play constructor resets those statics, and
/// test parallelization is turned off for the assembly, so tests never share that state at the same
/// moment. Tests that check the intro start straight from Play("Cena1"). The others call Awake
/// first so that the player already has control. Object names, screen points such as 400 240, and
/// wait lengths must match the level, or the lookups and assertions fail.
/// </summary>
public class Cena1Tests
{
    /// <summary>Sits through the wake-up and closes the tutorial, so that the player has control.</summary>
    static Play Awake()
    {
        var play = new Play("Cena1");
        // About 12 seconds pass before the touch. The wake-up test shows that a touch given before
        // the tutorial's own timer runs out leaves it open, so shortening these waits may leave
        // the tutorial up.
        play.Do("wait 9", "wait 3", "touch 400 240");
        return play;
    }

    [Fact]
    public void HoldingTopWalksForwardAndLeftStepsSidewaysOnlyWhileControlIsOn()
    {
        using var play = new Play("Cena1");
        var body = Play.Obj("Player").transform;
        // In the first two seconds control is still off, so holding TOP leaves z at 0 to three
        // decimals.
        play.Do("wait 1", "hold TOP 1");
        Assert.Equal(0, body.position.z, 3);

        // After 13 seconds in all and the closing touch, one second of TOP carries the body
        // between 5 and 6 units forward.
        play.Do("wait 11", "touch 400 240", "hold TOP 1");
        Assert.InRange(body.position.z, 5, 6);
        // Turned to face +x, the body's left is +z.
        play.Do("drag 600 300 -360 0", "hold LEFT 0.5");
        // Half a second of LEFT adds about 3 units of z, moving from 5–6 to 8–9, while x stays at
        // 0.
        Assert.Equal(0, body.position.x, 2);
        Assert.InRange(body.position.z, 8, 9);

        // The jump lifts the body above its standing height of 1, and after one second it is back
        // on the ground at exactly 1.
        play.Do("key Space");
        Assert.True(body.position.y > 1);
        play.Do("wait 1");
        Assert.Equal(1, body.position.y, 3);
    }

    [Fact]
    public void MovementTouchesCountOnlyOnTheLeftPartAndStopWhenTheyLeaveIt()
    {
        using var play = Awake();
        var input = Play.Get<FPSInputController>("Player");
        var motor = Play.Get<CharacterMotor>("Player");
        // Each call sets one touch at height 160 and runs a single frame. fingerId is left at 0,
        // so every call describes the same finger.
        void Frame(float x, TouchPhase phase)
        {
            Input.SetFrame(new[] { new Touch { position = new Vector2(x, 160), phase = phase } });
            PlayerLoop.Frame();
        }
        // The finger lands and then rests, and forward input is checked only after the resting
        // frame.
        Frame(128, TouchPhase.Began);
        Frame(128, TouchPhase.Stationary);
        Assert.Equal(1, motor.inputMoveDirection.z, 3);
        // The same finger slides to x 428, which clears touched and zeroes the move input even
        // though it began on the left. The border lies somewhere between 128 and 428.
        Frame(428, TouchPhase.Moved);
        Assert.False(input.touched);
        Assert.Equal(Vector3.zero, motor.inputMoveDirection);
        // A finger that starts at 600 never produces movement, whether it lands or rests.
        Frame(600, TouchPhase.Began);
        Frame(600, TouchPhase.Stationary);
        Assert.Equal(Vector3.zero, motor.inputMoveDirection);
    }

    [Fact]
    public void DraggingOnTheRightTurnsTheBodyAndTiltsTheCameraButNotOnTheLeft()
    {
        using var play = Awake();
        // A drag of 100 by 40 turns the body from 0 to 335 degrees (−25) and tilts the camera to
        // 350 (−10), which is 0.25 degrees per pixel on each axis with the sign reversed.
        play.Do("drag 600 300 100 40");
        Assert.Equal(335, Play.Obj("Player").transform.eulerAngles.y, 1);
        Assert.Equal(350, Play.Obj("Main Camera").transform.localEulerAngles.x, 1);
        // The same drag started at x 100 leaves the yaw at 335.
        play.Do("drag 100 300 100 40");
        Assert.Equal(335, Play.Obj("Player").transform.eulerAngles.y, 1);

        // A finger moving on the left while a look finger rests on the right, under a lower index.
        Input.SetFrame(new[] { new Touch { position = new Vector2(600, 300), fingerId = 1 } });
        // This frame puts the look finger down with fingerId 1. Its phase is left at the default,
        // Began.
        PlayerLoop.Frame();
        // The moving finger sits at index 0 and the resting look finger at index 1. The yaw must
        // still stay at 335, so the left finger's delta is never taken as look.
        Input.SetFrame(new[] { new Touch { position = new Vector2(100, 300), phase = TouchPhase.Moved, deltaPosition = new Vector2(100, 40) },
            new Touch { position = new Vector2(600, 300), phase = TouchPhase.Stationary, fingerId = 1 } });
        PlayerLoop.Frame();
        Assert.Equal(335, Play.Obj("Player").transform.eulerAngles.y, 1);
    }

    [Fact]
    public void PauseMenuSavesTheSensitivityForALaterStartAndSwitchesAds()
    {
        // The path is kept outside the block because Dispose deletes the PlayerPrefs file when the
        // block ends. That is why a copy is made first and the later start reads the copy.
        string prefs;
        using (var play = Awake())
        {
            // Opening the pause menu hides the TOP button and turns looking off through the static
            // touchLook.canLook.
            string paused = play.Do("touch MENU");
            Assert.Contains("[object] PauseMenu activated", paused);
            Assert.Contains("[object] TOP deactivated", paused);
            Assert.False(touchLook.canLook);
            Assert.Contains("[label] Ads: ADs: OFF", play.Do("ads"));
            Assert.False(AdMobUnityPlugin.adsShown);

            // A slider value of 0.8 is saved as Sens 8, which is ten times the slider. The live
            // sensitivity becomes 8 × 5 + 10 = 50.
            string resumed = play.Do("slider 0.8", "resume");
            Assert.Contains("[object] PauseMenu deactivated", resumed);
            Assert.Contains("[object] TOP activated", resumed);
            Assert.True(touchLook.canLook);
            Assert.Equal(8, PlayerPrefs.GetFloat("Sens"), 3);
            Assert.Equal(50, Play.Get<touchLook>("Player").sensitivityX, 3);
            prefs = PlayerPrefs.path;
            System.IO.File.Copy(prefs, prefs + ".kept");
        }
        // The second Play starts over from the copied file, and its own Dispose deletes that copy.
        // The 0.1 second wait lets startup read the prefs back, giving a sensitivity of 50 and a
        // slider value of 0.8.
        using var later = new Play("Cena1", prefs + ".kept");
        later.Do("wait 0.1");
        Assert.Equal(50, Play.Get<touchLook>("Player").sensitivityX, 3);
        Assert.Equal(0.8f, Play.Get<UISlider>("Slider").sliderValue, 3);
    }

    /// <summary>
    /// Escape opens the same pause menu as the MENU button. A slider value of 0 is saved as 0.01,
    /// giving 0.01 × 5 + 10 = 10.05, while 0.3 is saved as 3, giving 25.
    /// </summary>
    [Theory]
    [InlineData(0, 0.01f)]
    [InlineData(0.3f, 3)]
    public void ASliderAtZeroIsSavedAsAHundredth(float slider, float saved)
    {
        using var play = Awake();
        play.Do("key Escape", $"slider {slider}", "resume");
        Assert.Equal(saved, PlayerPrefs.GetFloat("Sens"), 4);
        Assert.Equal(saved * 5 + 10, Play.Get<touchLook>("Player").sensitivityX, 3);
    }

    [Fact]
    public void WakingUpClearsTheFogShowsTheTutorialAndATouchClosesItOnlyAfterItsTimer()
    {
        // Awake is not used here because the intro itself is under test. The touch after 3 seconds
        // falls inside the intro, and by 9 seconds the fog is gone and control and look are both
        // on.
        using var play = new Play("Cena1");
        string intro = play.Do("wait 3", "touch 400 240", "wait 6");
        Assert.Contains("[text] FeedbackText: Wake up..... WAKE UP", intro);
        Assert.Contains("[text] FeedbackText: There is no more time.......", intro);
        Assert.Contains("[object] tut activated", intro);
        Assert.True(RenderSettings.fogDensity <= 0);
        Assert.True(CharacterMotor.canControl && touchLook.canLook);
        Assert.DoesNotContain("[error]", intro);

        // This touch comes too early and the tutorial stays. After 3 more seconds, a touch
        // destroys it.
        play.Do("touch 400 240");
        Assert.True(Play.Obj("tut").activeInHierarchy);
        Assert.Contains("[object] tut destroyed", play.Do("wait 3", "touch 400 240"));
    }

    [Fact]
    public void TheForkPushesTheKeyAndTheKeyOpensTheStairsDoorWithItsCutsceneThenTheFarDoorLoadsCena2()
    {
        using var play = Awake();
        // The order matters: the cells stay dark until the torch is lit at the fire, and the fork
        // comes before the key. The player is left holding the fork, so the key is not held and
        // the door answers LOCKED.
        play.Use("TochaApagada", "FireToch", "cela3", "Fork", "KeyEscadas1");
        Assert.Contains("[text] FeedbackText: LOCKED", play.Use("Stairs1Door"));
        // Dropping the fork frees the hand. The key is then parented to spawnItensPoint, the point
        // where held items sit.
        play.Do("wait 1", "touch DROP");
        play.Use("KeyEscadas1");
        Assert.Equal("spawnItensPoint", Play.Obj("KeyEscadas1").transform.parent.name);

        // Opening the door starts a cutscene on Camera2 with control off. After 6 seconds, control
        // and the main camera are back.
        string opened = play.Use("Stairs1Door");
        Assert.Contains("[anim] Stairs1Door plays DoorStairsOpening", opened);
        Assert.Contains("[anim] Camera2 plays runCamera", opened);
        Assert.True(Play.Get<Camera>("Camera2").enabled && !CharacterMotor.canControl);
        string cutscene = play.Do("wait 6");
        Assert.Contains("[sound] Camera2 plays running steps", cutscene);
        Assert.Contains("[sound] Camera2 stops running steps", cutscene);
        Assert.True(Play.Get<Camera>("Main Camera").enabled && CharacterMotor.canControl);

        // The far door loads Cena2 within 3 seconds.
        play.Use("Stairs1Door2");
        Assert.Contains("[level] Cena2 loaded", play.Do("wait 3"));
    }

    [Fact]
    public void TheJailDoorGivesWayOnTheFifthTap()
    {
        using var play = Awake();
        // Four taps only print warnings and keep the Coletavel tag. The fifth tap frees the
        // player, retags the door Untagged, and takes control away until the following line has
        // been shown within 6 seconds.
        string taps = play.Use("JailDoor", "JailDoor", "JailDoor", "JailDoor");
        Assert.Contains("This door looks fragile.", taps);
        Assert.Contains("Humm... Somethingis happening...", taps);
        Assert.Equal("Coletavel", Play.Obj("JailDoor").tag);
        Assert.Contains("I AM FREE!!", play.Use("JailDoor"));
        Assert.Equal("Untagged", Play.Obj("JailDoor").tag);
        Assert.False(CharacterMotor.canControl);
        Assert.Contains("It's damn dark, i should find some light!", play.Do("wait 6"));
        Assert.True(CharacterMotor.canControl);
    }

    [Fact]
    public void TheTorchIsTakenThenLitAndOnlyALitTorchShowsTheCells()
    {
        using var play = Awake();
        // Before the torch is taken, the fire refuses and cell 3 is too dark. Once the torch is
        // lit to intensity 2, the fire turns the player away and the cells can be seen into.
        Assert.Contains("It's too hot to unlock the iron support.", play.Use("FireToch"));
        Assert.Contains("It is too dark to see anything.", play.Use("cela3"));
        Assert.Contains("[renderer] Torch shown", play.Use("TochaApagada"));
        Assert.Contains("[light] TorchLight intensity 2", play.Use("FireToch"));
        Assert.Contains("I don't need to use this anymore.", play.Use("FireToch"));
        Assert.Contains("Nothing inside.", play.Use("cela2"));
        Assert.Contains("There is something inside, but i can't reach it.", play.Use("cela3"));
        Assert.Contains("A fork.", play.Use("Fork"));
    }

    [Fact]
    public void OnlyOneItemIsHeldUntilDropLetsItGo()
    {
        using var play = Awake();
        // This is the same chain as in the stairs-door test, which leaves the fork in hand.
        play.Use("TochaApagada", "FireToch", "cela3", "Fork", "KeyEscadas1");
        // The wait's output is joined to the key attempt so that the refusal is found in either
        // part.
        Assert.Contains("I'm holding an item already.", play.Do("wait 1.1") + play.Use("KeyEscadas1"));
        Assert.Equal(1, Play.Obj("spawnItensPoint").transform.childCount);
        Assert.Equal("spawnItensPoint", Play.Obj("Fork").transform.parent.name);
        // After the drop the fork has no parent and is no longer kinematic, so physics takes it.
        // The key can then be taken.
        play.Do("touch DROP");
        Assert.Null(Play.Obj("Fork").transform.parent);
        Assert.False(Play.Get<Rigidbody>("Fork").isKinematic);
        Assert.Contains("A key.", play.Use("KeyEscadas1"));
    }

    [Fact]
    public void OnTheStairsTheScareFollowsThenLookingBehindAndAheadKillsThePlayerAndCena1Restarts()
    {
        using var play = Awake();
        play.Do("aim Stairs1Door");
        // Walking onto the stairs plays the whisper once. The scare objects sit 1 unit behind and
        // 1 unit ahead of the player on x, and further steps do not replay the sound.
        string stairs = play.Do("hold TOP 1");
        Assert.Contains("[sound] behind plays whisper", stairs);
        var player = Play.Obj("Player").transform.position;
        Assert.Equal(player.x - 1, Play.Obj("behind").transform.position.x, 2);
        Assert.Equal(player.x + 1, Play.Obj("frontt").transform.position.x, 2);
        Assert.DoesNotContain("whisper", play.Do("hold TOP 0.2"));

        // At 0.25 degrees per pixel, 720 pixels is a 180 degree turn, which sets lookedBehind and
        // takes control away. Turning back the other 720 pixels starts the ghost and death
        // animations, and Cena1 reloads within 10 seconds.
        play.Do("drag 600 300 720 0");
        Assert.True(Play.Get<GuiScript>("Main Camera").lookedBehind);
        Assert.False(CharacterMotor.canControl);
        string death = play.Do("drag 600 300 -720 0", "wait 2");
        Assert.Contains("[anim] ghost plays tuto", death);
        Assert.Contains("[anim] Main Camera plays Death", death);
        Assert.Contains("[level] Cena1 loaded", play.Do("wait 10"));
    }

    [Fact]
    public void OffTheStairsTheScareIsLiftedAwayAndItsSoundStops()
    {
        using var play = Awake();
        play.Do("aim Stairs1Door", "hold TOP 1");
        // Aiming at the jail door moves the player off the stairs. This stops the whisper, raises
        // frontt to y 999, and clears the played flag.
        string off = play.Do("aim JailDoor");
        Assert.Contains("[sound] behind stops whisper", off);
        Assert.Equal(999, Play.Obj("frontt").transform.position.y);
        Assert.False(Play.Get<SustoEscada>("behind").played);
    }

    [Fact]
    public void TheAmbientSoundRepeatsEveryTempoSeconds()
    {
        using var play = new Play("Cena1");
        // The wind is first heard between 19.9 and 20.1 seconds, and again between 39.8 and 40.1,
        // so it repeats roughly every 20 seconds.
        Assert.DoesNotContain("ambient", play.Do("wait 19.9"));
        Assert.Contains("[sound] ambient plays wind", play.Do("wait 0.2"));
        Assert.DoesNotContain("ambient", play.Do("wait 19.7"));
        Assert.Contains("[sound] ambient plays wind", play.Do("wait 0.3"));
    }
}
