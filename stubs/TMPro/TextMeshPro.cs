/*
 * Stand-in for the text plug-in: a TextMeshPro component that holds its text and whether it
 * wraps words, and the Extents struct (a box's min and max corners) that the plug-in's layout
 * records in src/TMPro use as a field type.
 */
using UnityEngine;

namespace TMPro
{
	public class TextMeshPro : Component {

		public string text = string.Empty;

		public bool enableWordWrapping;
	}

	public struct Extents {

		public Vector2 min;

		public Vector2 max;
	}
}
