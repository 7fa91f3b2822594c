/*
 * While the player's x is strictly between 13 and 82, puts this object one unit left and frontt
 * one unit right of the player, at its height, and plays the sound once while control is allowed.
 * Otherwise both go to y 999 and the sound resets.
 */
using UnityEngine;

[System.Serializable]
public class SustoEscada : MonoBehaviour 
{
	public Transform Player;
	public Transform frontt;
	public bool played;
	
	void Update () 
	{
		if(Player.transform.position.x > 13 )
		{
			
			if(Player.transform.position.x < 82)
			{
				
				
			Vector3 posicao = transform.position;
			posicao.y = Player.transform.position.y;
			posicao.x = Player.transform.position.x - 1;
			transform.position = posicao;
				
			Vector3 posicaoFrente = frontt.transform.position;
			posicaoFrente.y = Player.transform.position.y;
			posicaoFrente.x = Player.transform.position.x + 1 ;
			frontt.transform.position = posicaoFrente;
				
			if(CharacterMotor.canControl && !played)
			{
					audio.Play();
					played = true;
			}
				
			if(!CharacterMotor.canControl)
			{
					audio.Stop();
			}
				
				// Returning skips the reset, so played stays true until the player leaves.
				return;
			}
		}
		
		Vector3 posicaoAlto = transform.position;
		posicaoAlto.y =  999;
		transform.position = posicaoAlto;
		audio.Stop();
		Vector3 posicaoFrenteAlto = frontt.transform.position;
		posicaoFrenteAlto.y = 999;
		frontt.transform.position = posicaoFrenteAlto;

		played = false;
		
	}
}
