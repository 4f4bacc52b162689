/*
 * Checks the rules the mission scenes rest on: structure damage and its cost in population, weapon
 * salvo timing, player progress kept through PlayerPrefs, and neighbour queries on the hex planet
 * grid. Each test builds or spawns what it needs and reads results directly from components.
 */
using System.Collections.Generic;
using System.Linq;
using Gamelogic.Grids;
using UnityEngine;
using Xunit;

/// <summary>The rules the scenes rest on: damage, weapons, saved progress and the hex grid.</summary>
public class FoundationTests : Play
{
    [Fact]
    public void DamageCostsPopulationAndAKilledStructureLeavesAnEmptyCell()
    {
        Begin();
        Do("press Ion Cannon", "click 3 -1", "run 6");
        Structure ion = Cell(3, -1).Structure;
        Assert.IsType<IonCannon>(ion);
        float population = Planet.Instance.Population;

        // Damage returns the amount applied: the full 100 first, then only the 50 left. The cell
        // then holds an EmptyStructure, and the cannon object is gone by the next step.
        Assert.Equal(100, ion.health.Damage(100));
        Assert.True(Planet.Instance.Population < population);
        Assert.True(ion);
        Assert.Equal(50, ion.health.Damage(100));
        Assert.IsType<EmptyStructure>(Cell(3, -1).Structure);
        Do("run 0.1");
        Assert.False(ion);
    }

    [Fact]
    public void AWeaponSalvoHitsItsTargetThroughATrigger()
    {
        Begin();
        Do("press Ion Cannon", "click 4 -1", "run 6");
        GameObject target = Object.Instantiate(EnemyManager.Instance.waves[0].enemy, new Vector3(0, 25, 0), Quaternion.identity) as GameObject;
        Health health = target.GetComponent<Health>();
        var hits = new List<float>();
        // Steps frames until four hits land or 30 s pass, recording the time of each drop in
        // health.
        for (int hp = health.CurrentHealth; hits.Count < 4 && Time.time < 30; Engine.Frame())
        {
            if (health.CurrentHealth < hp) hits.Add(Time.time);
            hp = health.CurrentHealth;
        }
        Assert.Equal(60 - 4 * 12, health.CurrentHealth);
        // Shots come in pairs about 0.2 s apart, with roughly a second between pairs.
        Assert.InRange(hits[1] - hits[0], 0.1f, 0.3f);
        Assert.InRange(hits[2] - hits[1], 1f, 1.3f);
        Assert.InRange(hits[3] - hits[2], 0.1f, 0.3f);
        Assert.Equal(48, StatsManager.Instance.GetWeaponStat("Ion Cannon Level 1").damage);
    }

    [Fact]
    public void PlayerKeepsProgressAcrossARestart()
    {
        Do("run 0.1");
        Player.Instance.UnlockMission(GameData.Instance.missions[1]);
        // Save then Reload sends the unlock through stored prefs before the title scene reads it.
        PlayerPrefs.Save();
        PlayerPrefs.Reload();
        Engine.LoadScene("Title");
        Assert.True(Player.Instance.GetProgress("m2").unlocked);
    }

    [Fact]
    public void GridNeighboursAndRingsFollowHexDistance()
    {
        Begin();
        PlanetGrid grid = Planet.Instance.planetGrid;
        Assert.Equal(25, grid.GetComponentsInChildren<HexTileCell>().Length);
        Assert.Equal(6, grid.GetNeighbors(Cell(4, -1)).Count);
        // Cell (0,0) has two neighbours. Radius 2 around (4,-1) gives 15 cells, and 8 of them form
        // the ring at distance 2.
        Assert.Equal(2, grid.GetNeighbors(Cell(0, 0)).Count);
        Assert.Equal(15, grid.GetNeighbors(Cell(4, -1), 2).Count);
        List<HexTileCell> ring = grid.GetNeighborRing(Cell(4, -1), 2);
        Assert.Equal(8, ring.Count);
        Assert.All(ring, c => Assert.Equal(2, c.gridCoord.DistanceFrom(new FlatHexPoint(4, -1))));
        Assert.Equal(new FlatHexPoint(4, -1), grid.GetCellAt(Cell(4, -1).transform.position).gridCoord);
    }
}
