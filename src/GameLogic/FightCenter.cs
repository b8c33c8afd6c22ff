/*
 * Gives the scene's FightCenter, found once and cached, whose FightRelease ends the fight by
 * clearing the shared FightState flag and logging; GetSingle gives null while none is in the
 * scene.
 */
using GameCore;
using UnityEngine;

namespace GameLogic
{
    public class FightCenter : MonoBehaviour
    {
        static FightCenter _single = null;

        public static FightCenter GetSingle()
        {
            if (_single == null)
            {
                _single = FindObjectOfType<FightCenter>();
            }
            return _single;
        }

        /// <summary>
        /// Ends the running fight.
        /// </summary>
        public void FightRelease(bool force)
        {
            Debug.Log("FightRelease");
            Single<FightState>.Instance.InFight = false;
        }
    }
}
