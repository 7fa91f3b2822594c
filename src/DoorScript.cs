/*
 * Toggles a randomly chosen door open or closed on a repeating timer, plays a warning sound
 * shortly before each toggle, and handles this object's trigger contacts. Each door's open or
 * closed state is kept only in its GameObject name. The static timer and maxTimer are shared by
 * every instance.
 */
using UnityEngine;

[System.Serializable]
public class DoorScript : MonoBehaviour 
{
	public static float timer;
	public Transform[] doors;
	public static float maxTimer;
	public bool follow = false;
	public AudioClip[] sounds;
	private int randomDoor;
	public Camera camera1;
	public Camera camera2;
	public Transform ghost;
	public virtual void  Start ()
	{
		maxTimer = 25;
		timer = 10;
		follow = false;
	}
	
	public virtual void  Update ()
	{
		timer -= 1 * Time.deltaTime;
		// The (2,3) window fires once per cycle because timer is then set to 2. A frame longer
		// than one second can skip the window, which leaves randomDoor from the previous cycle.
		if (timer < 3 && timer > 2) {
			randomDoor = Random.Range(0, doors.Length);
			doors[randomDoor].audio.minDistance = 4;
			doors[randomDoor].audio.clip = sounds[2];
			doors[randomDoor].audio.Play();
			timer = 2;
		}
		if (timer <= 0) {
			// With maxTimer at 25 this branch is skipped, so the door toggled is the same one that
			// played the warning.
			if (maxTimer < 2)
				randomDoor = Random.Range(0, doors.Length);
			
			if (doors[randomDoor].name == "PortaFechada") {
				doors[randomDoor].animation.PlayQueued("PortaCasaAbrindo");
				doors[randomDoor].name = "PortaAberta";
				doors[randomDoor].audio.minDistance = 1;
				doors[randomDoor].audio.clip = sounds[0];
				doors[randomDoor].audio.Play();
			}
			else if (doors[randomDoor].name == "PortaAberta") {
				doors[randomDoor].animation.PlayQueued("PortaCasaFechando");
				doors[randomDoor].name = "PortaFechada";
				doors[randomDoor].audio.minDistance = 1;
				doors[randomDoor].audio.clip = sounds[1];
				doors[randomDoor].audio.Play();
			}
			timer = maxTimer;
		}
	}
	
	public virtual void  OnTriggerExit ( Collider  hit  ) 
	{
		if (follow == true) {
			// Range(0, 100) gives 0 to 99, so i >= 50 moves the ghost half the time. Only x and z
			// are copied, so the ghost keeps its height.
			int i = Random.Range(0, 100);
			if (hit.gameObject.tag == "SpawnPoint" && i >= 50) {
				Vector3 p = ghost.transform.position;
				p.x = hit.transform.position.x;
				ghost.transform.position = p;
				p = ghost.transform.position;
				p.z = hit.transform.position.z;
				ghost.transform.position = p;
				ghost.transform.LookAt (new Vector3 (transform.position.x, ghost.position.y, transform.position.z));
			}
		}
	}
	
	public virtual void  OnTriggerEnter ( Collider  hit  ) 
	{
		if (hit.gameObject.name == "saida") {
			CharacterMotor.canControl = false;
			camera1.gameObject.SetActive(false);
			camera2.gameObject.SetActive(true);
			camera2.animation.Play("GoodEnding");
		}
	}
	
	public virtual void  Main (){}
}
