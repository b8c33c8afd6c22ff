// Stand-in for NGUI's UIRoot: the UI root's active height, no layout.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public int activeHeight = 640;
}
