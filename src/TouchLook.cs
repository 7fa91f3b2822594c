/*
 * Turns finger drags on the right part of the screen into rotation, with a camera instance and its
 * body instance each driving one axis. Start loads the saved sensitivity, hands the horizontal
 * value to the body and zeroes the axis this instance does not drive. Update follows one claimed
 * finger while the static canLook allows it. PausarFunc must run before Despausar, which re-saves
 * sensitivity and resumes looking.
 */
using UnityEngine;

[System.Serializable]
public class touchLook : MonoBehaviour {
	public bool invertX;
	public bool invertY;
	public float sensitivityX = 5f;
	public float sensitivityY = 5f;
	private float rotationY = 0f;
	private bool pause = false;
	public GameObject interfaceUI;

	public UISlider sensitivityScroll;
	public bool isCamera;
	public touchLook body;
	public FPSInputController theController;
	public int touchID;

	public bool touched = false;
	[System.NonSerialized]
	public static bool canLook = true;
	public UILabel adLabel;
	public void Start() {
		// A stored 0 counts as no saved value, so the slider defaults to 0.5, giving 0.5*5+10 =
		// 12.5.
		if (PlayerPrefs.GetFloat ("Sens") != 0) {
			// Example: a stored 5 gives 5*5+10 = 35, and the slider shows 0.5.
			sensitivityX = (PlayerPrefs.GetFloat ("Sens")*5)+10;
			sensitivityY = (PlayerPrefs.GetFloat ("Sens")*5)+10;
			sensitivityScroll.sliderValue = PlayerPrefs.GetFloat ("Sens")*0.1f;
		}else{
			sensitivityScroll.sliderValue = 0.5f;
			sensitivityX = (sensitivityScroll.sliderValue*5)+10;
			sensitivityY = (sensitivityScroll.sliderValue*5)+10;
		}
		if (isCamera) {
						if (!MenuGame.adOff){
							AdMobUnityPlugin.ShowAds();
							adLabel.text = "ADs: ON";
						}
						else if(MenuGame.adOff){
							AdMobUnityPlugin.HideAds();
							adLabel.text = "ADs: OFF";
						}
						// The camera keeps only pitch and the body only yaw, so body must be
						// assigned on the camera instance.
						body.sensitivityX = sensitivityX;
						sensitivityX = 0;
				} else
						sensitivityY = 0;

	}

	public void Update ()
	{
		if (canLook) {
		int count = Input.touchCount;
			for (int i = 0; i<count; i++) {
				Touch touch = Input.GetTouch(i);
				if(!touched)
				if(!(touch.position.x<Screen.width*0.35f)) { 
					touchID = touch.fingerId;
					touched = true;
				}
				if (touch.phase == TouchPhase.Ended)
				if (touch.fingerId == touchID) {
						touched = false;
						// 100 is outside any real finger id, so no finger matches until a new
						// look touch is taken.
						touchID = 100;
				}
				if (touch.phase == TouchPhase.Moved)
				if(touched && touch.fingerId == touchID) {
					Vector2 delta = Input.touches [i].deltaPosition;
					float rotationX = delta.x * sensitivityX * Time.deltaTime;
					// When not inverted, the value is negated, so a rightward drag gives negative
					// yaw.
					rotationX = invertX ? rotationX : rotationX * -1;
					float rotationY = delta.y * sensitivityY * Time.deltaTime;
					rotationY = invertY ? rotationY : rotationY * -1;
					transform.localEulerAngles += new Vector3(rotationY, rotationX, 0);
				}
		} 
	}
	} 
	public void PausarFunc()
		{
				if (this.gameObject.tag == "MainCamera") {
						pause = true;
						interfaceUI.SetActive (true);
						canLook = false;
						pause = true;
				}
		}
	public void AdOnOff()
	{
		// Toggles the shared MenuGame.adOff and keeps the label in step with it.
		if (!MenuGame.adOff) {
						AdMobUnityPlugin.HideAds();
						MenuGame.adOff = true;
						adLabel.text = "ADs: OFF";
				}else if (MenuGame.adOff){
						AdMobUnityPlugin.ShowAds();
						MenuGame.adOff = false;
						adLabel.text = "ADs: ON";
				}
	}
	public void Despausar()
		{
				// Acts only after PausarFunc has set pause on this same camera.
				if (this.gameObject.tag == "MainCamera" && pause) {
						PlayerPrefs.SetFloat("Sens", sensitivityScroll.sliderValue * 10);
						// A zero slider is saved as 0.01 so that Start does not read it as unset.
						if (sensitivityScroll.sliderValue == 0) PlayerPrefs.SetFloat("Sens", 0.01f);
						sensitivityX = (PlayerPrefs.GetFloat ("Sens")*5)+10;
						sensitivityY = (PlayerPrefs.GetFloat ("Sens")*5)+10;
						if (isCamera) {
								body.sensitivityX = sensitivityX;
								sensitivityX = 0;
						} else
								sensitivityY = 0;
						this.gameObject.SendMessage ("DespausarPausarGame", SendMessageOptions.DontRequireReceiver);
						interfaceUI.SetActive (false);
						canLook = true;
						pause = false;
						theController.SendMessage("Despausar", SendMessageOptions.DontRequireReceiver);
				}
		}

	 }
