/*
 * Drives a light or door object from the Cena2 component on Player. A light flickers while Cena2
 * reports the light on and no death, until toyInput gets a child; count = 1 then stops that block.
 * With ghosts set, the name switches between PortaFechada and PortaGhost with the light.
 */
using UnityEngine;

[System.Serializable]
public class LightGhostScript : MonoBehaviour 
{
	public GameObject Player;
	public bool isLight;
	public bool isGhost;
	public Transform toyInput;
	public Transform[] ghosts;
	public int count = 0;
	public Transform[] babySounds;
	public virtual void  Update ()
	{
		if (isLight == true && count == 0) {
			if (Player.GetComponent<Cena2> ().lightOn && Player.GetComponent<Cena2> ().morte == false)
				animation.Play ("LightPiscando");
			if (toyInput.childCount > 0) {
				animation.Play("SumirFantasmsa");
				count = 1;
			}
		}
		if (ghosts != null) {
			if (Player.GetComponent<Cena2> ().lightOn) {
				transform.name = "PortaFechada";
				audio.loop = false;
				// Lifts ghosts[2] to y 999 on every frame the light is on.
				Vector3 p = ghosts[2].transform.position;
				p.y = 999;
				ghosts[2].transform.position = p;
			}
			if (Player.GetComponent<Cena2> ().lightOn == false) transform.name = "PortaGhost";
		}
	}
	
	public virtual void  matarPlayer (){
		Player.GetComponent<Cena2> ().morte = true;
	}
	
	public virtual void  destruirFantasma (){
		Destroy(ghosts[0].gameObject);
		Destroy(ghosts[1].gameObject);
		Destroy(babySounds[0].gameObject);
		Destroy(babySounds[1].gameObject);
		toyInput.transform.parent = null;
	}
	
	public virtual void  Main (){}
}
