/*
 * Walks through the mission scene from its start: starting planet values, the economy tick, speed
 * steps, grid layout, building, cancelling, selling and upgrading, how stats combine, and
 * research. Tests drive the UI with press and click commands and set money or population directly
 * to create each precondition. They then read results from Planet, Mission, TechnologyManager and
 * the UI components. Entries reads every entry name of a named buy list, in display order, so list
 * contents and order can be compared.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The mission scene: start, economy, speed, grid, building and research (jobs 6 to 15).</summary>
public class MissionTests : Play
{
    static string[] Entries(string list)
    {
        // Passing true includes inactive lists and entries, so a list can be read while another
        // tab is showing.
        return One<GameUICanvas>().transform.GetComponentsInChildren<BuyableList>(true).Single(l => l.name == list)
            .GetComponentsInChildren<BuyableSelection>(true).Select(b => b.name.text).ToArray();
    }

    [Fact]
    public void MissionStartResetsThePlanetAndReportsTheStart()
    {
        // Waiting 1.6 s after Begin gives time for the start analytics event to be logged.
        Do("run 0.1", "press First Contact", "press Begin", "run 1.6");
        Assert.Equal(500, Planet.Instance.Population);
        Assert.Equal(350, Planet.Instance.Money);
        Assert.Equal(1, Mission.Instance.SpeedIndex);
        Assert.Contains("Analytics event 'Start Mission': mission_name=First Contact, release_number=1", Log);
        // Turning help off and dismissing the dialog leaves the time scale at 1.
        Do("run 0.5", "toggle Help", "press Dismiss");
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void ThePlanetTicksGrowthAndIncome()
    {
        Begin();
        Build("Economic Center", 5, -1);
        float money = Planet.Instance.Money, population = Planet.Instance.Population;
        // The expected population after one tick is computed from the current value before the
        // tick happens.
        float grown = population + Planet.Instance.GetPopulationGrowth(population);
        while (Planet.Instance.Money == money) Engine.Frame();
        Assert.Equal(grown, Planet.Instance.Population, 3);
        // Income is 1% of the grown population plus the fixed sum 1 + 3 + 1 + 2 = 7. For example,
        // 505 population gives 5.05 + 7.
        Assert.Equal(money + grown * 0.01f + 1 + 3 + 1 + 2, Planet.Instance.Money, 3);
        Do("run 0.1");
        // The labels round to whole numbers, with the M and $…B formats.
        Assert.Equal(Planet.Instance.Population.ToString("F0") + " M", Text("Population"));
        Assert.Equal("$" + Planet.Instance.Money.ToString("F0") + " B", Text("Money"));

        PlanetStats stats = One<PlanetStats>();
        Assert.False(stats.lowPopAlarm.isPlaying);
        // 100 population starts the low-population alarm, and the population text keeps changing
        // colour from frame to frame.
        Planet.Instance.Population = 100;
        Do("run 0.1");
        Assert.True(stats.lowPopAlarm.isPlaying);
        Color flash = stats.populationField.color;
        Assert.NotEqual(Color.white, flash);
        Engine.Frame();
        Assert.NotEqual(flash, stats.populationField.color);
    }

    [Fact]
    public void ArrowsAndButtonsStepThroughTheSpeedsAndPauseKeepsTheSpeed()
    {
        Begin();
        Do("key RightArrow");
        Assert.Equal(2, Time.timeScale);
        Assert.Equal("2.0x Speed", Text("GameNotification"));
        // From 2, two >> presses reach 4. Four steps down from 4 reach 0.5, the lowest speed at
        // index 0.
        Do("press >>", "press >>");
        Assert.Equal(4, Time.timeScale);
        Do("key LeftArrow", "press <<", "press <<", "press <<");
        Assert.Equal(0.5f, Time.timeScale);
        Assert.Equal(0, Mission.Instance.SpeedIndex);
        // Options pauses to 0, and Close restores the chosen 0.5.
        Do("press Options");
        Assert.Equal(0, Time.timeScale);
        Do("press Close");
        Assert.Equal(0.5f, Time.timeScale);
    }

    [Fact]
    public void TheGridHoldsTheStartingStructuresAndHidesCells()
    {
        Begin();
        Assert.IsType<EconomicCenter>(Cell(4, -2).Structure);
        Assert.Equal("Colony", Cell(6, -3).Structure.tag);
        Assert.IsType<TerrainStructure>(Cell(2, -1).Structure);
        Assert.IsType<EmptyStructure>(Cell(5, -1).Structure);
        // Cells outside the playable shape are inactive.
        Assert.False(Cell(0, 2).gameObject.activeSelf);
        Assert.False(Cell(8, -2).gameObject.activeSelf);
        Assert.True(Cell(1, 0).gameObject.activeSelf);
        // TopRowY equals the highest cell, counting inactive ones too.
        float top = Planet.Instance.planetGrid.GetComponentsInChildren<HexTileCell>(true).Max(c => c.transform.position.y);
        Assert.Equal(top, Planet.Instance.planetGrid.TopRowY);
    }

    [Fact]
    public void TheBuildListIsSortedTintedAndChoosesWhatToBuild()
    {
        Begin();
        Assert.Equal(new[] { "Bunker", "Economic Center", "Ion Cannon", "Repair Center", "Turbo Accelerator" }, Entries("StructureList"));
        // With 110 money, the ion cannon's cost of 100 shows green and the Turbo Accelerator's
        // cost shows red.
        Planet.Instance.Money = 110;
        Do("press Ion Cannon");
        BuyableSelection ion = Program.Find<BuyableSelection>("Ion Cannon").Single();
        Assert.Equal(Color.green, ion.cost.color);
        Assert.Equal(Color.red, Program.Find<BuyableSelection>("Turbo Accelerator").Single().cost.color);
        Assert.Equal("Ion Cannon", GameUICanvas.Instance.BuildChoice.GetComponent<Structure>().itemName);
        Assert.Equal("Ion Cannon : $100 M", One<StructurePrefabDetails>().nameField.text);

        // Switching to Research hides the structure entries, and Structures shows them again.
        Do("press Research");
        Assert.False(ion.gameObject.activeInHierarchy);
        Assert.Contains("Missiles", Entries("TechnologyList"));
        Do("press Structures");
        Assert.True(ion.gameObject.activeInHierarchy);
    }

    [Fact]
    public void ClickingAnEmptyCellBuildsTheChoiceForItsCost()
    {
        Begin();
        float money = Planet.Instance.Money;
        Do("press Ion Cannon", "click 3 -1");
        // Building deducts the 100 at once.
        Assert.Equal(money - 100, Planet.Instance.Money, 0);
        Assert.True(Cell(3, -1).IsBuilding);
        Do("run 2");
        // After 2 s the build shows 39 or 40 percent complete.
        Assert.Matches("^(39|40)% Complete$", One<ConstructionDetails>().status.text);
        money = Planet.Instance.Money;
        // Cancel refunds the 100, plus at most 10 of income, and resets the cell image to white.
        Do("press Cancel");
        Assert.False(Cell(3, -1).IsBuilding);
        Assert.Equal(Color.white, Cell(3, -1).structureImage.color);
        Assert.InRange(Planet.Instance.Money, money + 100, money + 110);

        // With 50, below the cost, a click builds nothing and takes no money.
        Planet.Instance.Money = 50;
        Do("click 3 -1");
        Assert.False(Cell(3, -1).IsBuilding);
        Assert.Equal(50, Planet.Instance.Money, 0);

        Planet.Instance.Money = 500;
        // BUILD_BOOST of 100 lets the build finish within 2.6 s; the first 1.1 s lets the cached
        // stat refresh.
        Planet.Instance.AdjustBaseStat(Stat.BUILD_BOOST, 100);
        Do("run 1.1", "click 3 -1", "run 2.6");
        Assert.IsType<IonCannon>(Cell(3, -1).Structure);
        // totalCost records the build price of 100.
        Assert.Equal(100, Cell(3, -1).Structure.totalCost);
        Assert.Contains(Cell(3, -1).Structure, Planet.Instance.structures);
    }

    [Fact]
    public void InspectingACellShowsItsDetailsStatsAndRings()
    {
        Begin();
        Build("Ion Cannon", 3, -1);
        Do("click 3 -1");
        StructureInstanceDetails details = One<StructureInstanceDetails>();
        Assert.Equal("Ion Cannon 1", details.currentName.text);
        // Level 1 has range 28 and the upgrade preview shows 31.
        Assert.Equal("Range: 28.0", details.currentStatsContainer.GetComponentsInChildren<WeaponStats>().Single().range.text);
        Assert.Equal("Range: 31.0", details.upgradeStatsContainer.GetComponentsInChildren<WeaponStats>().Single().range.text);
        Assert.Equal("Upgrade: $150 M", details.upgradePrice.text);
        Assert.StartsWith("Pop Defense: 1\nRange: 28", Cell(3, -1).statSummary.text);
        Assert.True(Cell(3, -1).statSummary.gameObject.activeSelf);
        GameObject ring = Planet.Instance.planetGrid.rangeRingInstance;
        Assert.True(ring.activeSelf);
        // The range ring is scaled to 56 in x and y, twice the range of 28.
        Assert.Equal(new Vector3(56, 56, 1), ring.transform.localScale);

        Build("Bunker", 6, -2);
        Do("click 6 -2");
        Assert.False(ring.activeSelf);
        // Selecting a bunker hides the range ring and shows its defence bonus on nearby cells: +2
        // on (6,-3), +1 on (4,-2), and none on (3,-1).
        Assert.Equal("Blue cells: +2 Pop Defense", details.currentStatsContainer.GetComponentsInChildren<BunkerStats>().Single().defense1.text);
        Assert.Equal("+2", Cell(6, -3).bonusStat.text);
        Assert.True(Cell(6, -3).bonusStat.gameObject.activeSelf);
        Assert.Equal("+1", Cell(4, -2).bonusStat.text);
        Assert.False(Cell(3, -1).bonusStat.gameObject.activeSelf);

        // Clicking a terrain cell opens the terrain details.
        Do("click 2 -1");
        Assert.True(One<TerrainDetails>().gameObject.activeSelf);
        Assert.Equal("Mountain", One<TerrainDetails>().name.text);
    }

    [Fact]
    public void SellPaysByHealthAndUpgradeNeedsMoneyAndNoBuild()
    {
        Begin();
        Build("Ion Cannon", 3, -1);
        Do("click 3 -1");
        Cell(3, -1).Structure.health.Damage(75);
        float money = Planet.Instance.Money;
        // After 75 damage the sale returns 47 and leaves an empty cell.
        Do("press Sell");
        Assert.Equal(money + 47, Planet.Instance.Money, 0);
        Assert.IsType<EmptyStructure>(Cell(3, -1).Structure);

        Build("Ion Cannon", 3, -1);
        Cell(3, -1).Structure.health.Damage(30);
        Planet.Instance.Money = 100;
        // With 100, below the upgrade price of 150, Upgrade does nothing. At 400 it starts and
        // leaves 250.
        Do("click 3 -1", "press Upgrade");
        Assert.False(Cell(3, -1).IsBuilding);
        Planet.Instance.Money = 400;
        int totalCost = Cell(3, -1).Structure.totalCost;
        Do("run 0.1", "press Upgrade");
        Assert.True(Cell(3, -1).IsUpgrading);
        Assert.Equal(250, Planet.Instance.Money, 0);
        Do("run 0.1");
        // The upgrade button stays disabled while the upgrade runs.
        Assert.False(One<StructureInstanceDetails>().upgradeButton.interactable);
        while (Cell(3, -1).IsBuilding) Engine.Frame();
        Assert.Equal(2, Cell(3, -1).Structure.level);
        Assert.Equal(totalCost + 150, Cell(3, -1).Structure.totalCost);
        Do("run 0.1");
        Assert.Equal(190, Cell(3, -1).Structure.health.CurrentHealth);
    }

    [Fact]
    public void StatsAddBaseValuesNeighbourBonusesAndRepairs()
    {
        Begin();
        Build("Bunker", 3, -1);
        Build("Repair Center", 5, -2);
        Build("Turbo Accelerator", 6, -2);
        Build("Ion Cannon", 5, -1);
        Do("run 1.1");
        Planet planet = Planet.Instance;
        // The bunker gives 2 to its own cell and to the neighbouring (2,0), on top of the 1 that
        // (5,-1) also has.
        Assert.Equal(2 + 1, planet.GetStatValue(Stat.POPULATION_DEFENSE, Cell(3, -1)));
        Assert.Equal(2 + 1, planet.GetStatValue(Stat.POPULATION_DEFENSE, Cell(2, 0)));
        Assert.Equal(1, planet.GetStatValue(Stat.POPULATION_DEFENSE, Cell(5, -1)));
        // The repair center gives repair rate 2 and the turbo accelerator gives speed 30. The fire
        // rate therefore becomes 1 × 1.3.
        Assert.Equal(2, planet.GetStatValue(Stat.REPAIR_RATE, Cell(5, -1)));
        Assert.Equal(30, planet.GetStatValue(Stat.SPEED, Cell(5, -1)));
        Weapon ion = Cell(5, -1).Structure.Weapon;
        Assert.Equal(1.3f, ion.FireRate, 3);
        Assert.Equal(28, ion.Range, 3);

        Health health = Cell(5, -1).Structure.health;
        health.Damage(20);
        Do("run 1.05");
        // The 20 damage is partly restored by repair, giving 132 after 1.05 s.
        Assert.Equal(132, health.CurrentHealth);

        float population = planet.Population;
        Cell(3, -1).Structure.PopulationDamage(100);
        // Population damage is scaled by a factor that runs from 0.25 when the planet is empty to
        // 1 at maxPopulation, then by 0.9 per defence point. At defence 3 that is 0.729, so 100
        // damage at full population costs 72.9.
        float scale = Mathf.Lerp(0.25f, 1, population / planet.maxPopulation);
        Assert.Equal(population - 100 * scale * Mathf.Pow(0.9f, 3), planet.Population, 2);
    }

    [Fact]
    public void StatValuesComeFromPowerUpsAndAreCached()
    {
        Begin();
        Build("Ion Cannon", 5, -1);
        Do("run 1.1");
        Structure ion = Cell(5, -1).Structure;
        Assert.Equal(0, Planet.Instance.GetStatValue(Stat.SPEED, ion.cell));
        TurboPowerUp turbo = new GameObject("Turbo").AddComponent<TurboPowerUp>();
        turbo.speedBonus = 100;
        ion.powerUps.Add(turbo);
        Planet.Instance.AdjustBaseStat(Stat.SPEED, 10);
        // Right after the change, the cached value is still 0. After 1.1 s, base 10 plus Turbo's
        // 100 gives 110, and fire rate 1 × 2.1.
        Assert.Equal(0, Planet.Instance.GetStatValue(Stat.SPEED, ion.cell));
        Do("run 1.1");
        Assert.Equal(110, Planet.Instance.GetStatValue(Stat.SPEED, ion.cell));
        Assert.Equal(2.1f, ion.Weapon.FireRate, 3);
    }

    [Fact]
    public void ResearchTakesMoneyShowsProgressAndUnlocks()
    {
        Begin();
        Planet.Instance.Money = 2000;
        Do("press Research", "press Rapid Construction");
        ResearchDetails details = One<ResearchDetails>();
        Assert.Equal("Rapid Construction : $60 M", details.nameField.text);
        Assert.True(details.button.interactable);
        Do("press Start Research", "run 2");
        // After 2 s, money is between 1940 and 1990, and the button stays disabled while the
        // research runs.
        Assert.InRange(Planet.Instance.Money, 1940, 1990);
        Assert.False(details.button.interactable);
        Assert.Matches("^Rapid Construction (39|40)%$", details.nameField.text);
        Assert.Matches("^(39|40) %$", Program.Find<TechBuyableSelection>("Rapid Construction").Single().cost.text);
        // The remaining techs are queued. 9 s later all are finished, giving build boost 50, range
        // 20, repair 2 and 0.02 money per pop.
        foreach (string tech in new[] { "Radar Tech", "Missiles", "Antimatter", "Advanced Economy", "Repair Drones" })
        {
            Do("press " + tech, "press Start Research");
        }
        Do("run 9");
        Assert.Equal("Repair Drones - Complete", details.nameField.text);
        Assert.Equal("Done", Program.Find<TechBuyableSelection>("Rapid Construction").Single().cost.text);
        Assert.Equal(50, Planet.Instance.baseStatValues[Stat.BUILD_BOOST]);
        Assert.Equal(20, Planet.Instance.baseStatValues[Stat.FIRE_RANGE]);
        Assert.Equal(2, Planet.Instance.baseStatValues[Stat.REPAIR_RATE]);
        Assert.Equal(0.02f, Planet.Instance.moneyPerPop, 4);
        Assert.Contains("Radar", Entries("StructureList"));
        Assert.Contains("Missile Complex", Entries("StructureList"));
        Assert.Contains("Missile Retargeting", Entries("TechnologyList"));
        Assert.Contains("Nanobots", Entries("TechnologyList"));
        // Exactly one power-up button exists after these researches.
        Assert.Single(One<PowerUpList>().GetComponentsInChildren<PowerUpButton>());
        Assert.True(TechnologyManager.Instance.HasTechnology("Missiles"));

        Do("press Missile Retargeting", "press Start Research", "run 7");
        Assert.True(TechnologyManager.Instance.HasTechnology("Missile Retargeting"));
        Do("press Structures");
        Build("Radar", 3, -1);
        Do("click 3 -1");
        Assert.Equal("Blue cells: +25% range", One<StructureInstanceDetails>().currentStatsContainer.GetComponentsInChildren<RadarStats>().Single().defense1.text);
    }

    [Fact]
    public void OverclockingRaisesTheBaseSpeed()
    {
        // The saved overclocking key makes Overclocking researchable; finishing it sets the base
        // speed to 25 and lists Turbo.
        PlayerPrefs.SetInt("tech_overclocking", 1);
        Begin();
        Do("press Research", "press Overclocking", "press Start Research", "run 6.1");
        Assert.Equal(25, Planet.Instance.baseStatValues[Stat.SPEED]);
        Assert.Contains("Turbo", Entries("TechnologyList"));
    }

    [Fact]
    public void TechnologyManagerRefusesStartedUnaffordableAndMissingResearch()
    {
        Begin();
        TechnologyManager manager = TechnologyManager.Instance;
        GameObject missiles = GameData.Instance.technologies.Single(t => t.itemName == "Missiles").gameObject;
        // Null is refused. 99 cannot afford Missiles but 100 can, and once started it cannot be
        // started again and is not owned yet.
        Assert.False(manager.CanResearch(null));
        Planet.Instance.Money = 99;
        Assert.False(manager.CanResearch(missiles));
        Planet.Instance.Money = 100;
        Assert.True(manager.CanResearch(missiles));
        manager.StartResearch(missiles);
        Assert.False(manager.CanResearch(missiles));
        Assert.False(manager.HasTechnology("Missiles"));
    }

    [Fact]
    public void SellPriceScalesCostByHealth()
    {
        Begin();
        Build("Bunker", 3, -1);
        Structure bunker = Cell(3, -1).Structure;
        // A bunker sells for 76 at full health and 38 after 125 damage, while an empty cell sells
        // for 0.
        Assert.Equal(76, bunker.SellPrice);
        bunker.health.Damage(125);
        Assert.Equal(38, bunker.SellPrice);
        Assert.Equal(0, Cell(5, -1).Structure.SellPrice);
    }

    [Fact]
    public void BuyableListKeepsEntriesInNameOrderWithoutDuplicates()
    {
        Begin();
        BuyableList list = GameUICanvas.Instance.structureList;
        list.AddEntry(GameData.Instance.technologies[0]);
        // The technology is added. The starting structure is already listed, so it is refused with
        // an Already entry log, giving 6 entries.
        list.AddEntry(Player.Instance.startingStructures[0]);
        Assert.Contains("Already entry", Log);
        Assert.Equal(6, list.transform.childCount);
        string[] names = Entries("StructureList");
        // Ordinal order compares names by character code, and the entries must already be in that
        // order.
        Assert.Equal(names.OrderBy(n => n, System.StringComparer.Ordinal), names);
    }
}
