/*
 * Holds one trail's icon, set in the inspector; the trail object itself follows the player.
 */
using UnityEngine;

public class TailInfo : MonoBehaviour {
	public Sprite icon;
}
