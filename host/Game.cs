// host/'s part of Unity's player: it loads levels, runs frames of 1/50 s and turns the commands typed on
// standard input into touches, keys and the pause menu's NGUI buttons.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Every command ends up as one or more calls to Frame, and each call runs PlayerLoop.Frame
    /// exactly once with that frame's touches and keys. So the number of frames a command costs is
    /// fixed by the command itself: a tap takes 2, a drag takes 3 and a key takes 2.
    /// </summary>
    public class Game
    {
        /// <summary>
        /// This is the seconds per frame, and it is also the deltaTime set below. Hold turns
        /// seconds into frames by dividing by it, so "wait 1" gives Round(1 / 0.02) = 50 frames.
        /// </summary>
        public const float Step = 0.02f;
        static readonly Touch[] NoTouch = new Touch[0];

        /// <summary>
        /// Frame and Hold stop running frames once this turns true. Program's read loop stops on it
        /// as well.
        /// </summary>
        public bool Ended => Application.quitting;

        /// <summary>
        /// The level name is checked before any global state is touched. An unknown name throws
        /// ArgumentException, which Program catches, printing the message and returning 2. The
        /// screen is then fixed at 800x480 pixels, which is the size that ScreenPoint's bounds
        /// check and every touch coordinate are measured against.
        /// </summary>
        public Game(string level)
        {
            if (!Levels.Names.Contains(level)) throw new ArgumentException($"There is no level {level}. Levels: {string.Join(", ", Levels.Names)}.");
            Screen.width = 800;
            Screen.height = 480;
            Time.deltaTime = Step;
            Application.quitting = false;
            Load(level);
        }

        /// <summary>
        /// levelToLoad is cleared first so that Frame does not load the same level again after this
        /// load. Loading is true only while Build runs. The started action runs after the "loaded"
        /// line, so sounds that play on awake print after it.
        /// </summary>
        void Load(string level)
        {
            Application.levelToLoad = null;
            PlayerLoop.Clear();
            PlayerLoop.Loading = true;
            Action started = Levels.Build(level);
            PlayerLoop.Loading = false;
            Application.loadedLevelName = level;
            PlayerLoop.Say($"[level] {level} loaded");
            started();
        }

        /// <summary>
        /// Input is set only for this one frame and then reset to no touch and no key, so a touch
        /// or a key press lasts exactly one frame. A level change asked for during the frame is
        /// loaded after the frame ends, never in the middle of it, and not at all if the frame quit
        /// the game.
        /// </summary>
        void Frame(Touch[] touches, params KeyCode[] keys)
        {
            if (Ended) return;
            Input.SetFrame(touches, keys);
            PlayerLoop.Frame();
            Input.SetFrame(NoTouch);
            if (Application.levelToLoad != null && !Ended) Load(Application.levelToLoad);
        }

        static Touch At(Vector2 p, TouchPhase phase, Vector2 delta = default) =>
            new Touch { position = p, phase = phase, deltaPosition = delta };

        /// <summary>Runs one command line; what it leads to is printed.</summary>
        public void Do(string line)
        {
            // A null separator splits on any whitespace, and the empty entries are dropped, so
            // "touch   100  200" still gives three words.
            string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) return;
            // A missing word throws IndexOutOfRangeException and a word that is not a number
            // throws FormatException. The catch below turns both into the help line.
            float N(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
            // This is true only for exactly count numeric words after the command. "touch 100 200"
            // therefore takes the numeric case, while "touch 100 Door" falls to the name case.
            bool Numbers(int count) => w.Length == count + 1 && w.Skip(1).All(x => float.TryParse(x, NumberStyles.Float, CultureInfo.InvariantCulture, out _));
            // The name is the words after the command joined with single spaces, less the last
            // dropLast words. For "hold Main Camera 2", Name(1) gives "Main Camera" and the
            // seconds come from the last word, 2.
            string Name(int dropLast = 0) => string.Join(" ", w.Skip(1).Take(w.Length - 1 - dropLast));
            try
            {
                // Every case that matches returns. An unknown command, a case whose when-condition
                // fails, or one of the caught exceptions all fall through to the help line. "wait"
                // with no number throws IndexOutOfRangeException and so prints help.
                switch (w[0])
                {
                    case "wait": Hold(null, N(1)); return;
                    case "touch" when Numbers(2): Tap(new Vector2(N(1), N(2))); return;
                    case "touch" when w.Length > 1: if (ScreenPoint(Name()) is Vector2 p) Tap(p); return;
                    case "hold" when Numbers(3): Hold(new Vector2(N(1), N(2)), N(3)); return;
                    // The seconds are parsed before the lookup, so a last word that is not a
                    // number prints help without searching for the name.
                    case "hold" when w.Length > 2: float seconds = N(w.Length - 1); if (ScreenPoint(Name(1)) is Vector2 q) Hold(q, seconds); return;
                    // The drag takes three frames: Began at from, Moved at from + delta carrying
                    // delta, and Ended at to. For example, "drag 400 240 50 0" touches 400,240 and
                    // then 450,240 with a delta of 50,0.
                    case "drag":
                        var from = new Vector2(N(1), N(2));
                        var delta = new Vector2(N(3), N(4));
                        var to = new Vector2(from.x + delta.x, from.y + delta.y);
                        Frame(new[] { At(from, TouchPhase.Began) });
                        Frame(new[] { At(to, TouchPhase.Moved, delta) });
                        Frame(new[] { At(to, TouchPhase.Ended) });
                        return;
                    // The key name is parsed ignoring case, and an unknown name throws
                    // ArgumentException, which gives the help line. The key is down for one frame,
                    // then a frame follows with no key.
                    case "key": Frame(NoTouch, Enum.Parse<KeyCode>(w[1], true)); Frame(NoTouch); return;
                    case "aim" when w.Length > 1: Aim(Name()); return;
                    // This only sets the value; no frame runs, so scripts read it on the next
                    // command's frame.
                    case "slider": if (PauseMenuItem("Slider") is GameObject s) s.GetComponent<UISlider>().sliderValue = N(1); return;
                    // When the menu is hidden, PauseMenuItem prints that and ?. skips Press, but
                    // the frame still runs.
                    case "resume": PauseMenuItem("Resume")?.GetComponent<UIButtonMessage>().Press(); Frame(NoTouch); return;
                    case "ads": PauseMenuItem("Ads")?.GetComponent<UIButtonMessage>().Press(); Frame(NoTouch); return;
                    case "print" when w.Length > 1: Print(Name()); return;
                }
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException) { }
            PlayerLoop.Say("Commands: wait S, touch X Y, touch NAME, hold X Y S, hold NAME S, drag X Y DX DY, key NAME, aim NAME, slider V, resume, ads, print NAME, print fog.");
        }

        void Tap(Vector2 p)
        {
            Frame(new[] { At(p, TouchPhase.Began) });
            Frame(new[] { At(p, TouchPhase.Ended) });
        }

        /// <summary>A touch held still at p for the given seconds; with no point, frames with no input.</summary>
        void Hold(Vector2? p, float seconds)
        {
            // The frame count is the seconds over Step, but at least 2 with a point, because Began
            // and Ended need separate frames, and at least 1 without. "hold X Y 0.5" gives 25
            // frames: Began, 23 Stationary and Ended. "wait 0" still runs one frame.
            int frames = Math.Max(p.HasValue ? 2 : 1, (int)Math.Round(seconds / Step));
            for (int i = 0; i < frames && !Ended; i++)
                Frame(p is Vector2 q ? new[] { At(q, i == 0 ? TouchPhase.Began : i == frames - 1 ? TouchPhase.Ended : TouchPhase.Stationary) } : NoTouch);
        }

        /// <summary>
        /// This is null when no object has a CharacterMotor. Find then measures from the origin,
        /// and Aim says there is no player.
        /// </summary>
        static GameObject Player => PlayerLoop.Objects.FirstOrDefault(o => o.GetComponent<CharacterMotor>() != null);

        /// <summary>The object of that name nearest the player, active ones first.</summary>
        static GameObject Find(string name)
        {
            Vector3 from = Player?.transform.position ?? Vector3.zero;
            // Sorting on !activeInHierarchy puts active objects (false) before inactive ones
            // (true). Ties are then broken by distance, so when several objects share a name, the
            // nearest active one wins.
            var found = PlayerLoop.Objects.Where(o => o.name == name)
                .OrderBy(o => !o.activeInHierarchy).ThenBy(o => Vector3.Distance(o.transform.position, from)).FirstOrDefault();
            if (found is null) PlayerLoop.Say($"There is no {name} in {Application.loadedLevelName}.");
            return found;
        }

        Vector2? ScreenPoint(string name)
        {
            var o = Find(name);
            if (o is null) return null;
            // A GUI texture already has screen coordinates, so its rect's centre is used with no
            // camera.
            if (o.GetComponent<GUITexture>() is GUITexture t) return t.screenRect.center;
            // An inactive object, or the lack of a main camera, gives (-1,-1,-1), which fails
            // every test below. z > 0 keeps only points in front of the camera.
            Vector3 p = Camera.main is Camera c && o.activeInHierarchy ? c.WorldToScreenPoint(o.transform.position) : new Vector3(-1, -1, -1);
            if (p.z > 0 && p.x >= 0 && p.y >= 0 && p.x < Screen.width && p.y < Screen.height) return new Vector2(p.x, p.y);
            PlayerLoop.Say($"{name} is not on the screen.");
            return null;
        }

        /// <summary>Puts the player within reach of the object, in front of it and facing it, in place of walking there.</summary>
        void Aim(string name)
        {
            var body = Player;
            var target = Find(name);
            if (body is null || target is null) { if (body is null) PlayerLoop.Say("There is no player in this level."); return; }
            // This is the camera that is a direct child of the player. First throws if there is
            // none.
            Transform eye = PlayerLoop.Objects.First(o => o.tag == "MainCamera" && o.transform.parent == body.transform).transform;
            Vector3 t = target.transform.position, front = target.transform.forward;
            front.y = 0;
            // The front is the target's forward vector, flattened to the ground and scaled to the
            // reach of 1.5 units. The stand point is then 1.5 units behind it, on the side from
            // which the object is used, at the current eye height.
            front = front.normalized * 1.5f;
            var stand = new Vector3(t.x - front.x, eye.position.y, t.z - front.z);
            // The body is moved rather than the camera. This keeps the camera's local offset, and
            // the eye ends up exactly on the stand point.
            body.transform.position += stand - eye.position;
            // The yaw faces along the flattened forward vector, towards the target. A target at
            // the same height as the eye, such as 1.4 against an eye at 1 + 0.4, gives a pitch of
            // 0; a higher target gives a negative x angle, which looks up.
            body.transform.rotation = Quaternion.Euler(0, (float)Math.Atan2(front.x, front.z) * Mathf.Rad2Deg, 0);
            eye.localEulerAngles = new Vector3(-(float)Math.Atan2(t.y - stand.y, 1.5f) * Mathf.Rad2Deg, 0, 0);
            Frame(NoTouch);
        }

        static GameObject PauseMenuItem(string name)
        {
            // A match needs both the name and a parent called PauseMenu. It counts only while
            // active in the hierarchy, which is false while the inactive PauseMenu parent hides
            // it.
            var o = PlayerLoop.Objects.FirstOrDefault(g => g.name == name && g.transform.parent?.name == "PauseMenu");
            if (o != null && o.activeInHierarchy) return o;
            PlayerLoop.Say("The pause menu is not shown.");
            return null;
        }

        void Print(string name)
        {
            // "fog" is read as this setting before any object lookup, so an object named fog
            // cannot be printed.
            if (name == "fog") { PlayerLoop.Say($"fog density {RenderSettings.fogDensity:0.###}"); return; }
            var o = Find(name);
            if (o is null) return;
            var t = o.transform;
            PlayerLoop.Say($"{o.name} at {t.position} turned {t.eulerAngles}, {(o.activeInHierarchy ? "active" : "inactive")}, parent {t.parent?.name ?? "none"}, tag {o.tag}");
            foreach (var c in o.GetComponents<Component>().Skip(1)) PlayerLoop.Say($"  {c.GetType().Name}: {c.State()}");
        }
    }
}
