// What Unity's scene files hold for each level, built in code: the objects, named and tagged as the scripts
// compare them, with the components, children and field values the scripts use. There is no art: each
// texture, sound, material and animation clip is a named blank placeholder with a plain length.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Host
{
    /// <summary>NGUI's button message, as the pause menu's buttons are wired: it sends its message to its target.</summary>
    public class UIButtonMessage : MonoBehaviour
    {
        /// <summary>
        /// Press needs target set, or it fails. BuildPlayer points both the Resume and the Ads
        /// buttons at the player camera, with Despausar and AdOnOff.
        /// </summary>
        public GameObject target;
        public string functionName;
        public void Press() => target.SendMessage(functionName);
    }

    public static class Levels
    {
        /// <summary>
        /// Game rejects any name missing from this list before calling Build, so each name needs a
        /// case in Build's switch.
        /// </summary>
        public static readonly string[] Names = { "Nuclear", "Menu", "Cena1", "Cena2" };

        /// <summary>Builds the level; what it returns starts the sounds that play on awake.</summary>
        public static Action Build(string level)
        {
            // Only Cena2 adds to this list. For the other levels, the returned action does
            // nothing.
            var started = new List<Action>();
            switch (level)
            {
                case "Nuclear": Nuclear(); break;
                case "Menu": Menu(); break;
                case "Cena1": Cena1(); break;
                case "Cena2": Cena2(started); break;
            }
            // Game calls this after the level is built and announced, and it runs the actions in
            // the order they were added.
            return () => started.ForEach(a => a());
        }

        static Vector3 V(float x, float y, float z) => new Vector3(x, y, z);
        static Texture Tex(string name) => new Texture(name);
        static AudioClip Sound(string name, float length = 2) => new AudioClip(name, length);

        /// <summary>A GameObject at a position, local to its parent where it has one.</summary>
        static GameObject Obj(string name, Vector3 at, Transform parent = null, string tag = "Untagged")
        {
            var o = new GameObject(name) { tag = tag };
            o.transform.parent = parent;
            o.transform.localPosition = at;
            return o;
        }

        /// <summary>
        /// As an extension method, this lets builders chain calls, for example
        /// Thing(...).Anim(...).
        /// </summary>
        static T Add<T>(this GameObject o) where T : Component => o.AddComponent<T>();
        /// <summary>
        /// Things always have a Collider, so callers such as the triggers below can set isTrigger
        /// directly.
        /// </summary>
        static Collider collider(this GameObject o) => o.GetComponent<Collider>();

        /// <summary>Turns an object's front, where the player stands to use it, towards -z turned by the angle.</summary>
        static GameObject Facing(this GameObject o, float yaw)
        {
            // This sets the world rotation. With yaw 90, forward becomes +x, so the use side is
            // -x. Aim then places the player 1.5 units short of the object in x, for example at x
            // 10.5 for Stairs1Door at x 12.
            o.transform.rotation = Quaternion.Euler(0, yaw, 0);
            return o;
        }

        /// <summary>Named clips of plain lengths; the first is the default clip.</summary>
        static Animation Anim(this GameObject o, params (string name, float length)[] clips)
        {
            // An existing Animation is reused, so a second Anim call on the same object adds clips
            // to the same component. The default clip stays the first one ever added.
            var a = o.GetComponent<Animation>() ?? o.Add<Animation>();
            foreach (var (name, length) in clips) Clip(a, name, length);
            return a;
        }

        /// <summary>
        /// Events are attached before the clip is registered. Clip names the clip in its
        /// constructor and registers it under the same name, so a repeated name replaces the
        /// earlier clip under that name.
        /// </summary>
        static void Clip(Animation a, string name, float length, params AnimationEvent[] events)
        {
            var c = new AnimationClip(name, length);
            foreach (var e in events) c.AddEvent(e);
            a.AddClip(c, name);
            // Only the first clip becomes the default. Later calls never replace it.
            if (a.clip is null) a.clip = c;
        }

        static AnimationEvent Calls(string function, float time, int parameter = 0) =>
            new AnimationEvent { functionName = function, time = time, intParameter = parameter };

        /// <summary>
        /// The clip is 2 seconds unless a length is given. The source is returned so callers can
        /// set loop or go on chaining.
        /// </summary>
        static AudioSource Audio(this GameObject o, string clip, float length = 2)
        {
            var s = o.Add<AudioSource>();
            s.clip = Sound(clip, length);
            return s;
        }

        /// <summary>Something the player can reach: a tag, a sphere collider and, for items, a Rigidbody.</summary>
        static GameObject Thing(string name, string tag, Vector3 at, float radius = 0.5f, bool item = false, Transform parent = null)
        {
            var o = Obj(name, at, parent, tag);
            o.Add<Collider>().radius = radius;
            if (item) o.Add<Rigidbody>();
            return o;
        }

        /// <summary>
        /// The camera at z -10 looks along +z, so the logo at the origin is 10 units in front of
        /// it.
        /// </summary>
        static void Nuclear()
        {
            var cam = Obj("Main Camera", V(0, 1, -10), tag: "MainCamera");
            cam.Add<Camera>();
            var logo = Obj("nuclear", V(0, 1, 0));
            logo.Anim(("MidaTro", 3));
            var splash = cam.Add<Nuclear>();
            splash.warning = Tex("warning");
            splash.nuclear = logo.transform;
            splash.timer = 5;
            splash.facebook = Tex("facebook");
            splash.style = new GUIStyle();
        }

        static void Menu()
        {
            var cam = Obj("Main Camera", V(0, 1, -10), tag: "MainCamera");
            cam.Add<Camera>();
            var menu = Obj("menu", V(0, 1, 0));
            string[] items = { "NewGame", "Continue", "Credits", "Achievements", "Quit" };
            // Select is lazy: ToArray builds all five items, stacked down in steps of 0.75 from
            // local y 1.5, and only then is the second one, Continue, taken.
            var continueItem = items.Select((name, i) => Thing(name, "Untagged", V(0, 1.5f - 0.75f * i, 0), 0.3f, parent: menu.transform)).ToArray()[1];
            // Continue starts hidden. MenuGame holds it as continueObject.
            continueItem.SetActive(false);
            var m = cam.Add<MenuGame>();
            m.menu = menu.transform;
            m.cube = Obj("cube", V(0, 1, 0)).transform;
            m.textoWelcome = Obj("Welcome", V(0.5f, 0.9f, 0)).Add<GUIText>();
            m.continueObject = continueItem;
            m.speed = 2;
            m.Creditos = Tex("credits");
            m.facebook = Tex("facebook");
            m.Construction = Tex("under construction");
            m.chap = Tex("chapter 1");
            m.nuke = Tex("studio logo");
            m.myGuiStyle = new GUIStyle();
        }

        /// <summary>The parts of the player and its screen that both levels share.</summary>
        class Player
        {
            public GameObject body, cam, spawn;
            public GUIText feedback;
            public GUITexture drop;
        }

        static Player BuildPlayer()
        {
            var p = new Player();
            p.feedback = Obj("FeedbackText", V(0.5f, 0.2f, 0)).Add<GUIText>();
            // The buttons all sit at the screen's bottom-left corner with the default pixelInset.
            GUITexture Button(string name) => Obj(name, V(0, 0, 0)).Add<GUITexture>();
            GUITexture top = Button("TOP"), left = Button("LEFT"), right = Button("RIGHT"), menuButton = Button("MENU");
            p.drop = Button("DROP");
            var pause = Obj("PauseMenu", V(0, 0, 0));
            var slider = Obj("Slider", V(0, 0, 0), pause.transform).Add<UISlider>();
            var resume = Obj("Resume", V(0, 0, 0), pause.transform).Add<UIButtonMessage>();
            var ads = Obj("Ads", V(0, 0, 0), pause.transform);
            // The pause menu is made inactive only after its three children exist. Game's resume,
            // ads and slider commands then report it as not shown until a script turns it on.
            pause.SetActive(false);

            p.body = Obj("Player", V(0, 1, 0), tag: "Player");
            p.body.Add<CharacterController>();
            var input = p.body.Add<FPSInputController>();
            var bodyLook = p.body.Add<touchLook>();
            // The body stands at y 1 and the camera at local y 0.4, so the eye is at height 1.4.
            // That is the height of most doors and the other things the player uses, which gives
            // Aim a level view of them.
            p.cam = Obj("Main Camera", V(0, 0.4f, 0), p.body.transform, "MainCamera");
            p.cam.Add<Camera>();
            p.cam.Anim(("Death", 3));
            var look = p.cam.Add<touchLook>();
            // The spawn point is a child of the camera, so it follows the view, staying in front
            // of it, to the right and below.
            p.spawn = Obj("spawnItensPoint", V(0.35f, -0.3f, 0.6f), p.cam.transform);
            p.spawn.Anim(("Push", 0.5f));

            input.TOP = top;
            input.LEFT = left;
            input.RIGHT = right;
            input.MENU = menuButton;
            input.drop = p.drop;
            input.PauseMenu = pause;
            input.theCamera = p.cam;
            // Both touchLook components share one slider and one pause menu. Only the camera's
            // copy is marked as the camera, gets references to the body's copy and to the input
            // controller, and receives the ads label.
            bodyLook.sensitivityScroll = look.sensitivityScroll = slider;
            bodyLook.interfaceUI = look.interfaceUI = pause;
            look.isCamera = true;
            look.body = bodyLook;
            look.theController = input;
            look.adLabel = ads.Add<UILabel>();
            // Both menu buttons send their message to the camera object.
            resume.target = p.cam;
            resume.functionName = "Despausar";
            var adsButton = ads.Add<UIButtonMessage>();
            adsButton.target = p.cam;
            adsButton.functionName = "AdOnOff";
            return p;
        }

        /// <summary>The torch in the player's hand: its renderer, its light and its fire.</summary>
        static Transform[] Torch(Player p, bool lit)
        {
            var torch = Obj("Torch", V(-0.3f, -0.3f, 0.5f), p.cam.transform);
            torch.Add<Renderer>().enabled = lit;
            var light = Obj("TorchLight", V(-0.3f, -0.1f, 0.5f), p.cam.transform);
            light.Add<Light>().intensity = lit ? 2 : 0;
            var fire = Obj("TorchFire", V(-0.3f, -0.1f, 0.5f), p.cam.transform);
            fire.Add<ParticleEmitter>().emit = lit;
            return new[] { torch.transform, light.transform, fire.transform };
        }

        static void Cena1()
        {
            // The tutorial overlay lies over the whole screen, so it takes a touch before anything under it.
            var tut = Obj("tut", V(0, 0, 0));
            tut.Add<GUITexture>();
            var tutorial = tut.Add<TutorialScript>();
            tutorial.timer = 3;
            tutorial.myStyle = new GUIStyle();
            // The tutorial overlay exists from the start but stays hidden, and GuiScript holds it
            // as tut.
            tut.SetActive(false);

            var p = BuildPlayer();
            // Camera2 is a second, disabled camera.
            var camera2 = Obj("Camera2", V(14, 2, 8));
            camera2.Add<Camera>().enabled = false;
            // The 5-second run clip calls Som with 0 at 0.5 s and PararSom at 4.5 s. Both are sent
            // to Camera2's own components.
            Clip(camera2.Add<Animation>(), "runCamera", 5, Calls("Som", 0.5f, 0), Calls("PararSom", 4.5f));
            camera2.Audio("footsteps");
            camera2.Add<SoundsPlay>().sound = new[] { Sound("running steps", 10) };

            // The ghost starts far from the cells, at x 50.
            var ghost = Obj("ghost", V(50, 1, 20));
            ghost.Anim(("tuto", 2.5f));
            ghost.Audio("ghost scream");
            var ambient = Obj("ambient", V(0, 2, 0));
            ambient.Audio("wind", 5);
            // tempo goes to SoundRandomPlay as it is given.
            ambient.Add<SoundRandomPlay>().tempo = 20;

            var g = p.cam.Add<GuiScript>();
            g.Body = p.body;
            g.Mira = Tex("crosshair");
            g.Coletar = Tex("collect icon");
            g.Analisar = Tex("inspect icon");
            g.FeedbackText = p.feedback;
            g.textTimerReset = 3;
            g.spawnItensPoint = p.spawn.transform;
            // The sounds are kept in the order given here, and that is the order the script's
            // indexes see.
            g.sounds = new[] { Sound("door creak"), Sound("steps"), Sound("wood cracking"), Sound("heavy door") };
            // Camera1 is the player's view and Camera2 is the disabled one made above.
            g.Camera1 = p.cam.GetComponent<Camera>();
            g.Camera2 = camera2.GetComponent<Camera>();
            g.DROP = p.drop;
            g.tut = tut;
            g.myGuiStyle = new GUIStyle();
            // Cena1 starts with the torch out.
            g.torcha = Torch(p, false);
            g.ghost = ghost.transform;

            // The jail door stands 3 units straight ahead of the player's start. Its default clip
            // is JailDoorBreaking, the first one added.
            var jail = Thing("JailDoor", "Coletavel", V(0, 1.4f, 3));
            jail.Anim(("JailDoorBreaking", 0.5f), ("JailDoorFalling", 1));
            jail.Audio("door");
            Thing("TochaApagada", "Coletavel", V(-4, 1.2f, 4), 0.3f);
            Thing("FireToch", "Coletavel", V(4, 1.4f, 4));
            Thing("TortureChair", "Analisavel", V(-4, 1, 9));
            // The three cells line up at x -8, z 4, 8 and 12, with a wide radius of 0.8.
            for (int i = 1; i <= 3; i++) Thing("cela" + i, "Analisavel", V(-8, 1.4f, 4 * i), 0.8f);
            Thing("Fork", "Coletavel", V(-9.6f, 1.2f, 12), 0.15f, true);
            // The Anim call chains onto the returned item, so the key carries a 1-second clip.
            Thing("KeyEscadas1", "Coletavel", V(-4, 0.6f, 14), 0.2f, true).Anim(("Arrastado", 1));
            // Turned 90 degrees, this door is used from its -x side.
            var stairsDoor = Thing("Stairs1Door", "Coletavel", V(12, 1.4f, 8)).Facing(90);
            stairsDoor.Anim(("DoorStairsOpening", 2));
            stairsDoor.Audio("door");
            // Stairs1Door2 stands beyond the stairs' far end at x 82.
            Thing("Stairs1Door2", "Coletavel", V(84, 1.4f, 8)).Facing(90);

            // The stairs run from x 13 to 82 along z 8; the scare's two marks wait out of sight above them.
            var behind = Thing("behind", "Escada", V(0, 999, 8), 0.8f);
            behind.Audio("whisper", 4);
            var scare = behind.Add<SustoEscada>();
            scare.Player = p.body.transform;
            scare.frontt = Thing("frontt", "Escada", V(0, 999, 8), 0.8f).transform;
        }

        /// <summary>
        /// Actions added to started run only after Game has announced the level.
        /// </summary>
        static void Cena2(List<Action> started)
        {
            // A sound that loops from the level's start, as a source that plays on awake.
            void Looping(GameObject o, string clip)
            {
                // A looping source stays playing after Play until it is stopped. Its 3-second
                // length matters only if loop is turned off.
                var s = o.Audio(clip, 3);
                s.loop = true;
                // The method group binds this source, so each looping source starts separately
                // when started runs.
                started.Add(s.Play);
            }

            var p = BuildPlayer();
            p.spawn.Audio("scream");
            var c = p.cam.Add<Cena2>();
            c.Body = p.body;
            c.CameraP = p.cam.transform;
            c.Mira = Tex("crosshair");
            c.Coletar = Tex("collect icon");
            c.Analisar = Tex("inspect icon");
            c.FeedbackText = p.feedback;
            c.textTimerReset = 3;
            c.spawnItensPoint = p.spawn.transform;
            c.sounds = new[] { Sound("unlock"), Sound("door opening"), Sound("door closing"), Sound("locked"), Sound("heavy unlock") };
            // Cena2 starts with the torch lit.
            c.torcha = Torch(p, true);
            c.DROP = p.drop;
            c.myGuiStyle = new GUIStyle();
            c.lightmaps = new LightmapData[0];
            c.materialOff = new Material("lamp off");
            c.materialOn = new Material("lamp on");
            // The two lights are at x 4 and 8, start at intensity 1 and are inactive. The
            // intensity is set before deactivation.
            c.lights = Enumerable.Range(1, 2).Select(i => Obj("Light" + i, V(4 * i, 3, 4))).Select(o => { o.Add<Light>().intensity = 1; o.SetActive(false); return o.transform; }).ToArray();
            // The lamps share the one materialOff object that the script holds, so a reference
            // compare against it works.
            c.Lamps = Enumerable.Range(1, 2).Select(i => Obj("Lamp" + i, V(4 * i, 3, 4))).Select(o => { o.Add<Renderer>().material = c.materialOff; return o.transform; }).ToArray();
            c.Grapics = Obj("Grapics", V(-14, 2, 12)).transform;
            c.Grapics.gameObject.Audio("electric crackle");
            c.luzEyeDoor = Obj("luzEyeDoor", V(30, 3, 20)).transform;
            c.luzEyeDoor.gameObject.Add<Light>();

            // Kitchen: the lid, the chairs it sets spinning, the water.
            var lid = Thing("PanelaTampa", "Coletavel", V(10, 1.1f, 0));
            lid.Anim(("MoverPanela", 1));
            lid.Audio("pan lid");
            // Both chairs carry the same 1-second push clip.
            c.chairs = new[] { Obj("Chair1", V(9, 0.5f, 2)), Obj("Chair2", V(11, 0.5f, 2)) }
                .Select(o => { o.Anim(("EmpurrarCadeira", 1)); return o.transform; }).ToArray();
            var crazy = Obj("CrazyChair", V(12, 0.5f, 2));
            crazy.Anim(("CadeiraRodando", 3));
            crazy.Audio("chair spinning");
            c.crazyChair = crazy.transform;
            Thing("WaterinTube", "Coletavel", V(10, 1.1f, 4)).Anim(("WaterDown", 2));

            // Doors: three that open and close, and two locked ones that open like them once unlocked.
            var doors = new List<Transform>();
            // Opening is listed first, so it becomes each house door's default clip.
            var houseDoor = new[] { ("PortaCasaAbrindo", 1f), ("PortaCasaFechando", 1f) };
            foreach (var at in new[] { V(3, 1.4f, 6), V(-3, 1.4f, 6), V(6, 1.4f, 12) })
            {
                var door = Thing("PortaFechada", "Coletavel", at);
                door.Anim(houseDoor);
                door.Audio("door");
                doors.Add(door.transform);
            }
            // Audio returns the source, and .gameObject gets back to the door to add its clips.
            // The locked doors are not in the doors list.
            Thing("PortaTrancada1", "Coletavel", V(0, 1.4f, 10)).Audio("door").gameObject.Anim(houseDoor);
            Thing("PortaTrancada2", "Coletavel", V(-6, 1.4f, 12)).Audio("door").gameObject.Anim(houseDoor);

            // The ritual: five pedestals, four parts and the eye, and the five energy fields.
            string[] pedestals = { "PedestalNariz", "PedestalOrelha", "PedestalLingua", "PedestalDedo", "PedestalOlho" };
            // The pedestals line up along z 16 at x -10, -7, -4, -1 and 2.
            for (int i = 0; i < pedestals.Length; i++) Thing(pedestals[i], "Coletavel", V(-10 + 3 * i, 1, 16));
            // The five fields share the name Energy and stand at x 14 to 22, 2 units apart.
            c.energyFields = Enumerable.Range(0, 5).Select(i => Thing("Energy", "Analisavel", V(14 + 2 * i, 1.4f, 20), 0.8f).transform).ToArray();

            // Items on the floor.
            foreach (var (name, at) in new[] { ("Key1", V(6, 0.8f, -3)), ("Key2", V(3, 0.8f, -3)), ("Fuse", V(12, 0.8f, -6)),
                ("nose", V(-12, 0.8f, 0)), ("ear", V(-12, 0.8f, 3)), ("lingua", V(-12, 0.8f, 6)), ("finger", V(-12, 0.8f, 9)),
                ("Brinquedinho", V(-14, 0.8f, -6)), ("DeadGuyEye", V(-14, 0.8f, 12)) })
                Thing(name, "Coletavel", at, 0.2f, true);
            // The fuse is found by name after the loop. First throws if there is none.
            c.thefuse = PlayerLoop.Objects.First(o => o.name == "Fuse").transform;
            // This hum is set to loop but is not added to started, so it is silent at the start.
            Thing("FuseInput", "Coletavel", V(10, 1.4f, -6)).Audio("power hum", 3).loop = true;
            var babyInput = Thing("BabyInput", "Coletavel", V(-10, 1, -6));
            babyInput.Audio("baby laughing");

            // Notes and the way back.
            Thing("Stairs1Door", "Analisavel", V(0, 1.4f, -4));
            // The papers stand at x 1, 4 and 7 along z -9.
            for (int i = 1; i <= 3; i++) Thing("Paper" + i, "Analisavel", V(3 * i - 2, 1, -9), 0.2f);

            // The mother, holding the baby.
            var mother = Obj("Mother", V(16, 0, 10));
            mother.Anim(("Atacar", 1.5f));
            var wife = Thing("Wife", "Analisavel", V(0, 1.4f, 0), 0.5f, parent: mother.transform);
            wife.Anim(("tuto", 2));
            wife.Audio("mother scream");

            // The ghost door, its ghosts and the baby's cries; the light blinks on it while the power is on.
            var ghostDoor = Thing("PortaGhost", "Coletavel", V(-6, 1.4f, -12));
            // The ghost door's noise loops from the level's start.
            Looping(ghostDoor, "weird noise");
            var ghostDoorAnimation = ghostDoor.Anim(("PortaGhost", 2), ("LightPiscando", 1));
            // The second Anim call adds the house door clips to the same Animation. PortaGhost
            // stays the default clip.
            ghostDoor.Anim(houseDoor);
            Clip(ghostDoorAnimation, "GhostKilling", 2, Calls("matarPlayer", 1.5f));
            // Both events sit at or near the end of their 2-second clips. destruirFantasma at 2 s
            // still fires, on the last advance, when time is clamped to the clip's length.
            Clip(ghostDoorAnimation, "SumirFantasmsa", 2, Calls("destruirFantasma", 2));
            var lightGhost = ghostDoor.Add<LightGhostScript>();
            lightGhost.Player = p.cam;
            lightGhost.isLight = lightGhost.isGhost = true;
            lightGhost.toyInput = babyInput.transform;
            // Three ghosts stand at x -6, -5 and -4, z -15.
            lightGhost.ghosts = Enumerable.Range(1, 3).Select(i => Obj("Ghost" + i, V(-7 + i, 1, -15)).transform).ToArray();
            // The two crying sources, at x -7 and -5, loop from the start.
            lightGhost.babySounds = Enumerable.Range(1, 2).Select(i => Obj("BabyCry" + i, V(-9 + 2 * i, 1, -6)))
                .Select(o => { Looping(o, "baby crying"); return o.transform; }).ToArray();

            // The haunted house: the doors that move by themselves and the ghost that follows the player.
            var follower = Obj("Ghost", V(20, 1, 4));
            follower.Add<PlayerFollow>().Player = p.body.transform;
            var ending = Obj("EndingCamera", V(32, 2, 24));
            ending.Add<Camera>();
            // rodarLogoFinal is placed at the clip's full 6 seconds, so it fires on the frame the
            // clip ends.
            Clip(ending.Add<Animation>(), "GoodEnding", 6, Calls("rodarLogoFinal", 6));
            var end = ending.Add<EndingCamera>();
            end.logoFinal = Tex("final logo");
            end.cenario = Obj("Scenery", V(0, 0, 0)).transform;
            Obj("House", V(0, 0, 0), end.cenario);
            // The ending camera is made inactive only after its camera, clip and script are set.
            // DoorScript holds that camera as camera2.
            ending.SetActive(false);
            var haunt = p.body.Add<DoorScript>();
            haunt.doors = doors.ToArray();
            haunt.sounds = new[] { Sound("door opening"), Sound("door closing"), Sound("door creak") };
            haunt.camera1 = p.cam.GetComponent<Camera>();
            haunt.camera2 = ending.GetComponent<Camera>();
            haunt.ghost = follower.transform;
            // The three spawn points are wide triggers with a radius of 1.5.
            foreach (var at in new[] { V(20, 1, 0), V(20, 1, -8), V(26, 1, -4) }) Thing("SpawnPoint", "SpawnPoint", at, 1.5f).collider().isTrigger = true;

            // The way out.
            Thing("DorrExit", "Coletavel", V(30, 1.4f, 20)).Facing(90).Anim(("OpenDoorExit", 2));
            // The exit trigger lies 3 units past the door.
            Thing("saida", "Untagged", V(33, 1, 20), 1).collider().isTrigger = true;
        }
    }
}
