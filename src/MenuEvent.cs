using UnityEngine;

/// <summary>
/// One queued step of a print shop menu: the menu counts delay down by the frame time and, once it
/// reaches 0, shows, hides or moves target (to vector), or unlocks its buttons.
/// </summary>
public class MenuEvent {

	public GameObject target;
	public float delay;
	public eEventType type;
	public Vector3 vector;

	public MenuEvent (GameObject target, float delay, eEventType type) {
		this.target = target;
		this.delay = delay;
		this.type = type;
	}

	public MenuEvent (GameObject target, float delay, Vector3 vector, eEventType type) : this(target, delay, type) {
		this.vector = vector;
	}
}
