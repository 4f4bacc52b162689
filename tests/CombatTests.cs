/*
 * Plays short missions through the Play base class and checks enemy waves and enemy fire. Each
 * test calls Begin, with a mission name where one is given, and sets up the scene with Build,
 * Spawn or added components. Most then press RightArrow twice; the first test shows this gives a
 * 4.0x notice. The game is then advanced with Engine.Frame, Do("run …") or Until, and the tests
 * assert on notifications, health, shields, population and which objects still exist.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Enemy waves and the enemies' attack (jobs 16 and 17).</summary>
public class CombatTests : Play
{
    [Fact]
    public void WavesArriveInTurnDescendBrakeAndTheLastKillWins()
    {
        Begin();
        Build("Ion Cannon", 3, -1);
        Build("Ion Cannon", 5, -1);
        Build("Ion Cannon", 4, -1);
        Do("key RightArrow", "key RightArrow");
        var notices = new List<string>();
        Enemy watched = null;
        float lastY = float.MaxValue;
        bool descended = true;
        // Runs at most 3000 frames and stops early at game over. A notice is added only when it
        // differs from the last one kept, so the list holds each change of the text in order.
        for (int frame = 0; frame < 3000 && !Mission.Instance.IsGameOver; frame++)
        {
            Engine.Frame();
            string notice = GameUICanvas.Instance.gameNotification.Notification.text;
            if (notices.LastOrDefault() != notice) notices.Add(notice);
            // ReferenceEquals is used instead of == so a destroyed first enemy is not swapped for
            // a later one. The truth test on the next line then skips it.
            if (ReferenceEquals(watched, null) && EnemyManager.Instance.enemies.Count > 0) watched = EnemyManager.Instance.enemies[0];
            if (watched && watched.currentSpeed > 0)
            {
                // Only frames where the enemy moves count. lastY starts at float.MaxValue, so the
                // first sample always passes, but a y of 40 followed by 40.2 clears descended for
                // good.
                descended &= watched.transform.position.y <= lastY;
                lastY = watched.transform.position.y;
            }
        }
        Assert.Equal(new[] { "4.0x Speed", "4 Waves Left", "3 Waves Left", "2 Waves Left", "Last Wave" }, notices);
        Assert.True(descended);
        Assert.True(Mission.Instance.IsWon);
    }

    [Fact]
    public void EnemiesBrakeAboveThePlanetAndSpawnApart()
    {
        Begin();
        GameObject raider = Spawn("Raider", 0, 45);
        Enemy enemy = raider.GetComponent<Enemy>();
        Do("key RightArrow", "key RightArrow", "run 5");
        // After run 5 the raider must be stopped, with its first engine trail off, within
        // slowRange above the grid's top row.
        Assert.Equal(0, enemy.currentSpeed);
        Assert.False(enemy.engines[0].enableEmission);
        Assert.InRange(raider.transform.position.y, Planet.Instance.planetGrid.TopRowY, Planet.Instance.planetGrid.TopRowY + enemy.slowRange);
        Do("run 3");
        // Three more runs later the first wave must be out: two enemies more than 0.5 apart, each
        // with x from -15 to 15.
        Assert.Contains("Sending wave 0", Log);
        Enemy[] wave = EnemyManager.Instance.enemySpawn.GetComponentsInChildren<Enemy>();
        Assert.Equal(2, wave.Length);
        Assert.True(Vector3.Distance(wave[0].transform.position, wave[1].transform.position) > 0.5f);
        Assert.All(wave, e => Assert.InRange(e.transform.position.x, -15, 15));
    }

    [Fact]
    public void RaiderShotsDamageStructuresAndCostPopulation()
    {
        Begin();
        Build("Bunker", 3, -1);
        Structure bunker = Cell(3, -1).Structure;
        Spawn("Raider", -3, 45);
        float population = Planet.Instance.Population;
        Do("key RightArrow", "key RightArrow", "run 4");
        // Sums the health missing from every active structure. The shots must have removed at
        // least 8 in all, from any structure.
        Assert.True(Planet.Instance.structures.Where(s => s.gameObject.activeInHierarchy).Sum(s => s.GetComponent<Health>().maxHealth - s.GetComponent<Health>().CurrentHealth) >= 8);
        Assert.True(Planet.Instance.Population < population);
    }

    [Fact]
    public void ExterminatorMissilesCostPopulationOnly()
    {
        Begin();
        Spawn("Exterminator", 0, 45);
        float population = Planet.Instance.Population;
        Do("key RightArrow", "key RightArrow", "run 5");
        Assert.True(Planet.Instance.Population < population - 20);
        // The structures in these cells must still have exactly 500 and 200 health while
        // population fell by more than 20.
        Assert.Equal(500, Cell(4, -2).Structure.health.CurrentHealth);
        Assert.Equal(200, Cell(6, -3).Structure.health.CurrentHealth);
    }

    [Fact]
    public void CarriersLaunchFightersShieldsAbsorbAndCapitalShipsBurnAndExplode()
    {
        Begin("Exterminatus");
        Build("Ion Cannon", 4, -1);
        GameObject carrier = Spawn("Carrier", 0, 45);
        // At 4x a bolt can reach the bubble and the hull in one step; one stopped by the bubble ends there.
        Do("key RightArrow", "key RightArrow");
        Shields shields = carrier.GetComponentsInChildren<Shields>().Single();
        Health health = carrier.GetComponent<Health>();
        // With shields up, three forcefield hits must lower strength below 60 and leave the hull
        // at 400. Once strength is set to 0, bolts must reach the hull.
        Until(() => shields.forcefield.hits >= 3);
        Assert.True(shields.Strength < 60);
        Assert.Equal(400, health.CurrentHealth);
        shields.Strength = 0;
        Until(() => health.CurrentHealth < 400);
        Do("key LeftArrow", "key LeftArrow");

        // Waits for the first FadeProjectile. Then one to three fighters must exist, each
        // targeting an object with a Structure.
        Until(() => All<FadeProjectile>().Length > 0);
        Assert.InRange(All<Fighter>().Length, 1, 3);
        Assert.All(All<Fighter>(), f => Assert.NotNull(f.target.GetComponent<Structure>()));

        HullBurn burn = carrier.GetComponent<HullBurn>();
        // Damage of current health minus 160 leaves 160; for example, a hull at 380 takes 220.
        // That must start two hull burns within run 0.1.
        health.Damage(health.CurrentHealth - 160);
        Do("run 0.1");
        Assert.Equal(2, burn.hullBurns.Count(p => p.isPlaying));
        int explosions = All<Explosion>().Length;
        // Two lethal hits must add only one explosion. The carrier must still exist after run 1
        // and be gone after run 3 more.
        health.Damage(500);
        health.Damage(500);
        Assert.Equal(explosions + 1, All<Explosion>().Length);
        Do("run 1");
        Assert.True(carrier);
        Assert.NotEmpty(All<Explosion>());
        Do("run 3");
        Assert.False(carrier);
    }

    [Fact]
    public void FightersTurnTheShortWayToATargetOnEitherSide()
    {
        Begin("Exterminatus");
        GameObject fighter = Spawn("Carrier", 0, 60).GetComponent<FighterBay>().projectilePrefab;
        foreach (int side in new[] { -1, 1 })
        {
            // The raider sits level with the fighter, first at x = -10 and then at x = 10, with
            // its Enemy script disabled.
            GameObject target = Spawn("Raider", 10 * side, 30);
            target.GetComponent<Enemy>().enabled = false;
            Fighter f = ((GameObject)Object.Instantiate(fighter, new Vector3(0, 30, 0), Quaternion.identity)).GetComponent<Fighter>();
            // Launched as a bay launches it: facing down the screen, the target 80 to 100 degrees off.
            f.transform.LookAt(new Vector3(0.5f, 0, 0));
            f.target = target;
            Do("run 0.4");
            Assert.InRange(Vector3.Angle(f.transform.forward, target.transform.position - f.transform.position), 0, 5);
        }
    }

    [Fact]
    public void ShieldsOnTheTargetItselfStopTheShot()
    {
        Begin();
        Build("Ion Cannon", 4, -1);
        GameObject raider = Spawn("Raider", 0, 30);
        raider.GetComponent<Enemy>().enabled = false;
        // The shields are built on the raider itself, with maximum strength 1000 and the raider's
        // own Health. After two forcefield hits, that health must be exactly 60.
        Shields shields = raider.AddComponent<Shields>();
        shields.maxStrength = 1000;
        shields.forcefield = raider.AddComponent<Forcefield>();
        shields.health = raider.GetComponent<Health>();
        Until(() => shields.forcefield.hits >= 2);
        Assert.Equal(60, shields.health.CurrentHealth);
    }
}
