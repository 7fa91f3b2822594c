/*
 * Runs a first-person puzzle scene. Each GUI pass casts a short ray from the screen centre and
 * shows a button on objects tagged Coletavel or Analisavel; clicking it starts ColetarFunction or
 * AnalisarFunction as a coroutine for the object hit. Those coroutines branch on the object's
 * name, and many of them rename the object so the next click lands in the next branch, which makes
 * names work as per-object state. A single held item is tracked in HoldingItem, with
 * spawnItensPoint itself meaning empty hands; Update pins the held item to that point and drops it
 * when the DROP texture is touched. The coroutines write shared fields such as ritualCount,
 * lightOn, mover and morte, and Update acts on them: it removes energy fields, switches the lamps
 * once a second and runs the fog-out death that reloads the scene.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Cena2 : MonoBehaviour
{
    /// <summary>
    /// Player body: scripted attacks turn it with LookAt, and it carries the DoorScript whose
    /// follow flag the Key1 door sets.
    /// </summary>
    public GameObject Body;
    public Transform CameraP;
    /// <summary>
    /// Set only when the wife attack ends; from then on Update thickens the fog every frame until
    /// the scene reloads.
    /// </summary>
    public bool morte;
    /// <summary>
    /// While false, the GUI offers no buttons or crosshair and Update keeps
    /// CharacterMotor.canControl off; only the constructor sets it true.
    /// </summary>
    public bool mover;
    /// <summary>
    /// Drawn 10x10 when nothing interactive is aimed at; Coletar and Analisar replace it at 50x50.
    /// </summary>
    public Texture Mira;
    public Texture Coletar;
    public Texture Analisar;
    /// <summary>
    /// Recomputed by OnGUI from the ray hit on each GUI pass; together with coletavel it only
    /// selects which crosshair icon to draw.
    /// </summary>
    public bool analisavel;
    public bool coletavel;
    public GUIText FeedbackText;
    /// <summary>
    /// Base display time in seconds for feedback text, which callers raise or lower: with 3, a +2
    /// message stays 5 s and a pickup line (-1) stays 2 s.
    /// </summary>
    public int textTimerReset;
    /// <summary>
    /// Child slot for the held item; its childCount is what the code reads as hands full.
    /// </summary>
    public Transform spawnItensPoint;
    private float textTimer;
    /// <summary>
    /// The held item, or spawnItensPoint itself when nothing is held; the name checks in
    /// ColetarFunction then compare against the spawn point's name.
    /// </summary>
    private Transform HoldingItem;
    /// <summary>
    /// Fog density during death; it starts at 0, and that 0 is also the cue to play the Death
    /// animation on the first dying frame.
    /// </summary>
    private float fogPower;
    /// <summary>
    /// Power state: inserting the fuse sets it true and the first eye pickup sets it false; Update
    /// applies it to lamps and fog on its once-a-second tick.
    /// </summary>
    public bool lightOn;
    public Transform[] lights;
    /// <summary>
    /// Indexed by role: 0 is an object shown only without power, 1 holds a Light and 2 a particle
    /// emitter; all three must be assigned.
    /// </summary>
    public Transform[] torcha;
    public Transform thefuse;
    /// <summary>
    /// Counts correct body parts on pedestals: 4 triggers removal of field 3 (then becomes 5), the
    /// eye sets 6, and 6 removes field 4 (then becomes 7).
    /// </summary>
    public int ritualCount;
    /// <summary>
    /// Fuse box, remembered when the fuse is inserted so its sound can be stopped when the eye
    /// pickup cuts the power; it stays null if no fuse was ever inserted.
    /// </summary>
    private Transform energyBox;
    /// <summary>
    /// Indexed by use: 0 Key2 unlock, 1 door opening and ghost door, 2 door closing branch, 3
    /// locked, 4 Key1 unlock; at least five entries are needed.
    /// </summary>
    public AudioClip[] sounds;
    public Transform Grapics;
    public Transform luzEyeDoor;
    public LightmapData[] lightmaps;
    public Transform[] Lamps;
    public Material materialOff;
    public Material materialOn;
    public GUITexture DROP;
    /// <summary>
    /// Seconds since the last light refresh; Update resets it at 1, so lamps, lights and fog are
    /// rewritten once per second rather than every frame.
    /// </summary>
    private float timerToLightOn;
    public GUIStyle myGuiStyle;
    public Transform[] chairs;
    public Transform crazyChair;
    /// <summary>
    /// Guards the eye-pickup blackout so it happens only the first time the eye is picked up.
    /// </summary>
    private bool energyLight;
    /// <summary>
    /// Blocking fields 0 to 4, destroyed in stages by the Key1 door and the ritual; the code needs
    /// all five.
    /// </summary>
    public Transform[] energyFields;
    /// <summary>
    /// Click count on PortaGhost, stepping from 0 to 3 through its branches; no branch raises it
    /// past 3.
    /// </summary>
    public int ghostDoor;

    /// <summary>
    /// Sets the initial values; Update replaces a null HoldingItem with spawnItensPoint on its
    /// first frame, so the empty-hands sentinel holds even if the slot is unset here.
    /// </summary>
    public Cena2()
    {
        mover = true;
        HoldingItem = spawnItensPoint;
    }

    public virtual void Start()
    {
        // Both are static flags, so a scene reload from the death sequence turns control and
        // looking back on.
        CharacterMotor.canControl = true;
        touchLook.canLook = true;
        // Stores 1 under the checkpoint key each time the scene starts.
        PlayerPrefs.SetInt("checkpoint_game1", 1);
        // Square drop button at x 0 and y at 70% of screen height, sized from screen width on both
        // axes: on 1280x720 this is Rect(0, 504, 128, 128).
        DROP.pixelInset = new Rect(Screen.width * 0, Screen.height * 0.7f, Screen.width * 0.1f, Screen.width * 0.1f);
    }

    public virtual void Update()
    {
        // Count 6 is reached only through the eye pedestal; moving it to 7 makes the removal of
        // field 4 run once.
        if (ritualCount == 6)
        {
            Destroy(energyFields[4].gameObject);
            ritualCount = 7;
        }
        // Four correct body parts on pedestals bring the count to 4; moving it to 5 makes this
        // removal and message run only once. If the eye is placed first it removes this field
        // itself and the count jumps to 6, so this step is skipped.
        if (ritualCount == 4)
        {
            Destroy(energyFields[3].gameObject);
            textTimer = textTimerReset + 2;
            FeedbackText.text = "I feel an energy vanishing, maybe the house is loosing power.";
            ritualCount = 5;
        }
        // Re-applied every frame so the static flag stays off while a scripted scene runs.
        if (!mover) CharacterMotor.canControl = false;
        if (morte)
        {
            // Death plays only on the first dying frame; fogPower rises 0.05 per second, so it
            // passes 1 and reloads the scene after about 20 seconds.
            if (fogPower <= 0) GetComponent<Animation>().Play("Death");
            fogPower += 0.05f * Time.deltaTime;
            RenderSettings.fogDensity = fogPower;
            if (fogPower > 1) Application.LoadLevel("Cena2");
        }
        timerToLightOn += 1 * Time.deltaTime;
        // While morte is set, the death fog above overwrites the density written here on the next
        // frame.
        if (timerToLightOn >= 1)
        {
            if (lightOn)
            {
                RenderSettings.fogDensity = 0.01f;
                for (int i = 0; i < Lamps.Length; i++) Lamps[i].GetComponent<Renderer>().material = materialOn;
                for (int i = 0; i < lights.Length; i++) lights[i].gameObject.active = true;
                torcha[0].gameObject.active = false;
                torcha[2].particleEmitter.emit = false;
                torcha[1].light.intensity = 0f;
            }
            else if (!lightOn)
            {
                // Without power: thick fog, dark lamps, the eye-door light off and the torch lit
                // instead.
                RenderSettings.fogDensity = 0.15f;
                for (int i = 0; i < Lamps.Length; i++) Lamps[i].GetComponent<Renderer>().material = materialOff;
                luzEyeDoor.light.intensity = 0f;
                for (int i = 0; i < lights.Length; i++) lights[i].gameObject.active = false;
                torcha[0].gameObject.active = true;
                torcha[2].particleEmitter.emit = true;
                torcha[1].light.intensity = 2f;
            }
            timerToLightOn = 0;
        }
        // Restores the empty-hands sentinel whenever the reference is null, such as before the
        // first frame.
        if (HoldingItem == null) HoldingItem = spawnItensPoint;
        // Feedback text counts down in seconds; once below zero, it is replaced by a single space
        // every frame.
        textTimer -= 1 * Time.deltaTime;
        TextoFala();
        if (textTimer < 0) FeedbackText.text = " ";
        // Runs only while something is parented to the slot.
        if (spawnItensPoint.transform.childCount > 0)
        {
            // Pins the held item to the slot pose every frame with physics off and a trigger
            // collider, so it neither falls nor pushes the player.
            if (HoldingItem != spawnItensPoint)
            {
                HoldingItem.GetComponent<Rigidbody>().isKinematic = true;
                HoldingItem.GetComponent<Collider>().isTrigger = true;
                HoldingItem.transform.position = spawnItensPoint.transform.position;
                HoldingItem.transform.rotation = spawnItensPoint.transform.rotation;
            }
            int touchCount = Input.touchCount;
            for (int i = 0; i < touchCount; i++)
            {
                Touch touch = Input.GetTouch(i);
                // A touch that starts inside the DROP texture releases the item: physics back on,
                // unparented so the slot empties, sentinel restored; the break allows one drop per
                // frame.
                if (touch.phase == TouchPhase.Began && DROP.HitTest(touch.position))
                {
                    HoldingItem.GetComponent<Rigidbody>().isKinematic = false;
                    HoldingItem.GetComponent<Collider>().isTrigger = false;
                    HoldingItem.transform.parent = null;
                    HoldingItem = spawnItensPoint;
                    break;
                }
            }
        }
    }

    public virtual void OnGUI()
    {
        RaycastHit hitInfo = default(RaycastHit);
        // Ray from the viewport centre, where the crosshair is drawn; only hits within 2 units
        // count.
        Ray ray = GetComponent<Camera>().ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
        if (mover && Physics.Raycast(ray, out hitInfo, 2f))
        {
            if (hitInfo.transform.tag == "Coletavel")
            {
                // Button with an empty label in myGuiStyle, spanning 40% to 60% of width at 35% of
                // height, square and sized from width; a click starts the pickup coroutine for the
                // hit object.
                if (GUI.Button(new Rect(Screen.width * 0.4f, Screen.height * 0.35f, Screen.width * 0.2f, Screen.width * 0.2f), string.Empty, myGuiStyle))
                    StartCoroutine(ColetarFunction(hitInfo.transform));
                coletavel = true;
            }
            else coletavel = false;
            // Checked separately from Coletavel; an object carries one tag, so at most one of the
            // two buttons appears.
            if (hitInfo.transform.tag == "Analisavel")
            {
                if (GUI.Button(new Rect(Screen.width * 0.4f, Screen.height * 0.35f, Screen.width * 0.2f, Screen.width * 0.2f), string.Empty, myGuiStyle))
                    StartCoroutine(AnalisarFunction(hitInfo.transform));
                analisavel = true;
            }
            else analisavel = false;
        }
        // A second cast clears both flags when nothing is in range, even while mover is false and
        // the block above does not run.
        if (!Physics.Raycast(ray, out hitInfo, 2f))
        {
            coletavel = false;
            analisavel = false;
        }
        // The else chain binds to the inner if, so all three icons are drawn only while mover is
        // true; each is offset by half its size (25 or 5) to centre it.
        if (mover) if (coletavel) GUI.DrawTexture(new Rect((Screen.width / 2) - 25, (Screen.height / 2) - 25, 50f, 50f), Coletar);
                else if (analisavel) GUI.DrawTexture(new Rect((Screen.width / 2) - 25, (Screen.height / 2) - 25, 50f, 50f), Analisar);
                else GUI.DrawTexture(new Rect((Screen.width / 2) - 5, (Screen.height / 2) - 5, 10, 10), Mira);
    }

    /// <summary>
    /// Handles a click on a collectable by its name; the if blocks run in order within one call, so
    /// a rename in one block decides what later blocks see. For example, an unlocked Key2 door
    /// becomes PortaFechada only after the PortaFechada check has run, so it opens on the next
    /// click.
    /// </summary>
    public virtual IEnumerator ColetarFunction(Transform objeto)
    {
        if (objeto.name == "PortaFechada")
        {
            objeto.GetComponent<Animation>().CrossFade("PortaCasaAbrindo");
            objeto.gameObject.name = "PortaAberta";
            objeto.GetComponent<AudioSource>().clip = sounds[1];
            objeto.GetComponent<AudioSource>().Play();
        }
        else if (objeto.name == "PortaAberta")
        {
            // Closing waits half a second before its sound; the opening branch plays its sound at
            // once.
            objeto.GetComponent<Animation>().CrossFade("PortaCasaFechando");
            objeto.gameObject.name = "PortaFechada";
            yield return new WaitForSeconds(0.5f);
            objeto.GetComponent<AudioSource>().clip = sounds[2];
            objeto.GetComponent<AudioSource>().Play();
        }
        if (objeto.name == "PanelaTampa")
        {
            // Renamed so the lid, the chairs and the DoorScript timers trigger only once.
            objeto.gameObject.name = "tampanimada";
            objeto.GetComponent<Animation>().CrossFade("MoverPanela");
            objeto.GetComponent<AudioSource>().Play();
            spawnItensPoint.GetComponent<AudioSource>().Play();
            // The crazyChair and DoorScript lines sit inside the loop and repeat with the same
            // values for each chair; if chairs is empty, none of them run.
            for (int i = 0; i < chairs.Length; i++)
            {
                chairs[i].GetComponent<Animation>().Play("EmpurrarCadeira");
                crazyChair.GetComponent<Animation>().Play("CadeiraRodando");
                crazyChair.GetComponent<AudioSource>().Play();
                DoorScript.maxTimer = 0.8f;
                DoorScript.timer = 1;
            }
        }
        if (objeto.name == "WaterinTube") objeto.GetComponent<Animation>().CrossFade("WaterDown");
        // Any held item other than Key2, including empty hands, gives LOCKED; with Key2 the door
        // is renamed to a normal closed door, and the key stays held.
        if (objeto.name == "PortaTrancada2" && HoldingItem.name != "Key2")
        {
            textTimer = textTimerReset;
            FeedbackText.text = "LOCKED";
            objeto.GetComponent<AudioSource>().clip = sounds[3];
            objeto.GetComponent<AudioSource>().Play();
        }
        else if (objeto.name == "PortaTrancada2" && HoldingItem.name == "Key2")
        {
            textTimer = textTimerReset;
            FeedbackText.text = "UNLOCKED";
            objeto.gameObject.name = "PortaFechada";
            objeto.GetComponent<AudioSource>().clip = sounds[0];
            objeto.GetComponent<AudioSource>().Play();
        }
        // Each pedestal shows its hint unless the matching part is held.
        if (objeto.name == "PedestalNariz" && HoldingItem.name != "nose")
        {
            textTimer = textTimerReset;
            FeedbackText.text = "It's a pedestal.\nIt says 'We feel it is in the air.'";
        }
        else if (objeto.name == "PedestalNariz" && HoldingItem.name == "nose")
        {
            textTimer = textTimerReset;
            // Placing a part freezes it at the pedestal pose, untags it so the ray no longer
            // offers to pick it up, and unparents it so the slot empties and Update stops pinning
            // it.
            HoldingItem.GetComponent<Rigidbody>().isKinematic = true;
            HoldingItem.GetComponent<Collider>().isTrigger = true;
            HoldingItem.transform.position = objeto.transform.position;
            HoldingItem.transform.rotation = objeto.transform.rotation;
            HoldingItem.tag = "Untagged";
            HoldingItem.transform.parent = null;
            HoldingItem = spawnItensPoint;
            // The four part pedestals each add one; the eye pedestal does not add, it sets 6.
            ritualCount = ritualCount + 1;
        }
        if (objeto.name == "PedestalOrelha" && HoldingItem.name != "ear")
        {
            textTimer = textTimerReset;
            FeedbackText.text = "It's a pedestal.\nIt says 'The song makes me relax.'";
        }
        else if (objeto.name == "PedestalOrelha" && HoldingItem.name == "ear")
        {
            textTimer = textTimerReset;
            HoldingItem.GetComponent<Rigidbody>().isKinematic = true;
            HoldingItem.GetComponent<Collider>().isTrigger = true;
            HoldingItem.transform.position = objeto.transform.position;
            HoldingItem.transform.rotation = objeto.transform.rotation;
            HoldingItem.tag = "Untagged";
            HoldingItem.transform.parent = null;
            HoldingItem = spawnItensPoint;
            ritualCount = ritualCount + 1;
        }
        if (objeto.name == "PedestalLingua" && HoldingItem.name != "lingua")
        {
            textTimer = textTimerReset;
            FeedbackText.text = "It's a pedestal.\nIt says 'We taste the flavor of the ingredients.'";
        }
        else if (objeto.name == "PedestalLingua" && HoldingItem.name == "lingua")
        {
            textTimer = textTimerReset;
            HoldingItem.GetComponent<Rigidbody>().isKinematic = true;
            HoldingItem.GetComponent<Collider>().isTrigger = true;
            HoldingItem.transform.position = objeto.transform.position;
            HoldingItem.transform.rotation = objeto.transform.rotation;
            HoldingItem.tag = "Untagged";
            HoldingItem.transform.parent = null;
            HoldingItem = spawnItensPoint;
            ritualCount = ritualCount + 1;
        }
        if (objeto.name == "PedestalDedo" && HoldingItem.name != "finger")
        {
            textTimer = textTimerReset;
            FeedbackText.text = "It's a pedestal.\nIt says 'We touch, we feel.'";
        }
        else if (objeto.name == "PedestalDedo" && HoldingItem.name == "finger")
        {
            textTimer = textTimerReset;
            HoldingItem.GetComponent<Rigidbody>().isKinematic = true;
            HoldingItem.GetComponent<Collider>().isTrigger = true;
            HoldingItem.transform.position = objeto.transform.position;
            HoldingItem.transform.rotation = objeto.transform.rotation;
            HoldingItem.tag = "Untagged";
            HoldingItem.transform.parent = null;
            HoldingItem = spawnItensPoint;
            ritualCount = ritualCount + 1;
        }
        if (objeto.name == "PedestalOlho" && HoldingItem.name != "DeadGuyEye")
        {
            textTimer = textTimerReset;
            FeedbackText.text = "It's a pedestal.\nIt says 'You can only feel what is in front of you.'";
        }
        else if (objeto.name == "PedestalOlho" && HoldingItem.name == "DeadGuyEye")
        {
            textTimer = textTimerReset;
            HoldingItem.GetComponent<Rigidbody>().isKinematic = true;
            HoldingItem.GetComponent<Collider>().isTrigger = true;
            HoldingItem.transform.position = objeto.transform.position;
            HoldingItem.transform.rotation = objeto.transform.rotation;
            HoldingItem.transform.parent = null;
            HoldingItem = spawnItensPoint;
            // The eye finishes the ritual no matter how many parts are already placed; before the
            // fourth part it also removes the field those parts would have removed.
            if (ritualCount < 4) Destroy(energyFields[3].gameObject);
            ritualCount = 6;
            textTimer = textTimerReset + 2;
            FeedbackText.text = "I feel all the energies disappearing.\nMaybe I can leave now.";
            // The eye pedestal is destroyed, so its branches cannot run again.
            Destroy(objeto.gameObject);
        }
        if (objeto.name == "PortaTrancada1" && HoldingItem.name != "Key1")
        {
            textTimer = textTimerReset;
            FeedbackText.text = "LOCKED";
            objeto.GetComponent<AudioSource>().clip = sounds[3];
            objeto.GetComponent<AudioSource>().Play();
        }
        else if (objeto.name == "PortaTrancada1" && HoldingItem.name == "Key1")
        {
            textTimer = textTimerReset;
            FeedbackText.text = "UNLOCKED";
            objeto.GetComponent<AudioSource>().clip = sounds[4];
            objeto.GetComponent<AudioSource>().Play();
            // Sets the follow flag of the DoorScript on Body.
            Body.GetComponent<DoorScript>().follow = true;
            // The Key1 door removes fields 0 to 2; fields 3 and 4 fall to the ritual.
            Destroy(energyFields[0].gameObject);
            Destroy(energyFields[1].gameObject);
            Destroy(energyFields[2].gameObject);
            textTimer = textTimerReset + 2;
            FeedbackText.text = "I feel some kind of energy leaving";
            // Renamed so that afterwards the door opens and closes like any other, and this branch
            // runs only once.
            objeto.gameObject.name = "PortaFechada";
        }
        // The four exit-door branches cover held eye or not and power on or off; only the eye with
        // power on opens it.
        if (objeto.name == "DorrExit" && HoldingItem.name != "DeadGuyEye" && !lightOn)
        {
            textTimer = textTimerReset + 4;
            FeedbackText.text = "Hum, it is kind of a lock. It seems an eye scaner.\nLooks like it is off.";
        }
        else if (objeto.name == "DorrExit" && HoldingItem.name != "DeadGuyEye" && lightOn)
        {
            textTimer = textTimerReset + 2;
            FeedbackText.text = "Hum, it is kind of a lock. It seems an eye scaner.";
        }
        else if (objeto.name == "DorrExit" && HoldingItem.name == "DeadGuyEye" && lightOn)
        {
            textTimer = textTimerReset;
            // Renamed so later clicks match no branch.
            objeto.gameObject.name = "dorranimada";
            FeedbackText.text = "It worked.";
            objeto.GetComponent<Animation>().Play("OpenDoorExit");
        }
        else if (objeto.name == "DorrExit" && HoldingItem.name == "DeadGuyEye" && !lightOn)
        {
            textTimer = textTimerReset;
            FeedbackText.text = "Damn, the power is off.";
        }
        // The fuse box reacts only while the power is off; the else binds to the inner if, so both
        // branches sit under the lightOn check.
        if (!lightOn) if (objeto.name == "FuseInput" && HoldingItem.name != "Fuse")
            {
                textTimer = textTimerReset + 3;
                FeedbackText.text = "Hum...\nThis is the power box. Something is missing.";
            }
            else if (objeto.name == "FuseInput" && HoldingItem.name == "Fuse")
            {
                HoldingItem.GetComponent<Rigidbody>().isKinematic = true;
                HoldingItem.GetComponent<Collider>().isTrigger = true;
                HoldingItem.transform.position = objeto.transform.position;
                HoldingItem.transform.rotation = objeto.transform.rotation;
                HoldingItem.transform.parent = null;
                HoldingItem = spawnItensPoint;
                // Power on; Update applies it on its next one-second tick.
                lightOn = true;
                objeto.GetComponent<AudioSource>().Play();
                energyBox = objeto.transform;
            }
        if (objeto.name == "BabyInput" && HoldingItem.name != "Brinquedinho")
        {
            textTimer = textTimerReset + 1;
            FeedbackText.text = "It looks like a babies toy.";
        }
        else if (objeto.name == "BabyInput" && HoldingItem.name == "Brinquedinho")
        {
            HoldingItem.GetComponent<Rigidbody>().isKinematic = true;
            HoldingItem.GetComponent<Collider>().isTrigger = true;
            HoldingItem.transform.position = objeto.transform.position;
            HoldingItem.transform.rotation = objeto.transform.rotation;
            // Unlike the pedestal parts, the toy is parented to the input and keeps its tag.
            HoldingItem.transform.parent = objeto.transform;
            HoldingItem = spawnItensPoint;
            objeto.GetComponent<AudioSource>().Play();
        }
        // Each click advances ghostDoor by one: the first click shows a message, the second stops
        // the sound and the third plays the door animation; at 3, clicks wait for that animation
        // to finish.
        if (objeto.name == "PortaGhost" && ghostDoor == 0)
        {
            textTimer = textTimerReset + 2;
            FeedbackText.text = "There are some weird noise inside, should I enter?";
            ghostDoor = ghostDoor + 1;
        }
        else if (objeto.name == "PortaGhost" && ghostDoor == 1)
        {
            textTimer = textTimerReset + 2;
            FeedbackText.text = "Weird, the noise has changed.";
            ghostDoor = ghostDoor + 1;
            objeto.GetComponent<AudioSource>().Stop();
        }
        else if (objeto.name == "PortaGhost" && ghostDoor == 2)
        {
            textTimer = textTimerReset + 2;
            FeedbackText.text = "Holy !@#$, what is happening.";
            objeto.GetComponent<Animation>().Play("PortaGhost");
            objeto.GetComponent<AudioSource>().clip = sounds[1];
            objeto.GetComponent<AudioSource>().Play();
            objeto.GetComponent<AudioSource>().loop = false;
            ghostDoor = ghostDoor + 1;
        }
        else if (objeto.name == "PortaGhost" && ghostDoor == 3)
        {
            // While the door animation still plays, only a wait message appears and the click can
            // be repeated.
            if (!objeto.GetComponent<Animation>().isPlaying)
            {
                objeto.GetComponent<Animation>().Play("GhostKilling");
                // Untagged so the ray stops offering the door; mover false locks movement and
                // hides the GUI.
                objeto.tag = "Untagged";
                mover = false;
                // Two separate writes set x to 9.1 and then z to 11.2, each keeping the other
                // coordinates.
                transform.position = new Vector3(9.1f, this.transform.position.y, this.transform.position.z);
                transform.position = new Vector3(this.transform.position.x, this.transform.position.y, 11.2f);
                Body.transform.LookAt(new Vector3(11.40058f, Body.transform.position.y, 9.863174f));
                // After a short wait, the pitch of this object's rotation is zeroed so the view is
                // level, keeping yaw and roll.
                yield return new WaitForSeconds(0.01f);
                Quaternion rotation = this.transform.rotation;
                Vector3 eulerAngles = rotation.eulerAngles;
                eulerAngles.x = 0;
                rotation.eulerAngles = eulerAngles;
                this.transform.rotation = rotation;
            }
            else
            {
                textTimer = textTimerReset + 2;
                FeedbackText.text = "Wait, something is happening";
            }
        }
        // Pickup works only with empty hands: the item becomes the held item and a child of the
        // slot, and Update then freezes it there.
        if (spawnItensPoint.childCount == 0)
        {
            if (objeto.name == "Key2")
            {
                HoldingItem = objeto.gameObject.transform;
                objeto.transform.parent = spawnItensPoint.transform;
                // Pickup lines show for one second less than the base time.
                textTimer = textTimerReset - 1;
                FeedbackText.text = "A key.";
            }
            if (objeto.name == "Key1")
            {
                HoldingItem = objeto.gameObject.transform;
                objeto.transform.parent = spawnItensPoint.transform;
                textTimer = textTimerReset - 1;
                FeedbackText.text = "Other key.";
            }
            if (objeto.name == "Fuse")
            {
                HoldingItem = objeto.gameObject.transform;
                objeto.transform.parent = spawnItensPoint.transform;
                textTimer = textTimerReset - 1;
                FeedbackText.text = "A fuse.";
            }
            if (objeto.name == "finger")
            {
                HoldingItem = objeto.gameObject.transform;
                objeto.transform.parent = spawnItensPoint.transform;
                textTimer = textTimerReset - 1;
                FeedbackText.text = "Oh my god, a finger.";
            }
            if (objeto.name == "lingua")
            {
                HoldingItem = objeto.gameObject.transform;
                objeto.transform.parent = spawnItensPoint.transform;
                textTimer = textTimerReset - 1;
                FeedbackText.text = "A tongue.";
            }
            if (objeto.name == "ear")
            {
                HoldingItem = objeto.gameObject.transform;
                objeto.transform.parent = spawnItensPoint.transform;
                textTimer = textTimerReset - 1;
                FeedbackText.text = "An ear.";
            }
            if (objeto.name == "nose")
            {
                HoldingItem = objeto.gameObject.transform;
                objeto.transform.parent = spawnItensPoint.transform;
                textTimer = textTimerReset - 1;
                FeedbackText.text = "A nose.";
            }
            if (objeto.name == "Brinquedinho")
            {
                HoldingItem = objeto.gameObject.transform;
                objeto.transform.parent = spawnItensPoint.transform;
                textTimer = textTimerReset - 1;
                FeedbackText.text = "It seems like a toy.";
            }
            if (objeto.name == "DeadGuyEye")
            {
                HoldingItem = objeto.gameObject.transform;
                objeto.transform.parent = spawnItensPoint.transform;
                textTimer = textTimerReset;
                FeedbackText.text = "Yuk.....\nAn eye";
                // Only on the first eye pickup: after a 2 s sound the power is cut, and the fuse
                // is moved 1 unit back along z, given physics again and pushed with a force of
                // -50, so it must be found and inserted again.
                if (!energyLight)
                {
                    Grapics.GetComponent<AudioSource>().Play();
                    yield return new WaitForSeconds(2f);
                    lightOn = false;
                    thefuse.GetComponent<Rigidbody>().isKinematic = false;
                    thefuse.GetComponent<Collider>().isTrigger = false;
                    Vector3 position = thefuse.transform.position;
                    position.z = thefuse.transform.position.z - 1;
                    thefuse.transform.position = position;
                    thefuse.GetComponent<Rigidbody>().AddForce(Vector3.forward * -50);
                    energyLight = true;
                    // Stops the fuse box sound only if a fuse had been inserted; otherwise
                    // energyBox is null.
                    if (energyBox != null) energyBox.GetComponent<AudioSource>().Stop();
                }
            }
        }
        else if (spawnItensPoint.transform.childCount > 0) if (objeto.name == "Key1" || objeto.name == "Key2" || objeto.name == "Fuse")
            {
                textTimer = textTimerReset + 2;
                FeedbackText.text = "I'm holding an item already.\n(PRESS SPACE TO RELEASE AN ITEM)";
            }
    }

    /// <summary>
    /// Handles an inspect click by name; texts stay up for textTimerReset plus a few extra seconds
    /// for the longer notes.
    /// </summary>
    public virtual IEnumerator AnalisarFunction(Transform objeto)
    {
        if (objeto.name == "Stairs1Door")
        {
            textTimer = textTimerReset;
            FeedbackText.text = "There is no need to go back.";
        }
        // The wife advances one step per click through the renames Wife, Wife1, Wife2; the else
        // chain keeps one call from running more than one step.
        if (objeto.name == "Wife")
        {
            textTimer = textTimerReset + 2;
            FeedbackText.text = "It is the mother and the baby.\nMaybe i should help her to calm de baby before doing\n anything.";
            objeto.name = "Wife1";
        }
        else if (objeto.name == "Wife1")
        {
            textTimer = textTimerReset + 2;
            FeedbackText.text = "She looks mad.";
            objeto.name = "Wife2";
        }
        else if (objeto.name == "Wife2")
        {
            // Third click: she is untagged so she cannot be clicked again, and the player is
            // locked before the scripted attack.
            objeto.tag = "Untagged";
            mover = false;
            // Body turns toward her on the horizontal plane; after a short wait, the camera pitch
            // is zeroed.
            Body.transform.LookAt(new Vector3(objeto.transform.position.x, Body.transform.position.y, objeto.transform.position.z));
            yield return new WaitForSeconds(0.01f);
            Quaternion rotation = this.transform.rotation;
            Vector3 eulerAngles = rotation.eulerAngles;
            eulerAngles.x = 0;
            rotation.eulerAngles = eulerAngles;
            this.transform.rotation = rotation;
            // Atacar plays on her parent; after 2 s she turns toward Body and plays tuto with its
            // sound.
            objeto.transform.parent.GetComponent<Animation>().Play("Atacar");
            yield return new WaitForSeconds(2f);
            objeto.transform.LookAt(new Vector3(Body.transform.position.x, objeto.transform.position.y, Body.transform.position.z));
            objeto.GetComponent<Animation>().Play("tuto");
            objeto.GetComponent<AudioSource>().Play();
            // Waits the default Animation clip length minus 0.8 s, e.g. 2.2 s for a 3 s clip, then
            // starts the fog death in Update and removes her one second later.
            yield return new WaitForSeconds(objeto.GetComponent<Animation>().clip.length - 0.8f);
            morte = true;
            Destroy(objeto.gameObject, 1);
        }
        if (objeto.name == "Energy")
        {
            textTimer = textTimerReset + 2;
            FeedbackText.text = "It's some kind of energy, it's blocking my way.";
        }
        if (objeto.name == "Paper1")
        {
            textTimer = textTimerReset + 5;
            FeedbackText.text = "Ritual -\n\nI died before completing my ritual of \nexorcism, the ghosts just killed me and now\nI?m part of this freaking house.\n\nIf someone is reading this, complete the\nritual and leave as soon as possible.\n\nI made some horrible things to finish it,\nI cut some people in pieces, the ritual needs\nall the senses of humam to bring the life \nfeelings to these ghosts.\n\nWhen you unlock this door, you?ll take \n the responsibility.";
        }
        if (objeto.name == "Paper2")
        {
            textTimer = textTimerReset + 3;
            FeedbackText.text = "This woman will always protecs her baby.\n\nThat baby hates the darkness, I don?t\nthink it is a good ideia going inside when\nshe is there.";
        }
        if (objeto.name == "Paper3")
        {
            textTimer = textTimerReset + 3;
            FeedbackText.text = "The pedestals are the support for the body\nparts and all the energy is going to be stealed\nfrom the house.";
        }
    }

    /// <summary>
    /// Called every frame by Update between the countdown and the blank-out check; its body is
    /// empty.
    /// </summary>
    public virtual void TextoFala()
    {
    }

    public virtual void Main()
    {
    }
}
