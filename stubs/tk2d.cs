// Replaces 2D Toolkit (outside code no registry serves): its button, and the sprite collection type that src/ names.
using UnityEngine;

public class tk2dButton : MonoBehaviour {
	public delegate void ButtonHandler(tk2dButton source);

	public event ButtonHandler ButtonDownEvent, ButtonUpEvent, ButtonPressedEvent;

	bool held, wasHeld;

	void OnMouseDown() { held = true; }
	void OnMouseUp() { held = false; }

	// Down when it becomes held; Up, then Pressed, when it is let go.
	void Update() {
		if (held && !wasHeld && ButtonDownEvent != null) ButtonDownEvent(this);
		if (!held && wasHeld) {
			if (ButtonUpEvent != null) ButtonUpEvent(this);
			if (ButtonPressedEvent != null) ButtonPressedEvent(this);
		}
		wasHeld = held;
	}
}

public class tk2dSpriteCollectionData { }
