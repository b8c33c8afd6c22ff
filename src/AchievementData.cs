/*
 * Records a progress number per achievement type and, when checked, marks each achievement whose
 * table target is met; CheckGetNewAchieve reads StaticDatar's achievement table to do so.
 */
using System.Collections.Generic;
using GameCore;
using UnityEngine;

/// <summary>
/// Progress per achievement type, checked against the achievement table.
/// </summary>
public class AchievementData
{
    Dictionary<int, long> progress = new Dictionary<int, long>();
    public List<string> reached = new List<string>();

    public long GetNumByAchieveType(int type, object arg = null)
    {
        return progress.ContainsKey(type) ? progress[type] : 0;
    }

    public void WriteAchieveByType(int type, int num)
    {
        progress[type] = num;
    }

    public void CheckGetNewAchieve()
    {
        foreach (KeyValuePair<string, JDAchievement> a in StaticDatar.GetSingle().m_achieve_dic)
        {
            // A type never written counts as 0, so a target of 0 or less is met on the first
            // check; reached keeps each key from being logged twice.
            if (!reached.Contains(a.Key) && GetNumByAchieveType(a.Value.type) >= a.Value.num)
            {
                reached.Add(a.Key);
                Debug.Log("[Achievement] reached " + a.Key);
            }
        }
    }
}
