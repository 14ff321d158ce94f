using UnityEngine;

public class AlphaSlicedSpriteController : MonoBehaviour {

	public float alpha;
	
	tk2dSlicedSprite sprite;
	Color color;

	// Use this for initialization
	void Start () {
		sprite = GetComponent<tk2dSlicedSprite>();
		color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, alpha);
	}
	
	// Update is called once per frame
	void Update () {
	
		// Writes only when alpha changes. The RGB is the snapshot taken in Start, so it overrides
		// any later tint.
		if(sprite.color.a != alpha)
		{
			color.a = alpha;
			sprite.color = color;
		}
	}
}
