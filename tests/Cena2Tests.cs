// Level Cena2 and the ending, played through host/.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives level Cena2 and the ending through Play, with each test starting a fresh Cena2 and its
/// own PlayerPrefs file. Scene reads the Cena2 component on Main Camera, whose fields ritualCount,
/// lightOn, ghostDoor and morte hold the level's progress. Fields counts the live "Energy"
/// blockers, and PowerOn puts the fuse in the power box and waits one second for the lights. Tests
/// chain Use and Do steps, then assert on printed lines, object names, tags and physics flags.
/// </summary>
public class Cena2Tests
{
    /// <summary>
    /// Both properties look things up again on each read, so they reflect objects created, renamed
    /// or destroyed since the last read.
    /// </summary>
    static Cena2 Scene => Play.Get<Cena2>("Main Camera");
    static int Fields => PlayerLoop.Objects.Count(o => o.name == "Energy");

    /// <summary>Takes the fuse and puts it in the power box, then lets the lights come on.</summary>
    static string PowerOn(Play play) => play.Use("Fuse", "FuseInput") + play.Do("wait 1");

    [Fact]
    public void StartingSavesTheCheckpointAndDoorsOpenCloseAndUnlockWithTheirKeys()
    {
        using var play = new Play("Cena2");
        // The short wait lets startup write checkpoint_game1 = 1. The Menu start at the end reads
        // the same file and shows Continue because of it.
        play.Do("wait 0.1");
        Assert.Equal(1, PlayerPrefs.GetInt("checkpoint_game1"));

        string door = play.Use("PortaFechada");
        Assert.Contains("[anim] PortaFechada plays PortaCasaAbrindo", door);
        Assert.Contains("[sound] PortaAberta plays door opening", door);
        // The door closes on its own about 0.6 seconds after the touch.
        Assert.Contains("[sound] PortaFechada plays door closing", play.Do("touch 400 240", "wait 0.6"));

        Assert.Contains("[text] FeedbackText: LOCKED", play.Use("PortaTrancada2"));
        Assert.Contains("UNLOCKED", play.Use("Key2", "PortaTrancada2"));
        // Unlocking with Key2 removes PortaTrancada2 from the scene altogether.
        Assert.DoesNotContain(PlayerLoop.Objects, o => o.name == "PortaTrancada2");

        // Only one item can be held, so Key2 must be dropped before Key1 is taken. Unlocking
        // PortaTrancada1 leaves two Energy blockers and sets the player's DoorScript to follow.
        play.Do("touch DROP");
        string unlocked = play.Use("Key1", "PortaTrancada1");
        Assert.Contains("I feel some kind of energy leaving", unlocked);
        Assert.Equal(2, Fields);
        Assert.True(Play.Get<DoorScript>("Player").follow);
        string opened = play.Do("touch 400 240");
        Assert.Contains("[anim] PortaFechada plays PortaCasaAbrindo", opened);
        Assert.DoesNotContain("[error]", unlocked + opened);

        using var menu = new Play("Menu", PlayerPrefs.path);
        Assert.Contains("[object] Continue activated", menu.Do("wait 0.1"));
    }

    [Fact]
    public void ItemsAreTakenOneAtATimeAndDropFallsWhereItIs()
    {
        using var play = new Play("Cena2");
        // A held fuse is kinematic, and Key1 is refused while it is held.
        Assert.Contains("A fuse.", play.Use("Fuse"));
        Assert.Contains("I'm holding an item already.", play.Use("Key1"));
        var fuse = Play.Obj("Fuse").transform;
        Assert.True(Play.Get<Rigidbody>("Fuse").isKinematic);
        Vector3 held = fuse.position;
        // Dropping the fuse unparents it and restores its collider as solid. After 0.1 seconds it
        // is still at the exact held position.
        play.Do("touch DROP", "wait 0.1");
        Assert.Null(fuse.parent);
        Assert.Equal(held, fuse.position);
        Assert.False(Play.Get<Collider>("Fuse").isTrigger);
        Assert.Contains("Other key.", play.Use("Key1"));
    }

    [Fact]
    public void PedestalsTellTheirRiddleAndFourPartsRemoveTheFourthField()
    {
        using var play = new Play("Cena2");
        Assert.Contains("We feel it is in the air.", play.Use("PedestalNariz"));
        // Three parts are placed on their pedestals, and the finger is only picked up. This gives
        // ritualCount 3 with five blockers left.
        play.Use("nose", "PedestalNariz", "ear", "PedestalOrelha", "lingua", "PedestalLingua", "finger");
        Assert.Equal(3, Scene.ritualCount);
        Assert.Equal(5, Fields);
        // The fourth part raises ritualCount from 3 to 5, removes one blocker, and retags the
        // finger Untagged.
        Assert.Contains("I feel an energy vanishing", play.Use("PedestalDedo") + play.Do("wait 0.1"));
        Assert.Equal(4, Fields);
        Assert.Equal(5, Scene.ritualCount);
        Assert.Equal("Untagged", Play.Obj("finger").tag);
    }

    [Fact]
    public void TheEyeEndsTheRitualWhateverTheCount()
    {
        using var play = new Play("Cena2");
        // The eye alone sets ritualCount to 7 and leaves three blockers, removing its pedestal as
        // well.
        Assert.Contains("I feel all the energies disappearing.", play.Use("DeadGuyEye", "PedestalOlho") + play.Do("wait 0.1"));
        Assert.Equal(7, Scene.ritualCount);
        Assert.Equal(3, Fields);
        Assert.DoesNotContain(PlayerLoop.Objects, o => o.name == "PedestalOlho");
    }

    [Fact]
    public void TheFuseTurnsThePowerOnAndTakingTheEyeCutsItAndKnocksTheFuseOut()
    {
        using var play = new Play("Cena2");
        Assert.Contains("This is the power box. Something is missing.", play.Use("FuseInput"));
        // The fuse swaps the lamp material, turns Light1 on and the torch off, and sets the fog
        // density to 0.01.
        string on = PowerOn(play);
        Assert.Contains("[renderer] Lamp1 takes material lamp on", on);
        Assert.Contains("[object] Light1 activated", on);
        Assert.Contains("[object] Torch deactivated", on);
        Assert.Equal(0.01f, RenderSettings.fogDensity);

        // Taking the eye leaves lightOn true at first. Within 3 seconds the hum stops, Light1 goes
        // off, and the fuse turns non-kinematic.
        play.Use("DeadGuyEye");
        Assert.True(Scene.lightOn);
        string off = play.Do("wait 3");
        Assert.Contains("[sound] FuseInput stops power hum", off);
        Assert.Contains("[object] Light1 deactivated", off);
        Assert.False(Scene.lightOn);
        Assert.False(Play.Get<Rigidbody>("Fuse").isKinematic);

        // The eye is dropped so the fuse can be picked up again and put back.
        play.Do("touch DROP");
        PowerOn(play);
        Assert.True(Scene.lightOn);
    }

    [Fact]
    public void ThePowerBoxAnswersOnlyWhileThePowerIsOff()
    {
        using var play = new Play("Cena2");
        PowerOn(play);
        // With the power on, the box prints no text at all.
        Assert.DoesNotContain("[text]", play.Use("FuseInput"));
    }

    [Fact]
    public void TheKitchenTheToyAndTheNotesDoWhatTheySay()
    {
        using var play = new Play("Cena2");
        string lid = play.Use("PanelaTampa");
        Assert.Contains("[anim] CrazyChair plays CadeiraRodando", lid);
        Assert.Contains("[anim] Chair2 plays EmpurrarCadeira", lid);
        // DoorScript.maxTimer is static, and the lid sets it to 0.8, so the door opens within 1.1
        // seconds.
        Assert.Equal(0.8f, DoorScript.maxTimer);
        Assert.Contains("[anim] PortaFechada plays PortaCasaAbrindo", play.Do("wait 1.1"));
        Assert.Contains("[anim] WaterinTube plays WaterDown", play.Use("WaterinTube"));
        Assert.Contains("[sound] BabyInput plays baby laughing", play.Use("Brinquedinho", "BabyInput"));
        Assert.Contains("This woman will always protecs her baby.", play.Use("Paper2"));
        Assert.Contains("There is no need to go back.", play.Use("Stairs1Door"));
        Assert.Contains("it's blocking my way.", play.Use("Energy"));
    }

    [Fact]
    public void TheGhostDoorWarnsOpensAndKillsThePlayerWhileThePowerIsOff()
    {
        using var play = new Play("Cena2");
        // The first four uses warn, silence the noise, open the door and announce a change, which
        // leaves ghostDoor at 3. After 2 seconds, a fifth use kills the player, and Cena2 reloads
        // within 20 seconds.
        Assert.Contains("should I enter?", play.Use("PortaGhost"));
        Assert.Contains("[sound] PortaGhost stops weird noise", play.Use("PortaGhost"));
        Assert.Contains("[anim] PortaGhost plays PortaGhost", play.Use("PortaGhost"));
        Assert.Contains("Wait, something is happening", play.Use("PortaGhost"));
        Assert.Equal(3, Scene.ghostDoor);
        play.Do("wait 2");
        string killed = play.Use("PortaGhost") + play.Do("wait 2");
        Assert.Contains("[anim] PortaGhost plays GhostKilling", killed);
        Assert.Contains("[anim] Main Camera plays Death", killed);
        Assert.True(Scene.morte);
        Assert.Contains("[level] Cena2 loaded", play.Do("wait 20"));
    }

    [Fact]
    public void WithThePowerOnTheGhostDoorIsADoorThatBlinksAndTheToyMakesTheGhostsVanish()
    {
        using var play = new Play("Cena2");
        Assert.True(Play.Get<AudioSource>("BabyCry1").isPlaying);
        string on = PowerOn(play);
        // With the power on, PortaGhost is renamed PortaFechada and behaves like an ordinary door,
        // which is renamed PortaAberta once opened.
        Assert.Contains("[object] PortaGhost renamed PortaFechada", on);
        Assert.Contains("plays LightPiscando", on);
        string opened = play.Do("aim BabyInput") + play.Use("PortaFechada");
        Assert.Contains("[object] PortaFechada renamed PortaAberta", opened);
        Assert.Contains("[anim] PortaFechada plays PortaCasaAbrindo", opened);
        Assert.DoesNotContain("[error]", opened);
        // Giving the toy to BabyInput makes the ghosts vanish within 2.1 seconds and unparents
        // BabyInput.
        string toy = play.Use("Brinquedinho", "BabyInput") + play.Do("wait 2.1");
        Assert.Contains("[anim] PortaFechada plays SumirFantasmsa", toy);
        Assert.Contains("[object] Ghost1 destroyed", toy);
        Assert.Contains("[object] BabyCry2 destroyed", toy);
        Assert.Null(Play.Obj("BabyInput").transform.parent);
    }

    [Fact]
    public void TheMotherAttacksOnTheThirdInspection()
    {
        using var play = new Play("Cena2");
        // The first use and the touch after it only describe the mother. The next touch starts her
        // attack, and within 4.5 seconds Wife2 is destroyed and morte is set.
        Assert.Contains("It is the mother and the baby.", play.Use("Wife"));
        Assert.Contains("She looks mad.", play.Do("touch 400 240"));
        string attack = play.Do("touch 400 240", "wait 4.5");
        Assert.Contains("[anim] Mother plays Atacar", attack);
        Assert.Contains("[anim] Wife2 plays tuto", attack);
        Assert.Contains("[object] Wife2 destroyed", attack);
        Assert.True(Scene.morte);
    }

    [Fact]
    public void DoorsCreakThenMoveOnTheirTimerAndTheFollowingGhostMovesToASpawnPoint()
    {
        using var play = new Play("Cena2");
        // The first door creak is heard within 8.1 seconds, and within 2 more seconds a door is
        // renamed PortaAberta.
        Assert.Contains("plays door creak", play.Do("wait 8.1"));
        Assert.Contains("renamed PortaAberta", play.Do("wait 2"));

        play.Use("Key1", "PortaTrancada1");
        var ghost = Play.Obj("Ghost").transform;
        // Aiming back and forth moves the player so the following ghost leaves z 4. The loop gives
        // up after 30 rounds, and the assertion then still runs.
        for (int i = 0; i < 30 && ghost.position.z == 4; i++) play.Do("aim SpawnPoint", "aim Paper1");
        Assert.Contains(PlayerLoop.Objects, o => o.tag == "SpawnPoint" && o.transform.position == ghost.position);
    }

    [Theory]
    [InlineData(false, false, "Looks like it is off.")]
    [InlineData(false, true, "It seems an eye scaner.")]
    [InlineData(true, false, "Damn, the power is off.")]
    [InlineData(true, true, "It worked.")]
    public void TheExitDoorNeedsTheEyeAndThePower(bool eye, bool power, string line)
    {
        using var play = new Play("Cena2");
        // The four cases form a truth table: each combination of eye and power gives its own line
        // from the exit door.
        if (power) PowerOn(play);
        if (eye) play.Use("DeadGuyEye");
        Assert.Contains(line, play.Use("DorrExit"));
    }

    [Fact]
    public void WalkingOutEndsTheGameWithTheLogoAndATouchReturnsToTheMenu()
    {
        using var play = new Play("Cena2");
        // The fuse is placed, the eye is taken, the power cuts out, and the fuse is placed again.
        // Taking the eye a second time then leaves the power on for the exit door.
        PowerOn(play);
        play.Do("touch DROP");
        play.Use("DeadGuyEye");
        play.Do("wait 3", "touch DROP");
        PowerOn(play);
        play.Use("DeadGuyEye", "DorrExit");
        // Walking out starts the ending with control off. After 6 seconds the scenery is destroyed
        // and the logo shows, 5 seconds later a touch prompt appears, and the touch loads Menu
        // with control restored.
        string ending = play.Do("hold TOP 1");
        Assert.Contains("[anim] EndingCamera plays GoodEnding", ending);
        Assert.False(CharacterMotor.canControl);
        string logo = play.Do("wait 6");
        Assert.Contains("[object] Scenery destroyed", logo);
        Assert.Contains("picture final logo", logo);
        Assert.Contains("box \"TOUCH\"", play.Do("wait 5"));
        Assert.Contains("[level] Menu loaded", play.Do("touch 400 240"));
        Assert.True(CharacterMotor.canControl);
    }
}
