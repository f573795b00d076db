// Stand-in for the radar display: the game controller only switches it on and off, and this
// stand-in draws nothing.
using UnityEngine;

public class RadarSystem : MonoBehaviour {
}
