/*
 * Drags the first child handle sideways under the pointer while held, clamping its local x to
 * -1.5..1.5 and mapping it onto range 0..1. SliderDown and SliderUp, called from outside, start
 * and stop the drag.
 */
using UnityEngine;

public class SliderScript : MonoBehaviour {
	[Range(0, 1)]public float range;
	public 	 	Camera 	uiCamera;				//Uiicamera that will be used to convert touch in worldpoint

	GameObject 		_gSlider;				//Slider for sound
	bool 			_bSliding = false;		//Was slider tightened
	float 			_fMin = -(1.5f), 		//Minimum and maximum possible values
				    _fMax = 1.5f;
	
	void Start () {
		_gSlider = transform.GetChild(0).gameObject;
		// Maps range onto the track: x = range*3 - 1.5, so range 0.5 puts the handle at 0.
		_gSlider.transform.localPosition = new Vector3(range*3-_fMin*-1, _gSlider.transform.localPosition.y, 
		                                               _gSlider.transform.localPosition.z);
	}
	
	void Update () {
		if (_bSliding){
			_gSlider.transform.position = new Vector3(uiCamera.ScreenToWorldPoint(Input.mousePosition).x, _gSlider.transform.position.y, _gSlider.transform.position.z);
			// The pointer sets world x, so this clamp in local space keeps the handle on the
			// track.
			_gSlider.transform.localPosition = new Vector3(Mathf.Clamp(_gSlider.transform.localPosition.x, 
			                                                           _fMin, 
			                                                           _fMax), 
			                                      			   _gSlider.transform.localPosition.y,
			                                      			   _gSlider.transform.localPosition.z);
			// Reverses the Start mapping: x 0 gives (0+1.5)*0.333 = 0.4995, and x 1.5 gives 0.999.
			range = Mathf.Clamp((_gSlider.transform.localPosition.x+_fMin*-1)*0.333f, 0, 1); // Convert slider vallue for program
		}
	}
	
	public 	void 	SliderDown (){
		_bSliding = true;
		AudioControllerScript.Instance.PlayClickButton();
	}

	public 	void 	SliderUp (){
		_bSliding = false;
	}
}
