/*
 * Contract for a GUI element that takes touch input in its rectangle and has a priority.
 */
using UnityEngine;

public interface GUIEvent
{
	Rect getRect();

	bool setEvent( int fingerId, TouchPhase phase, Vector2 position, Vector2 delta );

	int getPriority();
}
