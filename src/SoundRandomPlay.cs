/*
 * Replays the attached audio each time a countdown of tempo seconds ends.
 */
using UnityEngine;

[System.Serializable]
public class SoundRandomPlay : MonoBehaviour 
{
	public int tempo;
	float timer;
	
	void Awake()
	{
		timer = tempo;
	}
	
	void Update () 
	{
	
		timer -= 1 * Time.deltaTime;	
		
		if(timer <= 0)
		{
			timer = tempo;
			audio.Play();
			
		}
		
		
	}
}
