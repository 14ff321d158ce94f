using UnityEngine;

public class ScrollInStoreForSkinsScript : MonoBehaviour {

	
	bool	_bMove = false;						//Let animation begin
	float 	step;								//Distance animation traveled per frame
	float	r;									//Real step
	
	Vector3 _v3TargetPosition = Vector3.zero;	//Target position animation
	float speed = 5.5f; 						//Speed animation

	void Start () {
		//Calculate step
		step = speed * Time.fixedDeltaTime;
	} 

	/// <summary>
	/// r grows by step each tick and also feeds Lerp from the current position, so each tick covers
	/// a growing share of what remains. At step 0.11, r reaches 0.95 on the ninth tick.
	/// </summary>
	void FixedUpdate (){
		//Performs a slide animation
		if (_bMove){
			//Calculate real step
			r += step;

			//Steep linear interpolation between two vectors
			transform.localPosition = Vector3.Lerp(	transform.localPosition, _v3TargetPosition, r);
		
			//Animation completed
			if (r >= 0.95f){
				// Snap to the exact target, since Lerp with r below 1 stops short.
				transform.localPosition = _v3TargetPosition;
				r=0;
				_bMove = false;
			}
		}
	}

	//Set target position animation
	public void SetTargetPosition (int position){
		r=0;
		_bMove = true;
		// Each item sits 1.3 units apart, so item 3 gives a target x of -3.9; y and z are kept.
		// Resetting r restarts the ease even mid-slide.
		_v3TargetPosition = new Vector3(-1.3f*position, transform.localPosition.y, transform.localPosition.z);
	}
}
