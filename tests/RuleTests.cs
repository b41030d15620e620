/*
 * Checks the rules beneath the battle jobs (damage against DEF, heal caps, turn order, win and
 * draw) through JobTests' helpers, and checks that SpumPackage.Clone makes deep copies.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static JobTests;

/// <summary>
/// The rules that the jobs rest on, and the records.
/// </summary>
public class RuleTests
{
    [Fact]
    public void DamageBelowDefAndHealOverMax()
    {
        Battle("Atera", "Mia");
        // Atera starts with 25 DEF, so 20 damage is logged as "-0 HP", leaves HP at 1000 and sets
        // no "damaged" trigger.
        C(1).LostHP(20);
        Assert.Equal(1000, C(1).hp);
        Assert.DoesNotContain("damaged", C(1).GetComponent<UnityEngine.Animator>().triggers);
        C(1).hp = 950;
        // Healing is capped at max HP, so a 100 heal from 950 restores and logs only 50.
        C(1).HealHP(100);
        Assert.Equal(1000, C(1).hp);
        Assert.Contains("    -0 HP\n    +50 HP\n", Play.Screen());
    }

    [Fact]
    public void TurnOrderPassesOverTheDeadAndTheStunned()
    {
        Battle("Besty", "Eden", "Gaku", "Noah");
        C(2).LostHP(5000);
        C(3).Stun(1);
        C(3).Stun(1);
        // Each skip-and-wait pair records whose turn comes next; fighter 2 is dead and never
        // appears, and fighter 3, stunned twice, comes up only on the fifth turn.
        string turns = string.Concat(Enumerable.Range(0, 5).Select(_ => Regex.Match(Do("click Skip Turn", "wait"), @"Character (\d)'s Turn").Groups[1].Value));
        Assert.Equal("41413", turns);
    }

    [Fact]
    public void SideDownWinsOrDraws()
    {
        Battle("Atera", "Mia", "Gaku", "Noah");
        // Fighters 1 and 3 form team 1; losing only one of them doesn't end the match.
        C(1).LostHP(5000);
        Assert.False(GameManager.GMInstance.isEnd);
        C(3).LostHP(5000);
        Assert.Contains("Player 2 Win!", Play.Screen());
        Battle("Atera", "Baro");
        // With Atera at 50 HP, Baro's death is expected to end the 1 vs 1 as a draw rather than a
        // win.
        C(1).hp = 50;
        C(2).LostHP(5000);
        Assert.Contains("Draw!", Play.Screen());
    }

    [Fact]
    public void SpumPackageCloneSharesNoListOrElement()
    {
        SpumPackage original = new SpumPackage { Name = "Knight" };
        original.SpumAnimationData.Add(new SpumAnimationClip { Name = "Idle" });
        original.SpumTextureData.Add(new SpumTextureData { Name = "Body" });
        // Lists and their elements must be new objects, while the names are carried over to the
        // copy.
        SpumPackage copy = (SpumPackage)original.Clone();
        Assert.Equal("Knight", copy.Name);
        Assert.NotSame(original.SpumAnimationData, copy.SpumAnimationData);
        Assert.NotSame(original.SpumAnimationData[0], copy.SpumAnimationData[0]);
        Assert.Equal("Idle", copy.SpumAnimationData[0].Name);
        Assert.NotSame(original.SpumTextureData, copy.SpumTextureData);
        Assert.NotSame(original.SpumTextureData[0], copy.SpumTextureData[0]);
        Assert.Equal("Body", copy.SpumTextureData[0].Name);
    }
}
