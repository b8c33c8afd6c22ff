/*
 * Builds per-sprite combat statistics from two streams of HP-change events, a local "self" record
 * and a "master" record, and compares them to flag suspicious players. CalculateSelfHpChange and
 * CalculateMasterHpChange each fetch or create a RoleCombatData per sprite id in their own
 * dictionary. Both then use CalculateChange to add healing or damage sums and counts, but only for
 * sprites the client reports as heroes. CheckDataValid compares six averages for each id found in
 * both dictionaries through Check, and sends a "ReportPlayer" event with the sprite's uid when any
 * comparison fails. Clear empties both dictionaries.
 */
using System;
using System.Collections.Generic;
using GameCore;
using UnityEngine;

/// <summary>
/// Holds running sums and counts for one sprite id, split into hurt taken, attack dealt, healing
/// received and healing given.
/// </summary>
public class RoleCombatData
{
    public int id;
    public int get_hurt_hp = 0;
    public int get_hurt_count = 0;
    public int put_attack_hp = 0;
    public int put_attack_count = 0;

    public int get_zhiliao_hp = 0;
    public int put_zhiliao_hp = 0;
    public int get_zhiliao_count = 0;
    public int put_zhiliao_count = 0;

    public int total_self_final_hp = 0;
    public int total_target_final_hp = 0;

    public RoleCombatData(int _id)
    {
        this.id = _id;
    }

    public RoleCombatData() { this.id = 0; }

    /// <summary>
    /// Averages use integer division and return 0 when the count is zero. For example,
    /// total_self_final_hp 250 over 3 hurts gives 83.
    /// </summary>
    public int average_self_final_hp { get { return get_hurt_count == 0 ? 0 : total_self_final_hp / get_hurt_count; } }
    public int average_target_final_hp { get { return put_attack_count == 0 ? 0 : total_target_final_hp / put_attack_count; } }

    public int get_average_hurt_hp { get { return get_hurt_count == 0 ? 0 : get_hurt_hp / get_hurt_count; } }
    public int put_average_attack_hp { get { return put_attack_count == 0 ? 0 : put_attack_hp / put_attack_count; } }

    public int get_average_zhiliao_hp { get { return get_zhiliao_count == 0 ? 0 : get_zhiliao_hp / get_zhiliao_count; } }
    public int put_average_zhiliao_hp { get { return put_zhiliao_count == 0 ? 0 : put_zhiliao_hp / put_zhiliao_count; } }

    /// <summary>
    /// Each of these properties looks the sprite up again on every read. UID is empty when the
    /// sprite is not found, and Check treats an empty uid as passing.
    /// </summary>
    public string UID { get { return God.GetSingle().GetEngine().Clienter.GetSprite(id) != null ? God.GetSingle().GetEngine().Clienter.GetSprite(id).GetRawInfo().uid : string.Empty; } }
    public ClientSprite sprite { get { return God.GetSingle().GetEngine().Clienter.GetSprite(id); } }
    public bool IsHero { get { return God.GetSingle().GetEngine().Clienter.GetSprite(id) != null ? God.GetSingle().GetEngine().Clienter.GetSprite(id).IsHero() : false; } }
}

public class GodisGirl : Single<GodisGirl>
{
    public Dictionary<int, RoleCombatData> selfCombatStats = new Dictionary<int, RoleCombatData>();
    public Dictionary<int, RoleCombatData> masterCombatStats = new Dictionary<int, RoleCombatData>();

    public void Clear()
    {
        selfCombatStats.Clear();
        masterCombatStats.Clear();
    }

    /// <summary>
    /// Creates the entry on first access, so it never returns null. MasterRoleData does the same
    /// for the master dictionary.
    /// </summary>
    public RoleCombatData SefRoleData(int id)
    {
        if (!selfCombatStats.ContainsKey(id))
        {
            selfCombatStats[id] = new RoleCombatData(id);
        }
        return selfCombatStats[id];
    }

    public void CalculateSelfHpChange(int target_id, int attack_id, int hp, int final_hp, bool _skill)
    {
        var target = SefRoleData(target_id);
        var attacker = SefRoleData(attack_id);

        CalculateChange(target, attacker, hp, final_hp, _skill);
    }

    public RoleCombatData MasterRoleData(int id)
    {
        if (!masterCombatStats.ContainsKey(id))
        {
            masterCombatStats[id] = new RoleCombatData(id);
        }
        return masterCombatStats[id];
    }

    void CalculateChange(RoleCombatData target, RoleCombatData attacker, int hp, int final_hp, bool _skill)
    {
        // A positive hp counts as healing. Zero or negative hp counts as damage, so a zero-hp
        // event still adds to the hurt and attack counts and pulls their averages toward zero.
        if (hp > 0)
        {
            if (target.IsHero)
            {
                target.get_zhiliao_hp += hp;
                target.get_zhiliao_count++;
            }
            if (attacker.IsHero)
            {
                attacker.put_zhiliao_hp += hp;
                attacker.put_zhiliao_count++;
            }
        }
        else
        {
            // Damage sums stay negative here. Check compares the signed values for direction and
            // the magnitudes for the ratio.
            if (target.IsHero)
            {
                target.get_hurt_hp += hp;
                target.total_self_final_hp += final_hp;
                target.get_hurt_count++;
            }
            if (attacker.IsHero)
            {
                attacker.put_attack_hp += hp;
                attacker.total_target_final_hp += final_hp;
                attacker.put_attack_count++;
            }
        }

    }

    public void CalculateMasterHpChange(int target_id, int attack_id, int hp, int final_hp, bool _skill)
    {
        var target = MasterRoleData(target_id);
        var attacker = MasterRoleData(attack_id);

        CalculateChange(target, attacker, hp, final_hp, _skill);
    }

    public void CheckDataValid()
    {
        if (masterCombatStats.Count > 0)
        {
            foreach (var key in masterCombatStats.Keys)
            {
                var target_uid = masterCombatStats[key].UID;
                var invalid = false;
                // Ids recorded only by the master are never flagged.
                if (selfCombatStats.ContainsKey(key))
                {
                    RoleCombatData role_data = selfCombatStats[key];
                    RoleCombatData master_data = masterCombatStats[key];

                    var attack_hp_vaild = Check(target_uid, role_data.put_average_attack_hp, master_data.put_average_attack_hp
                        , "ATTACK_HP_DEVIATION_RATIO");
                    var zhiliao_hp_vaild = Check(target_uid, role_data.put_average_zhiliao_hp, master_data.put_average_zhiliao_hp
                        , "PUT_ZHILIAO_HP_DEVIATION_RATIO");
                    var get_zhiliao_hp_vaild = Check(target_uid, role_data.get_average_zhiliao_hp, master_data.get_average_zhiliao_hp
                        , "GET_ZHILIAO_HP_DEVIATION_RATIO");
                    var get_self_final_hp_vaild = Check(target_uid, role_data.average_self_final_hp, master_data.average_self_final_hp
                        , "SELF_FINAL_HP_DEVIATION_RATIO");

                    // These two damage comparisons pass false. They fail when the master's signed
                    // average is below the self value by more than the ratio.
                    var get_hurt_hp_vaild = Check(target_uid, role_data.get_average_hurt_hp, master_data.get_average_hurt_hp
                        , "HURT_HP_DEVIATION_RATIO", false);
                    var get_target_final_hp_vaild = Check(target_uid, role_data.average_target_final_hp, master_data.average_target_final_hp
                        , "TARGET_FINAL_HP_DEVIATION_RATIO", false);

                    invalid = invalid || !attack_hp_vaild || !zhiliao_hp_vaild || !get_zhiliao_hp_vaild || !get_hurt_hp_vaild || !get_self_final_hp_vaild || !get_target_final_hp_vaild;


                }

                if (invalid)
                {
                    Single<EventManager>.Instance.SendEvent("ReportPlayer", target_uid);
                }
            } //foreach
        }
    }

    /// <summary>
    /// Returns true when the values match or the uid is empty or starts with "robot". Otherwise the
    /// signed difference (master minus self) is divided by the larger magnitude and compared with
    /// the ratio.
    /// </summary>
    private bool Check(string uid, int self_val, int master_val, string ratio_key, bool largerIsInvalid = true)
    {
        Debug.Log("Check:" + self_val + " ==  " + master_val);
        if (self_val == master_val) return true;
        if (String.IsNullOrEmpty(uid) || uid.StartsWith("robot")) return true;

        // The difference is taken before Math.Abs so that its sign still tells which side is
        // larger.
        int num = master_val - self_val;
        self_val = Math.Abs(self_val);
        master_val = Math.Abs(master_val);

        int max = Mathf.Max(self_val, master_val);
        // Defaults to 0.8 unless the base config has an entry under ratio_key. The entry is parsed
        // with the invariant culture, so a value such as "0.5" reads the same in every locale.
        float invali_ratio = 0.8f;
        if (StaticDatar.GetSingle().m_base_dic.ContainsKey(ratio_key))
        {
            invali_ratio = float.Parse(StaticDatar.GetSingle().m_base_dic.GetElement(ratio_key).val, System.Globalization.CultureInfo.InvariantCulture);
        }
        // The max > 0 test guards the division. For example, with self 100 and master 200: 100/200
        // = 0.5, which passes. With master 600: 500/600 ≈ 0.83 > 0.8, which fails.
        if (largerIsInvalid && num > 0 && max > 0 && ((float)num / max > invali_ratio))
        {
            return false;
        }
        else if (!largerIsInvalid && num < 0 && max > 0)
        {
            num = Math.Abs(num);
            if ((float)num / max > invali_ratio) return false;
        }
        return true;
    }
}
