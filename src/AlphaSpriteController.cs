using UnityEngine;

public class AlphaSpriteController : MonoBehaviour {

	public float alpha;
	
	tk2dSprite sprite;
	Color color;

	// Use this for initialization
	void Start () {
		sprite = GetComponent<tk2dSprite>();
		color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, alpha);
	}
	
	// Update is called once per frame
	void Update () {
	
		// The RGB is fixed at Start, so a tint applied later is lost when alpha changes.
		if(sprite.color.a != alpha)
		{
			color.a = alpha;
			sprite.color = color;
		}
	}
}
