/*
 * Shows a warning image until a countdown reaches one and a key or touch zeroes it, then plays an
 * animation. Once that has ended and the Menu level has fully streamed, Menu loads after a short
 * delay. OnGUI draws a loading bar, a touch prompt and a social-page link for these stages.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Nuclear : MonoBehaviour {
	
	public Texture warning;
	public Transform nuclear;
	public float timer;
	public GameObject menulevel;
	public Texture facebook;
	bool animado;
	float porcentagem;
	bool mudarFase;
	float mudarTimer = 1;
	public GUIStyle style;
	

	// Update is called once per frame
	void Update () {
	
		porcentagem = Application.GetStreamProgressForLevel("Menu"); 
		
		if(porcentagem >= 1)
		{
			if(mudarFase)
			{
				
				
				// mudarTimer starts at 1 and Menu loads at -3, so loading comes about four seconds
				// after both conditions hold.
				mudarTimer -= 1 * Time.deltaTime;
				
				if(mudarTimer <= -3)
				{
					Application.LoadLevel("Menu");
				}
				
			}
			
		}
		
		// Counting stops just under 1; only a key or touch then sets timer to 0.
		if(timer > 1)
		{
		
			timer -= 1 * Time.deltaTime;
		
		}else
		{
			
			if(Input.anyKey)
			{
				timer = 0;	
			}
			
		}
		
		
		if(timer <= 0)
		{
			// A new coroutine starts every frame once timer is zero; animado stops the clip from
			// restarting.
			StartCoroutine(animacao());
		}
		
	}
	
	void OnGUI()
	{
		
		
		if(porcentagem < 1)
		{
		GUI.Box (new Rect(0,500,porcentagem * 800, 30), "Loading: " + (porcentagem*100) + "%"); 
		}
		if(timer > 0)
		{
		GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),warning);
		}
		
		if(timer < 1.1f && timer > 0)
		{
		GUI.Box (new Rect(0+Screen.width/2-100,Screen.height-60,200,  40),"TOUCH THE SCREEN");
		}
		
		if(mudarFase)
		{
		if (GUI.Button (new Rect(Screen.width * 0.33f,Screen.height *0.05f,Screen.width * 0.30f ,Screen.width * 0.30f ), facebook)) //// Botão do Facebook \\\\
		{
			Application.OpenURL("https://social.example/pages/game-page"); //// Abrir link do facebook. \\\\
		}
		
			GUI.Label (new Rect(Screen.width * 0.25f,Screen.height * 0.7f,Screen.width * 0.5f,Screen.width *  0.2f), "Like The Lost Souls on Facebook and keep posted about the second chapter!"); //// Texto embaixo do logo do facebook. \\\\
		}
	}
	
	public IEnumerator animacao()
	{
		
			if(!animado)
			{
				nuclear.animation.Play("MidaTro");
				animado = true;
			}
			
			yield return new WaitForSeconds(nuclear.animation.clip.length);
			mudarFase = true; 
	}
	
}
