// Stand-in for the TextMeshPro plug-in: a text component that records its text and colour and
// puts each new text in the host's log. Nothing is drawn.
using UnityEngine;

namespace TMPro
{
	public class TextMeshPro : MonoBehaviour
	{
		string _text = "";
		public Color color = Color.white;
		public string text
		{
			get => _text;
			set { if (_text != value) { _text = value; Host.Write($"text {name}: {value}"); } }
		}
		public bool IsActive() => isActiveAndEnabled;
	}
}
