/*
 * Runs a coroutine on the scene's CoroutineService, creating a GameObject with one if none exists.
 */
using System.Collections;
using GameCore;
using UnityEngine;

namespace BaseNetworkFrame
{
    public class CoroutineService : MonoBehaviour
    {
        public static void Start(IEnumerator routine)
        {
            MonoSingle<CoroutineService>.Instance.StartCoroutine(routine);
        }
    }
}
