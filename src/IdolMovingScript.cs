using UnityEngine;

/// <summary>
/// Flies the idol toward playerTransform with Slerp, using a fraction r that grows each frame. When
/// r reaches 0.5, the idol jumps back to its start, hides, and calls UIController.AddIdol. The step
/// is 1.2 × fixedDeltaTime; at a 0.02 fixed step that is 0.024, so about 21 frames.
/// </summary>
public class IdolMovingScript : MonoBehaviour {

	public Transform playerTransform;
	
	bool _bMoving;
	float speed = 1.2f, step, r;
	
	Vector3 starterPosition;
	
	// Use this for initialization
	void Start () {
		step = speed * Time.fixedDeltaTime;
	}
	
	// Update is called once per frame
	void Update () {
		if(_bMoving)
		{
			r += step;
			transform.position = Vector3.Slerp(transform.position, playerTransform.position, r);
			
			if(r >= 0.5f)
			{
				transform.position = starterPosition;
				_bMoving = false;
				gameObject.SetActive(false);
				UIController.Instance.AddIdol();
			}
		}
	}
	
	public void StartMoving()
	{
		starterPosition = transform.position;
		transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
		transform.localRotation = playerTransform.localRotation;
		r = 0f;
		_bMoving = true;
	}
}
