/*
 * Exposes the most recently awakened instance through a static property.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILevel : MonoBehaviour {
	public static UILevel Instance { get; private set; }

	void Awake() {
		Instance = this;
	}
}
