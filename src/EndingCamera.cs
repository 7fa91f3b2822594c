/*
 * Shows the ending. Once rodarLogoFinal sets timerPress to 5, the scene object is destroyed once
 * and a full-screen logo is drawn. After 5 seconds any key restores control and loads Menu.
 */
using UnityEngine;

[System.Serializable]
public class EndingCamera : MonoBehaviour 
{
	/// <summary>
	/// 9999 keeps the countdown idle, since Update and OnGUI act only below 10.
	/// </summary>
	private float timerPress = 9999;
	public Texture logoFinal;
	public Transform cenario;
	public bool destruido;
	private bool aparecerLogo = false;
	public virtual void  Update ()
	{
		if (timerPress < 10)
			timerPress -= 1 * Time.deltaTime;
		if (Input.anyKey == true && timerPress < 0) {
			CharacterMotor.canControl = true;
			Application.LoadLevel ("Menu");
		}
	}
	
	public virtual void  rodarLogoFinal (){
		timerPress = 5;
	}
	
	public virtual void  OnGUI ()
	{
		if (aparecerLogo == true) GUI.DrawTexture(new Rect( 0 , 0  , Screen.width, Screen.height ) , logoFinal);
		if (timerPress < 10) {
			if (destruido == false) {
				Destroy (cenario.gameObject);
				destruido = true;
				aparecerLogo = true;
			}
		}
		if (timerPress < 0) {
			GUI.Box(new Rect(Screen.width / 2 - 100, Screen.height - 60, 200, 40), "TOUCH");
		}
	}
	
	public virtual void  Main (){}
}
