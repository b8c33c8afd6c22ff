/*
 * Tests the combat cross-check kept by the GodisGirl singleton. Each test records HP changes as
 * the fighting client saw them (CalculateSelfHpChange) and as the host saw them
 * (CalculateMasterHpChange). CheckDataValid then compares the two sides and raises a ReportPlayer
 * event carrying the sprite name of each role it flags. In both calls the first id is the role
 * whose HP changed, the second the role that caused it, then the change (negative damage, positive
 * healing) and the final HP.
 */
using System.Collections.Generic;
using System.Globalization;
using GameCore;
using UnityEngine;
using Xunit;

public class CombatTests
{
    /// <summary>
    /// One grid instance serves every test, so the constructor's Clear is what keeps one test's
    /// figures out of the next.
    /// </summary>
    GodisGirl grid = Single<GodisGirl>.Instance;
    List<object> reports = new List<object>();

    public CombatTests()
    {
        grid.Clear();
        // God persists across tests, so it is made only once; it supplies the Clienter whose
        // sprites give roles their names.
        if (God.GetSingle() == null) new GameObject("God").AddComponent<God>();
        Single<EventManager>.Instance.Register("ReportPlayer", reports.Add);
        Clienter clienter = God.GetSingle().GetEngine().Clienter;
        clienter.AddSprite(new ClientSprite(1, "hero1", true));
        clienter.AddSprite(new ClientSprite(2, "hero2", true));
        // Ids 1, 2 and 4 are added with true as the last argument and 3 with false; the tests
        // treat 3 as the non-hero.
        clienter.AddSprite(new ClientSprite(3, "monster", false));
        clienter.AddSprite(new ClientSprite(4, "robot_7", true));
    }

    [Fact]
    public void DeviatingHeroIsReported()
    {
        // Role 1 says it lost 100 HP to role 2 while the host recorded 300; only the damaged side,
        // hero1, is named.
        grid.CalculateSelfHpChange(1, 2, -100, 900, false);
        grid.CalculateMasterHpChange(1, 2, -300, 700, false);
        grid.CheckDataValid();
        Assert.Equal(new object[] { "hero1" }, reports);
    }

    [Fact]
    public void HealingDamageAndNonHeroes()
    {
        grid.CalculateSelfHpChange(1, 2, 50, 0, false);
        // A zero change still counts as a hit (get_hurt_count 1), and role 3, added with false,
        // gets no attack count for dealing it.
        grid.CalculateSelfHpChange(1, 3, 0, 800, false);
        RoleCombatData target = grid.selfCombatStats[1], healer = grid.selfCombatStats[2], monster = grid.selfCombatStats[3];
        Assert.Equal(new[] { 50, 1, 50, 1 }, new[] { target.get_zhiliao_hp, target.get_zhiliao_count, healer.put_zhiliao_hp, healer.put_zhiliao_count });
        Assert.Equal(new[] { 0, 1, 800 }, new[] { target.get_hurt_hp, target.get_hurt_count, target.total_self_final_hp });
        Assert.Equal(0, monster.put_attack_count);
    }

    [Fact]
    public void RatioComesFromTheTableElseDefaults()
    {
        // Healing of 40 against the host's 100 deviates by 0.6: over the table's 0.5, under 0.8.
        // The table's "0.5" is read the same on a device whose decimal separator is a comma.
        grid.CalculateSelfHpChange(2, 3, 40, 0, false);
        grid.CalculateMasterHpChange(2, 3, 100, 0, false);
        // de-DE writes decimals with a comma; the old culture is put back in finally so later
        // tests parse as before.
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            grid.CheckDataValid();
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
        Assert.Equal(new object[] { "hero2" }, reports);

        JDBaseTable table = StaticDatar.GetSingle().m_base_dic;
        JDBase put = table["PUT_ZHILIAO_HP_DEVIATION_RATIO"], got = table["GET_ZHILIAO_HP_DEVIATION_RATIO"];
        // Without the two table rows the default bound applies, under which a deviation of 0.6
        // passes; the finally restores the rows for later tests.
        table.Remove("PUT_ZHILIAO_HP_DEVIATION_RATIO");
        table.Remove("GET_ZHILIAO_HP_DEVIATION_RATIO");
        try
        {
            reports.Clear();
            grid.CheckDataValid();
            Assert.Empty(reports);
        }
        finally
        {
            table["PUT_ZHILIAO_HP_DEVIATION_RATIO"] = put;
            table["GET_ZHILIAO_HP_DEVIATION_RATIO"] = got;
        }
    }

    [Fact]
    public void DamageChecksFailOnlyInTheirDirection()
    {
        // The reverse of DeviatingHeroIsReported: the attacker claims more damage than the host saw.
        grid.CalculateSelfHpChange(1, 2, -300, 700, false);
        grid.CalculateMasterHpChange(1, 2, -100, 900, false);
        grid.CheckDataValid();
        Assert.Equal(new object[] { "hero2" }, reports);
    }

    [Fact]
    public void OneReportPerRoleHoweverManyChecksFail()
    {
        grid.CalculateSelfHpChange(1, 3, -100, 0, false);
        grid.CalculateMasterHpChange(1, 3, -300, 0, false);
        // Role 1 also heals role 3 for 10 where the host saw 100, so two checks fail for role 1,
        // yet it is reported once.
        grid.CalculateSelfHpChange(3, 1, 10, 0, false);
        grid.CalculateMasterHpChange(3, 1, 100, 0, false);
        grid.CheckDataValid();
        Assert.Equal(new object[] { "hero1" }, reports);
    }

    [Fact]
    public void RobotsMissingSpritesAndOneSidedRolesPass()
    {
        // Role 4's damage is off by 490 and role 1's by 200, yet neither is named: role 4 is the
        // robot_7 sprite and role 1's sprite is removed before the check, while role 2 has only
        // host-side figures.
        grid.CalculateSelfHpChange(4, 3, -10, 0, false);
        grid.CalculateMasterHpChange(4, 3, -500, 0, false);
        grid.CalculateSelfHpChange(1, 3, -100, 0, false);
        grid.CalculateMasterHpChange(1, 3, -300, 0, false);
        grid.CalculateMasterHpChange(2, 3, -500, 0, false);
        God.GetSingle().GetEngine().Clienter.RemoveSprite(1);
        grid.CheckDataValid();
        Assert.Empty(reports);
    }
}
