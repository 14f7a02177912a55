/*
 * Stand-in for Unity's BlurEffect camera image effect: nothing is blurred; scripts only switch it on
 * and off through enabled.
 */
using UnityEngine;

public class BlurEffect : MonoBehaviour {
}
