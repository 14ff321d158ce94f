/*
 * Animates one pooled coin in two phases. MoveToBarPosition starts the flight: each frame the coin
 * lerps toward the target at 3 × deltaTime. For its first 8 frames it also gets a 0.1 nudge in one
 * of six random patterns. Within 0.9 of the target in x and y, FallInBar shrinks the coin and
 * shifts its x randomly by up to ±0.2. It then drops 0.2 per frame until it reaches the fall
 * transform's height. At that point it adds its value to the bar and deactivates itself, so the
 * pool can reuse it.
 */
using UnityEngine;

public class CoinMoveToBarScript : MonoBehaviour {
	
	Vector3 _v3PositionToMove;
	Transform _tPositionToFall;
	bool _bMovingToBar = false, _bFallInBar = false;
	
	int count = 0, direction, value;
	
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	if(_bMovingToBar)
	{
		transform.position = Vector3.Lerp(transform.position, _v3PositionToMove, Time.deltaTime * 3f);
		if(count < 8)
		{
			
			// Random.Range(0, 6) yields 0 to 5. Cases 3 and 4 both shift left only.
			switch(direction)
			{
				case 0:
					transform.Translate(Vector3.up * 0.1f);
					break;
				case 1:
					transform.Translate(Vector3.up * 0.1f);
					transform.Translate(Vector3.right * 0.1f);
					break;
				case 2:
					transform.Translate(Vector3.up * 0.1f);
					transform.Translate(Vector3.left * 0.1f);
					break;
				case 3:
					transform.Translate(Vector3.left * 0.1f);
					break;
				case 4:
					transform.Translate(Vector3.left * 0.1f);
					break;
				case 5:
					transform.Translate(Vector3.down * 0.1f);
					transform.Translate(Vector3.left * 0.1f);
					break;
			}
			count++;
		}
		// Vector2.Distance ignores z, which was already matched to the target's z in
		// MoveToBarPosition.
		if(Vector2.Distance(transform.position, _v3PositionToMove) < 0.9f)
		{
			_bMovingToBar = false;
			FallInBar();
		}
	}
	
	if(_bFallInBar)
	{
		transform.Translate(Vector3.down * 0.2f);
		if(transform.position.y <= _tPositionToFall.position.y)
		{
			_bFallInBar = false;
			
			CoinBarController.Instance.IncreaseCoinBar(value);
			
			gameObject.SetActive(false);
		}
	}
	}
	
	public void MoveToBarPosition(Vector3 pos, Transform semenoVrch, int coinValue)
	{
		// Only z is taken from the target here. x and y are left for the lerp to close.
		transform.position = new Vector3(transform.position.x, transform.position.y, pos.z);
		_v3PositionToMove = pos;
		_tPositionToFall = semenoVrch;
		_bMovingToBar = true;
		direction = Random.Range(0, 6);
		count = 0;
		
		value = coinValue;
	}
	
	public void FallInBar()
	{
		_bMovingToBar = false;
		_bFallInBar = true;
		transform.localScale = new Vector3(0.4f, 0.4f, 1f);
		transform.position = new Vector3(Random.Range(_v3PositionToMove.x - 0.2f, _v3PositionToMove.x + 0.2f), transform.position.y, transform.position.z);
	}
}
