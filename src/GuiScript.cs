/*
 * Runs the first level's interactions: OnGUI casts a ray from the screen center and offers a
 * button for tagged objects within 2 units. Taps on that button go to ColetarFunction or
 * AnalisarFunction, and stairs objects start EscadaFunction. Feedback is one text line with a
 * countdown, and TextoFala treats certain exact texts as story states. The held item is a child of
 * spawnItensPoint, and HoldingItem equal to spawnItensPoint means an empty hand. The tocha and
 * JailDoor counters and the procurarFork, Key1animado and lookedBehind flags gate the puzzle steps
 * in order.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GuiScript : MonoBehaviour 
{
	public GameObject Body;
	public Texture Mira;
	public Texture Coletar;
	public Texture Analisar;
	public bool analisavel = false;
	public bool coletavel = false;
	public GUIText FeedbackText;
	public int textTimerReset;
	public Transform spawnItensPoint;
	private float textTimer;
	private Transform HoldingItem;
	public AudioClip[] sounds ;
	private bool mudarFase = false;
	private float mudarTimer = 3;
	private float fogPower = 0;
	private bool mover = true;
	public bool morte;
	public Camera Camera1;
	public Camera Camera2;
	public GUITexture DROP;
	public GameObject tut;
	public GUIStyle myGuiStyle;
	public bool KeyDoor1;
	/// <summary>
	/// Counts taps on JailDoor: values 0 to 4 each give one message, and the door falls at 4.
	/// </summary>
	private int JailDoor = 0;
	/// <summary>
	/// The value is 0 before the unlit torch is taken, 1 once it is carried and 2 once it is lit at
	/// FireToch. The cell checks in AnalisarFunction react only to 0 or 2.
	/// </summary>
	private int tocha = 0;
	private bool Key1animado = false;
	public Transform[] torcha;
	public bool procurarFork;
	public bool lookedBehind;
	public Transform ghost;
	public GuiScript (){
		HoldingItem = spawnItensPoint;
	}
	
	public virtual void  Start (){
		RenderSettings.fogDensity = 1;
		CharacterMotor.canControl = false;
		textTimer = 5;
		FeedbackText.text = "Wake up..... WAKE UP";
		touchLook.canLook = false;
		// Places the drop button at the left edge, 70% up the screen, as a square whose sides are
		// both 10% of the screen width.
		DROP.pixelInset =new  Rect( Screen.width*0 , Screen.height*0.7f , Screen.width*0.1f , Screen.width*0.1f);
	}
	
	public virtual void  Update (){
		// While mover is false, control is switched off again every frame.
		if (mover == false) {
			CharacterMotor.canControl = false;
		}
		if (morte == true) {
			touchLook.canLook = false;
			// fogPower is 0 only on the first death frame, so the animation starts once. fogPower
			// grows by 0.05 per second and is added to the fog density each frame, so the level
			// reloads after about 10 seconds.
			if (fogPower <= 0) animation.Play ("Death");
			fogPower += 0.05f * Time.deltaTime;
			RenderSettings.fogDensity += fogPower;
			if (fogPower > 0.5f) Application.LoadLevel ("Cena1");
		}
		if (mudarFase == true) {
			mudarTimer -= 1 * Time.deltaTime;
			if (mudarTimer <= 0) Application.LoadLevel ("Cena2");
		}
		if (HoldingItem == null)
			HoldingItem = spawnItensPoint;
		textTimer -= 1 * Time.deltaTime;
		// TextoFala runs before the blank-out, so a state text can swap in a new message and timer
		// before the text is cleared.
		TextoFala ();
		if (textTimer < 0) FeedbackText.text = " ";
		if (spawnItensPoint.transform.childCount > 0) {
			// A held item is pinned to the spawn point as a kinematic trigger every frame, so it
			// follows the view without colliding.
			if (HoldingItem != spawnItensPoint) {
				HoldingItem.rigidbody.isKinematic = true;
				HoldingItem.collider.isTrigger = true;
				HoldingItem.transform.position = spawnItensPoint.transform.position;
				HoldingItem.transform.rotation = spawnItensPoint.transform.rotation;
			}
			int touchCount = Input.touchCount;
			for (int i = 0; i < touchCount; i++) {
				Touch t = Input.GetTouch (i);
				if (t.phase == TouchPhase.Began && DROP.HitTest (t.position)) {
					HoldingItem.rigidbody.isKinematic = false;
					HoldingItem.collider.isTrigger = false;
					HoldingItem.transform.parent = null;
					HoldingItem = spawnItensPoint;
				}
			}
		}
	}
	
	public virtual void  OnGUI (){
		RaycastHit hit = new RaycastHit();
		Ray ray = camera.ViewportPointToRay(  new Vector3 (0.5f, 0.5f, 0)  );
		if (mover == true && Physics.Raycast(ray,  out hit, 2)) {
			if (hit.transform.tag == "Coletavel") {
				if (GUI.Button (new Rect (Screen.width * 0.4f, Screen.height * 0.35f, Screen.width * 0.2f, Screen.width * 0.2f), string.Empty, myGuiStyle)) StartCoroutine (ColetarFunction (hit.transform));
				coletavel = true;
			} else {
				coletavel = false;
			}
			if (hit.transform.tag == "Analisavel") {
				if (GUI.Button (new Rect (Screen.width * 0.4f, Screen.height * 0.35f, Screen.width * 0.2f, Screen.width * 0.2f), string.Empty, myGuiStyle)) AnalisarFunction (hit.transform);
				analisavel = true;
			} else {
				analisavel = false;
			}
			// A new EscadaFunction coroutine starts on every OnGUI pass while the ray rests on an
			// Escada object.
			if (hit.transform.tag == "Escada") StartCoroutine (EscadaFunction (hit.transform));
		}
		// When nothing is hit, the first block is skipped, so this second cast clears the flags
		// that would otherwise keep the last icon.
		if (Physics.Raycast(ray,  out hit, 2) == false) {
			coletavel = false;
			analisavel = false;
		}
		// The collect icon takes priority over the analyse icon. With neither, a 10 by 10
		// crosshair is drawn instead of a 50 by 50 icon.
		if (coletavel == true) GUI.DrawTexture(new Rect( Screen.width/2-25 , Screen.height/2-25  , 50, 50 ) , Coletar);
		else if (analisavel == true) GUI.DrawTexture(new Rect( Screen.width/2-25 , Screen.height/2-25  , 50, 50 ) , Analisar);
		else GUI.DrawTexture(new Rect( Screen.width/2-5 , Screen.height/2-5  , 10, 10 ) , Mira);
	}
	
	public virtual  IEnumerator  ColetarFunction ( Transform   objeto  ){
		if (objeto.name == "Stairs1Door") {
			// The door opens only with the key in hand. The text set here, with its closing quote,
			// is what TextoFala watches to end the camera cutscene after 6 seconds.
			if (HoldingItem.name == "KeyEscadas1") {
				objeto.animation.Play ("DoorStairsOpening");
				objeto.tag = "Analisavel";
				objeto.audio.clip = sounds [0];
				objeto.audio.Play ();
				textTimer = 6;
				FeedbackText.text = "Something is written, 'Run, never look behind.'";
				Camera2.enabled = true;
				Camera1.enabled = false;
				Camera2.animation.Play ("runCamera");
				CharacterMotor.canControl = false;
				touchLook.canLook = false;
				torcha [0].renderer.enabled = false;
				torcha [2].particleEmitter.emit = false;
			} else {
				textTimer = textTimerReset;
				FeedbackText.text = "LOCKED";
				objeto.audio.clip = sounds [3];
				objeto.audio.Play ();
			}
		}
		if (objeto.name == "Stairs1Door2") {
			CharacterMotor.canControl = false;
			objeto.name = "LendoLevel";
			mudarFase = true;
		}
		if (objeto.name == "JailDoor") {
			if (JailDoor == 0) {
				textTimer = textTimerReset;
				FeedbackText.text = "This door looks fragile.";
				JailDoor++;
				objeto.animation.Play ("JailDoorBreaking");
				objeto.audio.clip = sounds [2];
				objeto.audio.Play ();
			} else if (JailDoor == 1) {
				textTimer = textTimerReset;
				FeedbackText.text = "LOCKED";
				JailDoor++;
				objeto.animation.Play ("JailDoorBreaking");
				objeto.audio.clip = sounds [2];
				objeto.audio.Play ();
			} else if (JailDoor == 2) {
				textTimer = textTimerReset;
				FeedbackText.text = "Humm... Somethingis happening...";
				JailDoor++;
				objeto.animation.Play ("JailDoorBreaking");
				objeto.audio.clip = sounds [2];
				objeto.audio.Play ();
			} else if (JailDoor == 3) {
				textTimer = textTimerReset;
				FeedbackText.text = "LOCKED";
				JailDoor++;
				objeto.animation.Play ("JailDoorBreaking");
				objeto.audio.clip = sounds [0];
				// On the fifth tap the door falls and is untagged, so the ray stops offering it.
				// TextoFala returns control 5 seconds later, when textTimer reaches 2.
				objeto.audio.Play ();
			} else if (JailDoor == 4) {
				textTimer = 7;
				FeedbackText.text = "I AM FREE!!\nNow I need to find a way out and discover where the hell i am!";
				CharacterMotor.canControl = false;
				objeto.tag = "Untagged";
				objeto.animation.Play ("JailDoorFalling");
				objeto.audio.clip = sounds [3];
				objeto.audio.Play ();
			}
		}
		if (objeto.name == "FireToch") {
			// Lighting needs tocha at 1, which is set by picking up TochaApagada below. Lighting
			// moves tocha to 2.
			if (tocha == 0) {
				textTimer = textTimerReset + 2;
				FeedbackText.text = "It's too hot to unlock the iron support.";
			} else if (tocha == 1) {
				textTimer = textTimerReset + 2;
				FeedbackText.text = "Now I can see a little better.";
				torcha [2].particleEmitter.emit = true;
				torcha [1].light.intensity = 2;
				tocha++;
			} else if (tocha >= 2) {
				textTimer = textTimerReset;
				FeedbackText.text = "I don't need to use this anymore.";
			}
		}
		if (objeto.name == "TochaApagada" && tocha == 0) {
			Destroy (objeto.gameObject);
			textTimer = textTimerReset;
			FeedbackText.text = "That is something useful, not just yet.";
			torcha [0].renderer.enabled = true;
			tocha = 1;
		}
		// Until looking into cela3 sets procurarFork, the fork only gives a remark and cannot be
		// picked up.
		if (objeto.name == "Fork" && procurarFork == false ) {
			textTimer = textTimerReset +6;
			FeedbackText.text = "Oh my god, a lot of blood and some sharp objects. \nI dont even want to think about what happened here.";
		}
		if (objeto.name == "KeyEscadas1" && HoldingItem == spawnItensPoint && Key1animado == false ) {
			textTimer = textTimerReset +2;
			FeedbackText.text = "Damn, I need to find something to grab that item.";
		}
		// The key moves only when the fork is held, and Key1animado becomes true one second later.
		// By then the fork is still a child, so the same call reaches the holding-an-item message
		// below.
		if (objeto.name == "KeyEscadas1" && HoldingItem.name == "Fork" &&Key1animado == false) {
			objeto.animation.Play ("Arrastado");
			spawnItensPoint.animation.Play ("Push");
			textTimer = textTimerReset +2;
			FeedbackText.text = "Yeah! \nIt worked just fine.";					
			yield return new WaitForSeconds(1);
			Key1animado = true;
		}
		// Pick-up needs an empty spawn point. Taking an item parents it there, and Update then
		// pins it in place.
		if (spawnItensPoint.childCount == 0) {
			if (objeto.name == "Fork"&&procurarFork == true) {
				HoldingItem = objeto.gameObject.transform;
				objeto.transform.parent = spawnItensPoint.transform;
				textTimer = textTimerReset - 1;
				FeedbackText.text = "A fork.";
			}
			if (objeto.name == "KeyEscadas1" && Key1animado == true) {
				HoldingItem = objeto.gameObject.transform;
				objeto.transform.parent = spawnItensPoint.transform;
				textTimer = textTimerReset - 1;
				FeedbackText.text = "A key.";
			}
		} else if( spawnItensPoint.childCount > 0){
			if (objeto.name == "Fork") {
				textTimer = textTimerReset +2;
				FeedbackText.text = "I'm holding an item already.\n(PRESS THE DROP ITEM BUTTON)";
			}
			if (objeto.name == "KeyEscadas1" && Key1animado == true) {
				textTimer = textTimerReset +2;
				FeedbackText.text = "I'm holding an item already.\n(PRESS THE DROP ITEM BUTTON)";
			}
		}
	}
	
	public virtual void  AnalisarFunction ( Transform   objeto  ){
		if (objeto.name == "TortureChair") {
			textTimer = textTimerReset + 3;
			FeedbackText.text = "It seems very painful.\n I wonder what would happen if I got stuck on this chair.";
		}
		if (objeto.name == "cela1") {
			textTimer = textTimerReset;
			FeedbackText.text = "Nothing inside.";
		}
		if (objeto.name == "cela2" && tocha == 2) {
			textTimer = textTimerReset;
			FeedbackText.text = "Nothing inside.";
		}
		if (objeto.name == "cela2" && tocha == 0) {
			textTimer = textTimerReset;
			FeedbackText.text = "It is too dark to see anything.";
		}
		if (objeto.name == "cela3" && tocha == 0) {
			textTimer = textTimerReset;
			FeedbackText.text = "It is too dark to see anything.";
		}
		if (objeto.name == "cela3" && tocha == 2) {
			textTimer = textTimerReset;
			FeedbackText.text = "There is something inside, but i can't reach it.";
			// Looking into cela3 after the torch is lit removes that object and allows the fork to
			// be picked up.
			Destroy (objeto.gameObject);
			procurarFork = true;
		}
		// This runs for any analysed object while the key is held and replaces the text above. The
		// text lacks the closing quote, so TextoFala's cutscene check does not match it.
		if (HoldingItem.name == "KeyEscadas1") {
			textTimer = textTimerReset + 1;
			FeedbackText.text = "Something is written, 'Run, never look behind.";
		}
	}
	
	public virtual void  TextoFala (){
		if (FeedbackText.text == "I AM FREE!!\nNow I need to find a way out and discover where the hell i am!") {
			if (textTimer <= 2) {
				FeedbackText.text = "It's damn dark, i should find some light!";
				textTimer = 3;
				CharacterMotor.canControl = true;
			}
		}
		if (FeedbackText.text == "Wake up..... WAKE UP") {
			// The intro text starts with textTimer at 5. After 3 seconds the timer is held at 1,
			// so the text stays while fog density falls by 0.2 per second, from 1 to 0 in about 5
			// more seconds.
			if (textTimer <= 2) {
				RenderSettings.fogDensity -= 0.2f * Time.deltaTime;
				textTimer = 1;
				if (RenderSettings.fogDensity <= 0) {
					FeedbackText.text = "There is no more time.......";
					tut.active = true;
					textTimer = 5;
					CharacterMotor.canControl = true;
					touchLook.canLook = true;
				}
			}
		}
		if (FeedbackText.text == "Something is written, 'Run, never look behind.'")
			if (textTimer <= 0) {
				Camera2.enabled = false;
				Camera1.enabled = true;
				CharacterMotor.canControl = true;
				touchLook.canLook = true;
				textTimer = 4;
				// The new text drops the closing quote, so this branch matches only once.
				FeedbackText.text = "Something is written, 'Run, never look behind.";
				torcha [0].renderer.enabled = true;
				torcha [2].particleEmitter.emit = true;
			}
	}
	
	public virtual IEnumerator  EscadaFunction ( Transform   objeto  )
	{
		if (objeto.name == "behind") {
			CharacterMotor.canControl = false;
			lookedBehind = true;
			Vector3 p = Body.transform.position;
			p.z = 8;
			Body.transform.position = p;
		}
		// With mover false, Update holds control off and OnGUI stops offering interactions.
		if (objeto.name == "frontt" && lookedBehind == true) {
			touchLook.canLook = false;
			mover = false;
			Body.transform.LookAt(new Vector3(objeto.transform.position.x, Body.transform.position.y, objeto.transform.position.z));
			yield return new WaitForSeconds (.01f);
			// Sets this object's pitch to -10 degrees, then places the ghost 1.5 units along world
			// x from this object, 1.7 units below it, at its z.
			Quaternion q = transform.rotation;
			Vector3 v = q.eulerAngles;
			v.x = -10;
			q.eulerAngles = v;
			transform.rotation = q;
			Vector3 ghostPosition = ghost.position;
			ghostPosition.x = transform.position.x + 1.5f;
			ghost.position = ghostPosition;
			ghostPosition = ghost.position;
			ghostPosition.y = transform.position.y - 1.7f;
			ghost.position = ghostPosition;
			ghostPosition = ghost.position;
			ghostPosition.z = transform.position.z;
			ghost.position = ghostPosition;
			yield return new WaitForSeconds (.01f);
			ghost.transform.LookAt(new Vector3(Body.transform.position.x, objeto.transform.position.y, Body.transform.position.z));
			ghost.animation.Play("tuto");
			ghost.audio.Play();
			// Waits the length of the ghost's default animation clip minus 0.8 seconds, then morte
			// starts the fog death in Update.
			yield return new WaitForSeconds (ghost.animation.clip.length - 0.8f);
			morte = true;
		}
	}
	
	public virtual void  Main (){}
}
