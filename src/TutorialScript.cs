/*
 * Stretches this object's GUI texture inset to screen size and counts timer down each frame. A
 * full-screen button destroys the object once timer is zero or below.
 */
using UnityEngine;

[System.Serializable]
public class TutorialScript : MonoBehaviour 
{
	public GUIStyle myStyle;
	public float timer;
	
	void Start () 
	{
		
		Rect inset = this.gameObject.guiTexture.pixelInset;
		inset.width = Screen.width; 
		this.gameObject.guiTexture.pixelInset = inset;
		inset = this.gameObject.guiTexture.pixelInset;
		inset.height = Screen.height; 
		this.gameObject.guiTexture.pixelInset = inset;
		
	}
	
	void Update () 
	{
		
		timer -= 1 * Time.deltaTime;
		
	}
	
	void OnGUI()
	{
		
		if(GUI.Button (new Rect(0,0,Screen.width,Screen.height),"",myStyle))
		{
		if(!(timer > 0))
		{
			Destroy (transform.gameObject);	
		}
		}
		
	}
	
}
