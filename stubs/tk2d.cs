// Stand-in for the 2D Toolkit asset-store plug-in, not the plug-in itself: its text mesh and clipped sprite hold
// what they would draw.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour {
	public string text;
}

public class tk2dClippedSprite : MonoBehaviour {
	public Rect ClipRect;
}
