// Stand-in for the FastBloom camera image effect: a plain component, no rendering.
using UnityEngine;

public class FastBloom : MonoBehaviour
{
}
