/*
 * Plays the clip picked by index from sound, or stops playback.
 */
using UnityEngine;

[System.Serializable]
public class SoundsPlay : MonoBehaviour 
{
	public AudioClip[] sound;
	
	public void Som(int number)
	{
		audio.clip = sound[number];
		audio.Play(); 
	}
	
	public void PararSom()
	{
		audio.Stop(); 
	}
}
