/*
 * Drives the game through Play.Do command strings, the way a player would, and checks the screen
 * text each command returns along with fields of the game's singletons. Every scenario begins with
 * Play.Start and then uses the helpers defined first: Do sends several commands, C fetches a
 * fighter, and Battle or VsComputer build a match. Tests may set fighter fields between commands
 * so that rolls and outcomes are fixed.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The engine's state is one per process, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job of shared/jobs.md, played through play/ as a player types it.
/// </summary>
public class JobTests
{
    /// <summary>
    /// Sends each command in order and returns only the screen from the last one; with no commands
    /// it returns an empty string.
    /// </summary>
    internal static string Do(params string[] commands)
    {
        string screen = "";
        foreach (string command in commands)
        {
            // Earlier screens are overwritten, so anything a test needs to check in them must be
            // asserted between separate Do calls.
            screen = Play.Do(command);
        }
        return screen;
    }

    /// <summary>
    /// Takes a 1-based fighter number as the screen shows it, so C(1) is chars[0]; a number outside
    /// 1 to chars.Count throws.
    /// </summary>
    internal static Character C(int number)
    {
        return GameManager.GMInstance.chars[number - 1];
    }

    /// <summary>
    /// Two players pick these fighters in turn; the Game scene loads.
    /// </summary>
    internal static string Battle(params string[] picks)
    {
        Play.Start();
        // The size button is derived from the number of picks, so four picks click "2 vs 2"; an
        // odd count drops its last pick from the size.
        Do("click 2 Players", $"click {picks.Length / 2} vs {picks.Length / 2}");
        // Picks are sent in the given order, so with alternating turns odd positions end up on
        // team 1 and even positions on team 2, as BattleStartSpawnsThePicks asserts.
        Do(picks.Select(p => "pick " + p).ToArray());
        return Do("wait");
    }

    /// <summary>
    /// Player 1 picks Atera against the computer, whose random pick is then set to a known fighter.
    /// </summary>
    internal static string VsComputer(string computerPick)
    {
        Play.Start();
        // The first "wait" comes before p22 is set, so the computer's random pick is overwritten
        // before the second "wait" loads the Game scene.
        Do("click Vs Computer", "click 1 vs 1", "pick Atera", "wait");
        PlayerPrefs.SetString("p22", computerPick);
        return Do("wait");
    }

    [Fact]
    public void OpponentChoiceOpensTheSizeScreen()
    {
        Play.Start();
        Assert.Contains("buttons: [1 vs 1] [2 vs 2] [3 vs 3] [Back]", Do("click Vs Computer"));
        Assert.Equal(1, PlayerPrefs.GetInt("menu"));
        Assert.Contains("buttons: [2 Players] [Vs Computer] [Library] [Quit]", Do("click Back"));
        Do("click 2 Players");
        Assert.Equal(0, PlayerPrefs.GetInt("menu"));
    }

    [Fact]
    public void SizeChoiceOpensThePickScreen()
    {
        Play.Start();
        string screen = Do("click 2 Players", "click 3 vs 3");
        Assert.Contains("Player 1's Pick\nbuttons: [Back]\ncards: Atera Baro Besty", screen);
        Assert.Equal(6, PlayerPrefs.GetInt("mode"));
        Assert.Contains("[1 vs 1]", Do("click Back"));
    }

    [Fact]
    public void PicksAlternateThenTheGameLoads()
    {
        Play.Start();
        Do("click 2 Players", "click 1 vs 1");
        Assert.Contains("Mia\n\nHP: 1000\nATK: 100\n\nPassive.Bloom", Do("hover Mia"));
        Assert.DoesNotContain("HP: 1000", Do("leave"));
        string screen = Do("pick Mia");
        Assert.Contains("Player 2's Pick", screen);
        Assert.Contains("sounds: Mia 0", screen);
        Assert.Equal("Mia", PlayerPrefs.GetString("p11"));
        Assert.Contains("Loading...", Do("pick Noah"));
        Assert.Equal("Noah", PlayerPrefs.GetString("p22"));
        // The "wait" command advances Engine.time, and the assertion below expects the loading
        // delay to be exactly 3.
        float time = Engine.time;
        Assert.Contains("== Game ==", Do("wait"));
        Assert.Equal(time + 3, Engine.time);
    }

    [Fact]
    public void ComputerPicksForPlayer2()
    {
        Play.Start();
        Do("click Vs Computer", "click 2 vs 2", "pick Baro");
        Assert.Contains("Player 2's Pick", Do("pick Eden"));
        // The counter reads 1 while player 2's pick is pending and 2 after the 3-second wait in
        // which the computer picks.
        Assert.Equal(1, MenuManager.MMInstance.counter);
        float time = Engine.time;
        Assert.Contains("Player 1's Pick", Do("wait"));
        Assert.Equal(time + 3, Engine.time);
        Assert.Equal(2, MenuManager.MMInstance.counter);
    }

    [Fact]
    public void LibraryPagesSwitch()
    {
        Play.Start();
        Assert.Contains("Atera\n\nPassive.Iron Wall", Do("click Library"));
        Assert.Contains("Shinpei\n\nPassive.Warm Up", Do("click Shinpei"));
        Assert.Contains("[2 Players]", Do("click Back"));
    }

    [Fact]
    public void QuitFromTheMenu()
    {
        Play.Start();
        Do("click Quit");
        Assert.True(Engine.quit);
        // Engine state persists across tests in the process, so the flag is cleared for the tests
        // that follow.
        Engine.quit = false;
    }

    [Fact]
    public void BattleStartSpawnsThePicks()
    {
        string screen = Battle("Atera", "Baro", "Mia", "Noah");
        Assert.Equal(new[] { "Atera", "Baro", "Mia", "Noah" }, GameManager.GMInstance.chars.Select(c => c.data.name));
        Assert.Equal(new[] { 1, 2, 1, 2 }, GameManager.GMInstance.chars.Select(c => c.team));
        // Team 1 faces rotation y 180 and stands at negative x; team 2 faces y 0 and stands at
        // non-negative x.
        Assert.All(GameManager.GMInstance.chars, c => Assert.Equal(c.team == 1 ? 180 : 0, c.transform.rotation.eulerAngles.y));
        Assert.All(GameManager.GMInstance.chars, c => Assert.Equal(c.team == 1, c.transform.position.x < 0));
        // The backreference \1 requires the music number to match the background number that was
        // drawn.
        Assert.Matches(@"(?s)^== Game ==\nBackground (\d)\nCharacter 1's Turn \(P1\)\nTurn 1\n.*music: Background \1 Music", screen);
        Assert.Contains("1 Atera P1 HP 1000/1000 TURN\n    +25 DEF", screen);
        Assert.Equal(25, C(1).def);
    }

    [Fact]
    public void SingleTargetSkillResolvesOnTheClickedFighter()
    {
        Battle("Shinpei", "Miso");
        C(1).master2 = 30;
        Assert.Contains("1 Shinpei P1 HP 1000/1000 TURN\n2 Miso P2 HP 1000/1000 TARGET", Do("click II.Charge"));
        string screen = Do("target 2");
        // One target-2 hit cost Miso 100 HP, and Shinpei paid 50 HP and gained 20 ATK (100 to 120)
        // from two +10 entries.
        Assert.Contains("    II.Charge\n    +10 ATK\n    +10 ATK\n    -50 HP", screen);
        Assert.Equal(900, C(2).hp);
        Assert.Equal(950, C(1).hp);
        Assert.Equal(120, C(1).atk);
        float time = Engine.time;
        Assert.Contains("Character 2's Turn (P2)", Do("wait"));
        Assert.Equal(time + 2, Engine.time);
        // A second Battle replaces the first match in the same test; with master2 set to -80,
        // Atera is expected to lose 75 HP.
        Battle("Baro", "Atera");
        C(1).master1 = 20;
        C(1).master2 = -80;
        Do("click I.Reckless Blow", "target 2");
        Assert.Equal(925, C(2).hp);
    }

    [Fact]
    public void SelfAndAreaSkillsResolveAtOnce()
    {
        Battle("Miso", "Mia", "Noah", "Hina");
        C(3).hp = 500;
        C(4).hp = 500;
        C(1).master2 = 60;
        Do("click II.Rain");
        // Rain leaves the others untouched and raises only fighter 3 from 500 to 600.
        Assert.Equal(new[] { 1000, 1000, 600, 500 }, GameManager.GMInstance.chars.Select(c => c.hp));
        Do("wait");
        C(2).hp = 900;
        C(2).master2 = 60;
        C(2).skillLeft[0] = 1;
        Do("click II.Thorns");
        Assert.Equal(new[] { 900, 950, 500, 500 }, GameManager.GMInstance.chars.Select(c => c.hp));
        // Thorns is expected to bring skillLeft[0] from 1 down to 0 as well as to heal its user
        // from 900 to 950.
        Assert.Equal(0, C(2).skillLeft[0]);
        Do("wait");
        C(3).master3 = 40;
        Do("click III.Recover");
        Assert.Equal(815, C(3).hp);
    }

    /// <summary>
    /// Each fighter's skills 1 to 3, played with every roll certain: E marks the enemies, A the allies,
    /// X opens the silence choice, and S, W and L resolve at once on self, all enemies or all allies.
    /// </summary>
    [Fact]
    public void EverySkillReachesItsTargets()
    {
        // Every fighter is played against the same Noah, Besty, Noah, so slots 1 and 3 are allies
        // and slots 2 and 4 are enemies.
        string[] expected = { "Atera EEE", "Baro ESE", "Besty EEE", "Eden SEE", "Gaku EEA", "Hina EWE", "Iris EEX", "Mia AWA", "Miso ALA", "Negi XEE", "Noah EES", "Shinpei EEE" };
        string[] played = expected.Select(row => row.Split(' ')[0] + " " + string.Concat(Enumerable.Range(1, 3).Select(skill =>
        {
            // A fresh Battle is started for each skill, so no skill's effects carry into the next.
            Battle(row.Split(' ')[0], "Noah", "Besty", "Noah");
            C(1).master1 = C(1).master2 = C(1).master3 = 100;
            string screen = Do("click " + C(1).skillNames[skill]);
            // marked lists the fighter numbers tagged TARGET; logged lists the fighters whose line
            // is followed by an indented log entry.
            string marked = Numbers(screen, "TARGET"), logged = Numbers(screen, "\n    ");
            // "24" means both enemies are offered as targets and "13" means both allies; otherwise
            // a logged "1" is self only, "124" is self plus both enemies, and "13" is self plus
            // the ally.
            char kind = marked == "24" ? 'E' : marked == "13" ? 'A' : screen.Contains("[Skill 1]") ? 'X'
                : logged == "1" ? 'S' : logged == "124" ? 'W' : logged == "13" ? 'L' : '?';
            // The second command completes an open choice (Skill 1 for silence, fighter 3 for
            // allies, otherwise fighter 2); after skills that have already resolved, it just runs
            // on the next screen.
            Do(kind == 'X' ? "click Skill 1" : "wait", kind == 'A' ? "target 3" : "target 2");
            return kind;
        }))).ToArray();
        Assert.Equal(expected, played);
    }

    static string Numbers(string screen, string after)
    {
        // Collects the leading digit of every line that starts with "digit space" and contains
        // after on that same line; the lines "2 … TARGET" and "4 … TARGET" give "24".
        return string.Concat(Regex.Matches(screen, @"^(\d) [^\n]*" + after, RegexOptions.Multiline).Select(m => m.Groups[1].Value));
    }

    [Fact]
    public void SilenceLocksTheChosenSkillForThreeTurns()
    {
        Battle("Iris", "Atera");
        C(1).master3 = 10;
        Assert.Contains("buttons: [Skill 1] [Skill 2] [Skill 3] [Give Up] [Skip Turn]", Do("click III.Impact"));
        Assert.Contains("2 Atera P2 HP 1000/1000 TARGET", Do("click Skill 2"));
        Do("target 2");
        string screen = Do("wait");
        // Each loop runs a full round of two skipped turns, so the lock is checked on three of
        // Iris's turns and must be gone on the fourth.
        for (int turn = 0; turn < 3; turn++)
        {
            Assert.Contains("[II.Double Strike locked]", screen);
            screen = Do("click Skip Turn", "wait", "click Skip Turn", "wait");
        }
        Assert.Contains("[I.Strike] [II.Double Strike] [III.Triple Strike]", screen);
    }

    [Fact]
    public void StunnedFighterIsPassedOver()
    {
        Battle("Eden", "Atera");
        C(1).master2 = 50;
        Do("click II.Daze", "target 2");
        Assert.Equal(1, C(2).stunLeft);
        Assert.Contains("Character 1's Turn (P1)\nTurn 2", Do("wait"));
        Assert.Equal(0, C(2).stunLeft);
    }

    [Fact]
    public void SkipTurnEndsTheTurn()
    {
        Battle("Shinpei", "Noah");
        // An empty button row after Skip Turn shows that no further action is offered until the
        // wait.
        Assert.Contains("buttons:\n", Do("click Skip Turn"));
        Assert.Equal(110, C(1).atk);
        Assert.Contains("Character 2's Turn (P2)", Do("wait"));
    }

    [Fact]
    public void GiveUpLosesForTheSideOnTurn()
    {
        Battle("Atera", "Baro");
        Do("click Skip Turn", "wait");
        Assert.Contains("Player 1 Win!", Do("click Give Up"));
    }

    [Fact]
    public void TooltipAndInfoPanel()
    {
        Battle("Besty", "Hina");
        Assert.Contains("Turn 1\nI.Easy Kill\n'Deal' (100% ATK) to 1 enemy", Do("hover I.Easy Kill"));
        // The tooltip is located by its object name and must sit at local x 600 while shown.
        Assert.Equal(600, Engine.objects.First(o => o.name == "Tooltip").transform.localPosition.x);
        Assert.DoesNotContain("'Deal'", Do("leave"));
        Assert.DoesNotContain("HP: 1000/1000", Do("info 1"));
        Do("click I.Easy Kill");
        Assert.Contains("Hina\n\nHP: 1000/1000\nATK: 100\nDEF: 0\n\nPassive.Blood Pact", Do("info 2"));
        Assert.DoesNotContain("Hina\n\nHP", Do("click Close"));
    }

    [Fact]
    public void ComputerActsOnItsTurn()
    {
        VsComputer("Shinpei");
        Assert.Contains("Character 2's Turn (P2)\nTurn 2\nbuttons: [I.Shock locked] [II.Charge locked] [III.Overdrive locked] [Give Up locked] [Skip Turn locked]",
            Do("click Skip Turn", "wait"));
        float time = Engine.time;
        Assert.Matches(@"2 Shinpei P2 HP \d+/1000\n", Do("wait"));
        Assert.Equal(time + 2, Engine.time);
        // ATK of at least 110 shows that the computer's Shinpei took a turn that raised its ATK.
        Assert.True(C(2).atk >= 110);
    }

    [Fact]
    public void ComputerChoosesAgainAfterItsSilenceMisses()
    {
        VsComputer("Iris");
        C(2).skillLeft[0] = C(2).skillLeft[1] = 9;
        // With master3 at -90, the computer's first silence attempt is expected to miss; at 10,
        // the later attempt lands.
        C(2).master3 = -90;
        Do("click Skip Turn", "wait", "wait");
        C(2).master3 = 10;
        Do("wait", "wait");
        // A 3 anywhere in player 1's skillLeft means that silence landed on one of player 1's
        // skills.
        Assert.Contains(3, C(1).skillLeft);
    }

    [Fact]
    public void EndDeclaresTheWinner()
    {
        Battle("Eden", "Baro");
        C(1).master3 = 99;
        string screen = Do("click III.Death", "target 2");
        Assert.Contains("Player 1 Win!\nTurn 1\nbuttons: [Menu] [Quit Game]", screen);
        Assert.Contains("End", Regex.Match(screen, "sounds: .*").Value);
        Do("click Quit Game");
        Assert.True(Engine.quit);
        Engine.quit = false;
        Assert.Contains("== Menu ==", Do("click Menu"));
    }

    [Fact]
    public void TurnPassives()
    {
        Battle("Besty", "Hina", "Mia", "Shinpei", "Eden", "Noah");
        C(3).hp = 900;
        // Six skip-and-wait pairs give each of the six fighters one turn before the passives are
        // checked.
        for (int turn = 0; turn < 6; turn++)
        {
            Do("click Skip Turn", "wait");
        }
        Assert.Equal(2, C(1).master1);
        Assert.Contains("(82%)", C(1).skillInfo[1]);
        Assert.Equal(950, C(2).hp);
        Assert.Equal(950, C(3).hp);
        Assert.Equal(110, C(4).atk);
        // The turn counter jumps to 19, so one more skipped turn reaches the point where
        // C(5).master3 is expected to be 69.
        GameManager.GMInstance.totalTurn = 19;
        Do("click Skip Turn", "wait");
        Assert.Equal(69, C(5).master3);
        Assert.Contains("(70%)", C(5).skillInfo[3]);
        // Noah's ATK goes from 100 to 105 after losing 180 HP and to 110 after a further 30.
        C(6).LostHP(180);
        Assert.Equal(105, C(6).atk);
        C(6).LostHP(30);
        Assert.Equal(110, C(6).atk);
    }

    [Fact]
    public void HitAndDeathPassives()
    {
        Battle("Atera", "Baro", "Gaku", "Iris", "Hina", "Negi");
        Character atera = C(1), baro = C(2), gaku = C(3), iris = C(4), hina = C(5), negi = C(6);
        atera.LostHP(100);
        Assert.Equal(925, atera.hp);
        gaku.LostHP(600);
        gaku.LostHP(100);
        Assert.Equal(150, gaku.atk);
        iris.LostHP(120);
        Assert.Equal(2, iris.master1);
        Assert.Contains("(82%)", iris.skillInfo[1]);
        negi.LostHP(5000);
        Assert.Equal(1, negi.hp);
        negi.LostHP(5000);
        Assert.True(negi.isDeath);
        hina.hp = 500;
        hina.master3 = 20;
        hina.skillIndex = 3;
        iris.hp = 100;
        hina.Skill(iris);
        Assert.True(iris.isDeath);
        Assert.Equal(800, hina.hp);
        // Hina's kill is expected to have lowered exactly one of the two checked values, Atera's
        // HP or Gaku's HP.
        Assert.Equal(1, new[] { atera.hp < 925, gaku.hp < 300 }.Count(hit => hit));
        baro.LostHP(5000);
        Assert.Equal(700, hina.hp);
        // Play.Screen reads the current screen without sending a command, so an end reached
        // through direct LostHP calls can still be checked.
        Assert.Contains("Player 1 Win!", Play.Screen());
    }
}
