/*
 * Contract for a GUI element that draws itself and reports its screen rectangle.
 */
using UnityEngine;

public interface GUIContent
{
	void onDraw();

	Rect getRect();
}
