// Stand-in for the 2D Toolkit sprites: they record their colour, sprite and size. Nothing is drawn.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
	public Color color = Color.white;
	public int spriteId;
	public void SetSprite(int newSpriteId) => spriteId = newSpriteId;
}

public class tk2dSlicedSprite : MonoBehaviour
{
	public Color color = Color.white;
	public Vector2 dimensions;
}
