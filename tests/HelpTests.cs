/*
 * Checks the in-mission help system, the options dialog, editor-only keys, notification fading and
 * hooks into the FullInspector and Gamelogic grid libraries. The help tests read the shared
 * HelpDialog to see which event is showing. They rely on seen flags saved under helpseen_ keys, so
 * an event shown once is not offered again after a reload. Load starts First Contact from the
 * title screen and waits two seconds, so the first help event has appeared before the assertions.
 */
using System.Linq;
using FullInspector;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Help, options and editor keys in a mission, notifications and the library hooks (jobs 20, 22, 23, 24, 25).</summary>
public class HelpTests : Play
{
    /// <summary>
    /// Looked up on every read, so it finds the dialog again after a scene load.
    /// </summary>
    static HelpDialog Dialog { get { return One<HelpDialog>(); } }

    void Load()
    {
        Do("run 0.1", "press First Contact", "press Begin", "run 2");
    }

    [Fact]
    public void HelpShowsTheMostUrgentEventPausesAndNeverReturnsOnceSeen()
    {
        Load();
        Assert.Equal("Welcome, commander", Dialog.title.text);
        // An open help dialog pauses the game; dismissing it restores speed 1 and marks the event
        // as seen.
        Assert.Equal(0, Time.timeScale);
        Do("press Dismiss");
        Assert.Equal(1, Time.timeScale);
        Assert.True(Player.Instance.IsHelpSeen("welcome"));
        Do("run 1.5");
        Assert.Equal("ion", Dialog.HelpEvent.id);
        // Building the ion cannon that the ion help asks for marks that help as seen and resumes
        // play without a dismiss.
        Do("press Ion Cannon", "click 3 -1", "run 0.1");
        Assert.True(Player.Instance.IsHelpSeen("ion"));
        Assert.Equal(1, Time.timeScale);
        Do("run 1.5");
        Assert.Equal("antimatter", Dialog.HelpEvent.id);
        Do("press Dismiss", "run 6");
        Assert.Equal("bunker", Dialog.HelpEvent.id);
        Do("press Bunker", "click 5 -1", "run 0.1");
        Assert.True(Player.Instance.IsHelpSeen("bunker"));

        // After a reload nothing is shown within a second, because the events already seen are not
        // offered again.
        Engine.LoadScene("Mission1");
        Do("run 1");
        Assert.Null(Dialog.HelpEvent);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void TheToggleTurnsHelpOff()
    {
        Load();
        // With the help toggle off, the dialog stays hidden and transparent while the game
        // notification still shows.
        Do("toggle Help", "press Dismiss", "run 2");
        Assert.False(HelpSystem.Instance.helpEnabled);
        Assert.Null(Dialog.HelpEvent);
        Assert.Equal(0, Dialog.GetComponent<CanvasGroup>().alpha);
        Assert.True(GameUICanvas.Instance.gameNotification.gameObject.activeSelf);
    }

    [Fact]
    public void EachHelpEventWaitsForItsCondition()
    {
        Begin();
        // Local generic helper that returns the single help event of a type found under the
        // HelpSystem.
        T Help<T>() where T : HelpEvent { return HelpSystem.Instance.GetComponentsInChildren<T>().Single(); }
        Assert.False(Help<LowPopHelp>().IsTriggered());
        Assert.False(Help<MissilesHelp>().IsTriggered());
        Assert.False(Help<PowerUpHelp>().IsTriggered());
        Assert.False(Help<StatHelp>().IsTriggered());
        Assert.False(Help<GoodWorkHelp>().IsTriggered());
        Assert.False(Help<TechHelp>().IsTriggered());
        Assert.False(Help<UpgradeHelp>().IsTriggered());
        Assert.False(Help<BunkerHelp>().IsTriggered());
        // Antimatter help triggers at once but is not satisfied yet.
        Assert.True(Help<AntimatterHelp>().IsTriggered());
        Assert.False(Help<AntimatterHelp>().IsSatisfied());

        Planet.Instance.Money = 5000;
        Build("Ion Cannon", 3, -1);
        Assert.True(Help<BunkerHelp>().IsTriggered());
        Assert.True(Help<IonHelp>().IsSatisfied());
        Do("click 3 -1");
        Assert.True(Help<StatHelp>().IsTriggered());
        // Researching Missiles and Antimatter over 8.1 s triggers the missile and power-up help
        // and satisfies the tech help.
        Do("press Research", "press Missiles", "press Start Research", "press Antimatter", "press Start Research", "run 8.1");
        Assert.True(Help<MissilesHelp>().IsTriggered());
        Assert.True(Help<PowerUpHelp>().IsTriggered());
        Assert.True(Help<TechHelp>().IsSatisfied());
        Do("key RightArrow", "key RightArrow", "run 12");
        Assert.True(Help<UpgradeHelp>().IsTriggered());
        Do("press Structures");
        Build("Bunker", 5, -1);
        Do("click 5 -1", "press Upgrade", "run 0.1");
        Assert.True(Help<UpgradeHelp>().IsSatisfied());
        Do("run 2");
        Assert.True(Help<GoodWorkHelp>().IsTriggered());
        // 90 population is low enough to trigger the low-population help.
        Planet.Instance.Population = 90;
        Assert.True(Help<LowPopHelp>().IsTriggered());
    }

    [Fact]
    public void TechHelpAndDelayedHelpWaitTheirTime()
    {
        Begin();
        TechHelp tech = HelpSystem.Instance.GetComponentsInChildren<TechHelp>().Single();
        DelayedHelp delayed = HelpSystem.Instance.GetComponentsInChildren<DelayedHelp>().Single();
        // A minimum time of 20 keeps DelayedHelp from triggering at the start, yet it has
        // triggered after two speed steps up and 7.5 s of play.
        delayed.minimumTime = 20;
        Assert.False(delayed.IsTriggered());
        Do("key RightArrow", "key RightArrow", "run 7.5");
        Assert.True(tech.IsTriggered());
        Assert.True(delayed.IsTriggered());
    }

    [Fact]
    public void HigherPriorityWinsAndEqualPrioritiesGoInRegistrationOrder()
    {
        // Marking welcome as seen lets the ion help show first.
        PlayerPrefs.SetInt("helpseen_welcome", 1);
        Load();
        Assert.Equal("ion", Dialog.HelpEvent.id);
        HelpSystem system = HelpSystem.Instance;
        HelpEvent first = system.GetComponentsInChildren<PowerUpHelp>().Single(), second = system.GetComponentsInChildren<MissilesHelp>().Single();
        // Power-up and missile help share a priority, so registration order decides between them.
        Assert.Equal(first.priority, second.priority);
        Do("press Dismiss", "run 1.5");
        Assert.Equal("antimatter", Dialog.HelpEvent.id);
        // After all prefs are cleared, welcome still shows ahead of the low-population help, even
        // at 50 population.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("helpseen_lowpop", 0);
        Engine.LoadScene("Mission1");
        Planet.Instance.Population = 50;
        Do("run 0.1");
        Assert.NotEqual("lowpop", Dialog.HelpEvent.id);
        Assert.Equal("welcome", Dialog.HelpEvent.id);
    }

    [Fact]
    public void OptionsPauseAndCloseRestartQuitOrReset()
    {
        Begin();
        Do("key RightArrow", "press Options");
        // Options pauses the game and blocks the grid, so the build attempt spends nothing. Close
        // restores the speed of 2 that the RightArrow press set earlier.
        Assert.Equal(0, Time.timeScale);
        Assert.False(Planet.Instance.planetGrid.interactive);
        float money = Planet.Instance.Money;
        Do("press Ion Cannon", "click 3 -1");
        Assert.False(Cell(3, -1).IsBuilding);
        Assert.Equal(money, Planet.Instance.Money);
        Do("press Close");
        Assert.Equal(2, Time.timeScale);
        Assert.True(Planet.Instance.planetGrid.interactive);
        Assert.True(One<OptionsDialog>() == null);

        Planet.Instance.Population = 123;
        // Restart reloads scene 1 with population back at 500.
        Do("press Options", "press Restart", "run 0.1");
        Assert.Equal(1, Application.loadedLevel);
        Assert.Equal(500, Planet.Instance.Population);

        PlayerPrefs.SetInt("m2_unlocked", 1);
        // Reset Progress deletes saved keys and returns to scene 0. Quit from a new mission
        // returns there too.
        Do("press Options", "press Reset Progress", "run 0.1");
        Assert.Equal(0, Application.loadedLevel);
        Assert.False(PlayerPrefs.HasKey("m2_unlocked"));
        Do("press First Contact", "press Begin", "run 2", "press Options", "press Quit", "run 0.1");
        Assert.Equal(0, Application.loadedLevel);
    }

    [Fact]
    public void EditorKeysWorkOnlyInTheEditor()
    {
        Begin();
        float population = Planet.Instance.Population, money = Planet.Instance.Money;
        // Outside the editor these keys change nothing, and the technology list keeps its 8
        // starting entries.
        Do("key Alpha3", "key Alpha4", "key Alpha1");
        Assert.Equal(population, Planet.Instance.Population, 0);
        Assert.Equal(8, GameUICanvas.Instance.technologyList.transform.childCount);

        // With isEditor set, the same three keys add 100 population, about 100 money and every
        // technology. Alpha8 wins the mission, and Escape in a fresh mission ends it as a loss.
        Application.isEditor = true;
        Do("key Alpha3", "key Alpha4", "key Alpha1");
        Assert.Equal(population + 100, Planet.Instance.Population, 0);
        Assert.InRange(Planet.Instance.Money, money + 100, money + 110);
        Assert.Equal(GameData.Instance.technologies.Count, GameUICanvas.Instance.technologyList.transform.childCount);
        Do("key Alpha8", "run 0.1");
        Assert.True(Mission.Instance.IsWon);

        Engine.LoadScene("Mission1");
        Do("run 0.1", "key Escape", "run 0.1");
        Assert.True(Mission.Instance.IsGameOver);
        Assert.False(Mission.Instance.IsWon);
    }

    [Fact]
    public void NotificationsFadeAndDisabledButtonsGreyTheirText()
    {
        Begin();
        Do("key RightArrow");
        Text notice = GameUICanvas.Instance.gameNotification.GetComponent<Text>();
        // The speed notice starts opaque and is half faded after 1.5 s.
        Assert.Equal(1, notice.color.a, 1);
        Do("run 1.5");
        Assert.Equal(1 - 0.5f, notice.color.a, 1);

        Build("Ion Cannon", 3, -1);
        // With no money the upgrade text turns grey, and it turns white again once 500 is
        // available.
        Planet.Instance.Money = 0;
        Do("click 3 -1", "run 0.1");
        Text upgrade = One<StructureInstanceDetails>().upgradeButton.GetComponentsInChildren<Text>()[0];
        // Converting through Color32 rounds grey to 8-bit channels before the comparison.
        Assert.Equal((Color)(Color32)Color.gray, upgrade.color);
        Planet.Instance.Money = 500;
        Do("run 0.1");
        Assert.Equal(Color.white, upgrade.color);
    }

    [Fact]
    public void LibraryHooksRun()
    {
        Begin();
        Assert.True(fiSettings.EmitWarnings);
        // Reading fiSettings checks that the FullInspector settings have the expected values.
        Assert.Equal("Assets/3rdParty/FullInspector2/", fiSettings.RootDirectory);

        Do("press Ion Cannon", "click 3 -1");
        // As soon as building starts, the stat is recorded under the plain name Ion Cannon with
        // 100 spent.
        Assert.Equal(100, StatsManager.Instance.GetWeaponStat("Ion Cannon").spent);

        GameObject trap = new GameObject("Trap");
        trap.AddComponent<TrapGridBuilder>();
        Gamelogic.Grids.FlatHexTileGridBuilder builder = trap.AddComponent<Gamelogic.Grids.FlatHexTileGridBuilder>();
        Assert.Empty(trap.GetComponentsInChildren<HexTileCell>());
        builder.cellPrefab = Planet.Instance.GetComponent<Gamelogic.Grids.FlatHexTileGridBuilder>().cellPrefab;
        builder.width = 2;
        builder.height = 2;
        // Awake is sent by hand after the builder's size and cell prefab are set. The log must
        // then hold the pointy-hex error, and the 2 by 2 size must still give four cells.
        builder.SendMessage("Awake");
        Assert.Contains("Error: You can only use this GridBuilder with pointy hex grids", Log);
        Assert.Equal(4, trap.GetComponentsInChildren<HexTileCell>().Length);
    }
}
