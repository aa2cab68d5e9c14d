// Stand-in for Quick Outline's Outline component: the game only turns it on and off.
using UnityEngine;

public class Outline : MonoBehaviour
{
}
