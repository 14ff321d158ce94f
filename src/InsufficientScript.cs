/*
 * A coroutine alternates the text between red and white ten times, 0.08 s apart (0.8 s in total).
 * It then restores the colour read in Start, so it must run after Start.
 */
using UnityEngine;
using System.Collections;
using TMPro;

public class InsufficientScript : MonoBehaviour {
	
	TextMeshPro _textMesh;
	Color _startColor;

	// Use this for initialization
	void Start () {
		
		_textMesh = GetComponent<TextMeshPro>();
		_startColor = _textMesh.color;
	}
	
	public IEnumerator TextBlik()
	{
		for(int i = 0; i < 10; i++)
		{
			if(i % 2 == 0)
			{
				_textMesh.color = Color.red;
			}
			else _textMesh.color = Color.white;
			
			yield return new WaitForSeconds(0.08f);
		}
		
		_textMesh.color = _startColor;
	}
}
