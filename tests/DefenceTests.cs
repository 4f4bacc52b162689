/*
 * Drives a full mission through the shared Play helpers (Begin, Build, Spawn, Do, Until) and
 * checks defence weapons, power-ups, end-of-mission scoring and visual effects by reading live
 * components. Each test sets up its own mission. Where a test needs a precondition, it sets money,
 * population or saved PlayerPrefs keys directly. It then advances play with run, key, press and
 * clickat commands and reads results from StatsManager, Planet, Mission or the affected objects.
 * Research must be called before anything gated behind a technology is built or used.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Defence, power-ups, the end of a mission and effects (jobs 18, 19, 21, 24), and their rules.</summary>
public class DefenceTests : Play
{
    /// <summary>
    /// Sets money to 5000 so every listed tech is affordable, then queues each one by pressing its
    /// entry and Start Research. It waits until TechnologyManager owns every tech, then presses
    /// Structures so the build list is showing again for later Build calls.
    /// </summary>
    void Research(params string[] techs)
    {
        Planet.Instance.Money = 5000;
        Do("press Research");
        foreach (string tech in techs) Do("press " + tech, "press Start Research");
        // All with the method group means the wait ends only when every named tech is finished,
        // not just the last one queued.
        Until(() => techs.All(TechnologyManager.Instance.HasTechnology));
        Do("press Structures");
    }

    [Fact]
    public void MissileComplexesFireTrackingMissilesThatRetargetOnceResearched()
    {
        Begin();
        Research("Missiles");
        Build("Missile Complex", 4, -1);
        Spawn("Raider", 0, 45);
        // Takes the first missile launched before the retargeting research, so it must not be
        // retargetable.
        Until(() => All<Missile>().Length > 0);
        Missile missile = All<Missile>()[0];
        Assert.False(missile.retargetable);
        Do("run 2");
        WeaponStat stat = StatsManager.Instance.GetWeaponStat("Missile Complex Level 1");
        Assert.Equal(180, stat.spent);
        Assert.True(stat.damage > 0);
        // The dps must lie between damage over seconds plus one and damage over seconds minus one,
        // which allows a second of slack in the measured time. For example, 40 damage over 9
        // seconds gives a range of 4 to 5.
        Assert.InRange(stat.dps, stat.damage / (stat.seconds + 1), stat.damage / (stat.seconds - 1));
        // Efficiency is dps per unit spent, compared to five decimal places.
        Assert.Equal(stat.dps / stat.spent, stat.efficiency, 5);

        Research("Missile Retargeting");
        // The wait needs a retargetable missile with a live target and at least two living
        // enemies, so that there is another enemy to switch to. The e => e lambda counts only
        // enemies not yet destroyed.
        Until(() => All<Missile>().Any(m => m.retargetable && m.target) && EnemyManager.Instance.enemies.Count(e => e) > 1, 40);
        missile = All<Missile>().First(m => m.retargetable && m.target);
        GameObject target = missile.target;
        // Destroying the current target and stepping 0.1 s checks that the missile takes a new,
        // different target instead of keeping an empty one.
        Object.Destroy(target);
        Do("run 0.1");
        Assert.NotNull(missile.target);
        Assert.NotEqual(target, missile.target);
    }

    [Fact]
    public void LasersShootDownEnemyMissiles()
    {
        Begin();
        Research("Point Defense");
        Build("Laser", 4, -1);
        Spawn("Exterminator", 0, 50);
        // Two RightArrow presses raise the game speed twice, which brings the Exterminator into
        // range sooner.
        Do("key RightArrow", "key RightArrow");
        Until(() => All<LaserBeam>().Length > 0);
        LaserBeam beam = All<LaserBeam>()[0];
        // By the time a beam exists, a laser must already have claimed at least one enemy missile
        // through its laserTarget flag.
        Assert.Contains(All<ExterminatorMissile>(), m => m.laserTarget);
        // Two frames let the beam's LineRenderer update its end points before they are measured.
        Engine.Frame();
        Engine.Frame();
        LineRenderer line = beam.GetComponent<LineRenderer>();
        // The beam length must be at least 1 and no more than maxLength, with 0.01 of float slack.
        Assert.InRange(Vector3.Distance(line.positions[0], line.positions[1]), 1, beam.maxLength + 0.01f);
        // Shooting down missiles records no damage on the laser's weapon stat.
        Assert.True(StatsManager.Instance.GetWeaponStat("Laser Level 1").damage == 0);
    }

    [Fact]
    public void ShipsDieInExplosionsAndIonStatsAreKept()
    {
        Begin();
        Build("Ion Cannon", 4, -1);
        GameObject raider = Spawn("Raider", 0, 30);
        Do("key RightArrow", "key RightArrow");
        Until(() => raider.GetComponent<Health>().CurrentHealth == 0);
        Explosion explosion = All<Explosion>().Last();
        float light = explosion.GetComponent<Light>().intensity;
        Engine.Frame();
        // The explosion's light intensity must drop from one frame to the next.
        Assert.True(explosion.GetComponent<Light>().intensity < light);
        // The raider object survives the frame it dies in, is gone 0.3 s later, and its explosion
        // is gone within another second.
        Assert.True(raider);
        Do("run 0.3");
        Assert.False(raider);
        Do("run 1");
        Assert.False(explosion);
        // 60 is the raider's full health, which is five ion hits of 12.
        Assert.Equal(60, StatsManager.Instance.GetWeaponStat("Ion Cannon Level 1").damage);
        // Only the fixed level-1 stats are matched, because Real DPS depends on timing.
        Assert.StartsWith("Pop Defense: 0\nRange: 28\nDamage: 12\nFire Rate: 1\nReal DPS: ", Cell(4, -1).Structure.StatSummary);
    }

    [Fact]
    public void PowerUpsChargeCostAndActOnWhatIsClicked()
    {
        // Saving tech_overclocking before Begin makes Overclocking researchable; the win test
        // shows this key is the one a victory saves.
        PlayerPrefs.SetInt("tech_overclocking", 1);
        Begin();
        Build("Ion Cannon", 4, -1);
        Research("Antimatter", "Repair Drones", "Overclocking", "Planetary Shields");
        Research("Nanobots", "Turbo");
        PowerUpButton[] buttons = All<PowerUpButton>();
        // Four of the six researched techs give buttons, and every button starts fully charged.
        Assert.Equal(4, buttons.Length);
        Assert.All(buttons, b => Assert.Equal(1, b.chargeImage.fillAmount));
        PowerUp antimatter = buttons.Select(b => b.PowerUp).Single(p => p is AntimatterPowerUp);

        GameObject raider = Spawn("Raider", 0, 40);
        // Buttons are pressed by clone name plus a one-based position, so the zero-based index
        // from FindIndex is shifted by one.
        Do("press PowerUpButton(Clone) " + (System.Array.FindIndex(buttons, b => b.PowerUp == antimatter) + 1));
        Assert.True(antimatter.IsSelecting);
        Assert.Equal("Antimatter", One<PowerUpDetails>().nameField.text);
        Assert.True(One<PowerUpDetails>().activationText.gameObject.activeSelf);
        float money = Planet.Instance.Money;
        // The click uses the same coordinates the raider was spawned at.
        Do("run 0.2", "clickat 0 40");
        // One antimatter use costs 50.
        Assert.Equal(money - 50, Planet.Instance.Money, 0);
        Assert.Single(All<AntimatterBomb>());
        Do("run 3");
        // The raider has either been destroyed or dropped below its 60 health.
        Assert.True(!raider || raider.GetComponent<Health>().CurrentHealth < 60);
        Assert.True(StatsManager.Instance.GetWeaponStat("Antimatter").damage > 0);
        // Firing drains the charge below 20% and makes the button non-interactable while it
        // recharges.
        Assert.True(antimatter.ChargePercent < 0.2f);
        Assert.False(buttons.Single(b => b.PowerUp == antimatter).GetComponent<Button>().interactable);

        // If the raider is still alive, it is finished off so it does not affect the later steps.
        if (raider) raider.GetComponent<Health>().Damage(100);
        Do("run 1.5");
        PowerUp nanobot = buttons.Select(b => b.PowerUp).Single(p => p is NanobotPowerUp);
        money = Planet.Instance.Money;
        nanobot.Trigger();
        // Clicking 30 60 uses no charge and ends the selection. Money may rise only by income, at
        // most 15.
        Do("run 0.2", "clickat 30 60");
        Assert.False(nanobot.IsSelecting);
        Assert.Equal(1, nanobot.ChargePercent);
        Assert.InRange(Planet.Instance.Money, money, money + 15);
        Health ion = Cell(4, -1).Structure.health;
        // The cannon's health is halved, and a nanobot use at 0 7 must then restore 50 to 70
        // points over two seconds.
        ion.Damage(ion.CurrentHealth / 2);
        int damaged = ion.CurrentHealth;
        nanobot.Trigger();
        Do("run 0.2", "clickat 0 7", "run 2");
        Assert.InRange(ion.CurrentHealth, damaged + 50, damaged + 70);

        PowerUp turbo = buttons.Select(b => b.PowerUp).Single(p => p is TurboPowerUp);
        turbo.Trigger();
        Do("run 0.2", "clickat 0 7", "run 1.1");
        Assert.Contains(turbo, Cell(4, -1).Structure.powerUps);
        // While Turbo is attached, the cell's speed stat is 125.
        Assert.Equal(125, Planet.Instance.GetStatValue(Stat.SPEED, Cell(4, -1)));
        Do("run 10");
        // Ten seconds later the Turbo has expired and is no longer in the structure's power-up
        // list.
        Assert.DoesNotContain(turbo, Cell(4, -1).Structure.powerUps);

        string shields = "press PowerUpButton(Clone) " + (System.Array.FindIndex(buttons, b => b.PowerUp is ShieldsPowerUp) + 1);
        money = Planet.Instance.Money;
        // Two presses of the shields button turn the shields on with no map click. They cost 30 to
        // 40 and start with 9 to 10 seconds of lifetime.
        Do(shields, shields);
        Assert.True(Planet.Instance.planetShields.Active);
        Assert.InRange(Planet.Instance.planetShields.lifetime, 9, 10);
        Assert.InRange(Planet.Instance.Money, money - 40, money - 30);
        Spawn("Raider", 0, 40);
        float population = Planet.Instance.Population;
        Do("run 8");
        Assert.True(Planet.Instance.planetShields.GetComponent<Forcefield>().hits > 0);
        // The raider's shots hit the forcefield, so population must not fall.
        Assert.True(Planet.Instance.Population >= population);
    }

    [Fact]
    public void AWinScoresStarsSavesProgressAndReturnsToAnUnlockedTitle()
    {
        Begin();
        // 350 population earns two stars, so the third star is grey.
        Planet.Instance.Population = 350;
        Mission.Instance.GameOver(true);
        GameOver dialog = One<GameOver>();
        Assert.Equal(2, Mission.Instance.stars);
        Assert.Equal("Victory", dialog.title.text);
        Assert.Equal("You've unlocked rewards!\nMission Exterminatus is open.\nResearch unlocked: Overclocking.", dialog.rewardText.text);
        Assert.Equal(new[] { Color.white, Color.white, Color.gray }, dialog.stars.Select(s => s.color));
        // Victory saves the star count under m1_stars and the Overclocking unlock under
        // tech_overclocking.
        Assert.Equal(2, PlayerPrefs.GetInt("m1_stars"));
        Assert.Equal(1, PlayerPrefs.GetInt("tech_overclocking"));
        // Three firework rockets launch at once.
        Assert.Equal(3, All<FireworkRocket>().Length);
        Do("run 1.2");
        Assert.NotEmpty(All<Firework>());
        // The dialog stays transparent at 1.2 s while the fireworks play, and is visible again by
        // 7.2 s.
        Assert.Equal(0, dialog.GetComponent<CanvasGroup>().alpha);
        Do("run 6");
        Assert.True(dialog.GetComponent<CanvasGroup>().alpha > 0);

        Do("press New Game", "run 0.1");
        // New Game loads scene 0, the title. There the second mission is unlocked and the first
        // mission shows its second star lit.
        Assert.Equal(0, Application.loadedLevel);
        MissionSelection second = All<MissionSelection>().Single(m => m.nameText.text == "Exterminatus");
        Assert.False(second.lockIcon.gameObject.activeSelf);
        Assert.Equal(Color.white, All<MissionSelection>().Single(m => m.nameText.text == "First Contact").stars[1].color);
    }

    [Fact]
    public void AnEmptyPlanetLosesAndOnlyTheNextObjectiveIsShown()
    {
        Begin();
        // Zero population ends the mission as a loss on the next step.
        Planet.Instance.Population = 0;
        Do("run 0.1");
        GameOver dialog = One<GameOver>();
        Assert.False(Mission.Instance.IsWon);
        Assert.Equal("Defeat", dialog.title.text);
        Assert.Equal("Next reward:\nWin the mission", dialog.rewardText.text);
        // The log records the outcome, and a defeat saves no star count.
        Assert.Contains("win=False, population=0", Log);
        Assert.False(PlayerPrefs.HasKey("m1_stars"));
    }

    [Fact]
    public void TheEpicObjectiveNeedsThreeStarsAndGivesEveryTech()
    {
        Begin("Exterminatus");
        // In Exterminatus the technology list starts with every technology.
        Assert.Equal(GameData.Instance.technologies.Count, GameUICanvas.Instance.technologyList.transform.childCount);
        // 460 population earns three stars, which also completes the epic objective saved under
        // m2_epic_complete.
        Planet.Instance.Population = 460;
        Mission.Instance.GameOver(true);
        Assert.Equal("You've unlocked a reward:\nYou are a legend.", One<GameOver>().rewardText.text);
        Assert.Equal(1, PlayerPrefs.GetInt("m2_epic_complete"));
    }

    [Fact]
    public void SaveProgressSkipsObjectivesCompletedEarlier()
    {
        // With the win objective already marked complete, only the research unlock is reported,
        // while the stars still reach 3.
        PlayerPrefs.SetInt("m1_win_complete", 1);
        Begin();
        Planet.Instance.Population = 460;
        Mission.Instance.GameOver(true);
        Assert.Equal("You've unlocked a reward:\nResearch unlocked: Overclocking.", One<GameOver>().rewardText.text);
        Assert.Equal(3, PlayerPrefs.GetInt("m1_stars"));
    }

    [Fact]
    public void TargetsAreScoredByValueRangeAndDefence()
    {
        Begin();
        Build("Ion Cannon", 4, -1);
        Build("Bunker", 5, -1);
        // 1.1 s lets the cached stat values refresh before defence is read.
        Do("run 1.1");
        Structure ion = Cell(4, -1).Structure, capitol = Cell(4, -2).Structure;
        GameObject raider = Spawn("Raider", 0, 27.46f), exterminator = Spawn("Exterminator", 0, 27.46f);
        Do("run 0.1");
        Weapon gun = raider.GetComponent<Weapon>();
        int defence = Planet.Instance.GetStatValue(Stat.POPULATION_DEFENSE, ion.cell);
        float d = Vector3.Distance(raider.transform.position, ion.transform.position);
        // The expected score is tactical value plus 10 × 0.9^defence, times a factor that goes
        // linearly from 1 at zero distance to 0.5 at weapon range. For example, defence 1 adds 9,
        // and at half range the sum is multiplied by 0.75.
        float expected = (ion.TacticalValue + Mathf.Pow(0.9f, defence) * 10) * Mathf.Lerp(1, 0.5f, d / gun.Range);
        Assert.Equal(expected, raider.GetComponent<Enemy>().EvaluateTarget(ion.gameObject, gun), 3);
        d = Vector3.Distance(exterminator.transform.position, ion.transform.position);
        // The exterminator's score leaves out tactical value and uses a fixed 30 as its range.
        Assert.Equal(Mathf.Pow(0.9f, defence) * 10 * Mathf.Lerp(1, 0.5f, d / 30f),
            exterminator.GetComponent<Exterminator>().EvaluateTarget(ion.gameObject, exterminator.GetComponent<Weapon>()), 3);
        // Terrain and the raider itself score 0.
        Assert.Equal(0, raider.GetComponent<Enemy>().EvaluateTarget(Cell(2, -1).Structure.gameObject, gun));
        Assert.Equal(0, raider.GetComponent<Enemy>().EvaluateTarget(raider, gun));

        // A structure measures distance to the nearest point of the enemy's collider bounds, not
        // to its centre.
        float distance = Vector3.Distance(raider.GetComponent<Collider>().ClosestPointOnBounds(ion.transform.position), ion.transform.position);
        // A full-health raider scores 6 times a factor that falls from 1 to 0.25 across the
        // cannon's range of 28.
        Assert.Equal(6 * Mathf.Lerp(1, 0.25f, distance / 28), ion.EvaluateTarget(raider), 3);
        raider.GetComponent<Health>().Damage(12);
        // 12 damage raises the score by a quarter. Committed damage of 100 then cuts it to a
        // tenth.
        Assert.Equal(6 * Mathf.Lerp(1, 0.25f, distance / 28) * 1.25f, ion.EvaluateTarget(raider), 3);
        raider.GetComponent<Health>().committedDamage = 100;
        Assert.Equal(6 * Mathf.Lerp(1, 0.25f, distance / 28) * 1.25f * 0.1f, ion.EvaluateTarget(raider), 3);
        // A player structure scores 0, and so does a raider moved out of range.
        Assert.Equal(0, ion.EvaluateTarget(capitol.gameObject));
        raider.transform.position = new Vector3(0, 40, 0);
        Assert.Equal(0, ion.EvaluateTarget(raider));
    }

    [Fact]
    public void LasersScoreOnlyUnclaimedEnemyMissilesFarFromLaunch()
    {
        Begin();
        Research("Point Defense");
        Build("Laser", 4, -1);
        Laser laser = (Laser)Cell(4, -1).Structure;
        // Disabling the laser keeps it from shooting the test missile, so only EvaluateTarget is
        // exercised.
        laser.enabled = false;
        GameObject missile = Spawn("Exterminator", 0, 50).GetComponent<Weapon>().projectilePrefab;
        // Only the exterminator's projectile prefab is used; the missile is placed by hand, flying
        // along the positive x axis.
        ExterminatorMissile shot = ((GameObject)Object.Instantiate(missile, new Vector3(-10, 17.46f, 0), Quaternion.LookRotation(Vector3.right))).GetComponent<ExterminatorMissile>();
        shot.damage = 30;
        Do("run 0.1");
        // Just after launch the missile scores 0.
        Assert.Equal(0, laser.EvaluateTarget(shot.gameObject));
        Do("run 1.8");
        float distance = Vector3.Distance(laser.transform.position, shot.transform.position);
        // Later the score is damage over distance; for example, 30 damage at 15 units scores 2.
        Assert.Equal(30 / distance, laser.EvaluateTarget(shot.gameObject), 3);
        shot.laserTarget = true;
        // A missile already claimed by a laser scores 0, and so does a structure.
        Assert.Equal(0, laser.EvaluateTarget(shot.gameObject));
        Assert.Equal(0, laser.EvaluateTarget(Cell(4, -2).Structure.gameObject));
    }

    /// <summary>
    /// Exposes Missile's Damage through a public method so a hit can be applied from any chosen
    /// position.
    /// </summary>
    class TestMissile : Missile
    {
        public void Hit(GameObject go) { Damage(go); }
    }

    [Fact]
    public void MissileBlastFallsOffWithDistance()
    {
        Begin();
        GameObject raider = Spawn("Raider", 0, 40);
        TestMissile missile = new GameObject("Missile").AddComponent<TestMissile>();
        missile.damage = 40;
        missile.blastRadius = 5;
        missile.owner = Health.Owner.Player;
        Do("run 0.1");
        Vector3 edge = raider.GetComponent<Collider>().ClosestPointOnBounds(raider.transform.position + Vector3.right * 10);
        // 2 units from the collider edge, inside a blast radius of 5, the hit deals 40 × (1 − 2/5)
        // = 24, leaving 36 of 60.
        missile.transform.position = edge + Vector3.right * 2;
        missile.Hit(raider);
        Assert.Equal(60 - 24, raider.GetComponent<Health>().CurrentHealth);
        // 6 units lies outside the blast radius, so health stays at 36.
        missile.transform.position = edge + Vector3.right * 6;
        missile.Hit(raider);
        Assert.Equal(36, raider.GetComponent<Health>().CurrentHealth);
    }

    [Fact]
    public void InterceptAimsWhereAMovingTargetWillBe()
    {
        // The shooter is at the origin with shot speed 10, and the target is at (10,0,0) moving up
        // at 5. Then 100t² = 100 + 25t², so t = √(100/75) ≈ 1.155 and the aim is (10, 5t).
        Vector3 aim = Intercept.FirstOrderIntercept(Vector3.zero, Vector3.zero, 10, new Vector3(10, 0, 0), new Vector3(0, 5, 0));
        Assert.Equal(10, aim.x, 3);
        Assert.Equal(5 * Mathf.Sqrt(100 / 75f), aim.y, 3);
        // A still target is aimed at directly.
        Assert.Equal(new Vector3(3, 4, 0), Intercept.FirstOrderIntercept(Vector3.zero, Vector3.zero, 10, new Vector3(3, 4, 0), Vector3.zero));
        // A target receding at 5 from a shot of speed 1 can never be reached, and the time
        // returned is 0.
        Assert.Equal(0, Intercept.FirstOrderInterceptTime(1, new Vector3(10, 0, 0), new Vector3(5, 0, 0)));
        // Closing head-on at 10 against a shot of speed 10 covers 10 units at a combined 20, which
        // takes 0.5 s.
        Assert.Equal(0.5f, Intercept.FirstOrderInterceptTime(10, new Vector3(10, 0, 0), new Vector3(-10, 0, 0)), 3);
    }

    [Fact]
    public void EffectsRotateTintFadeAndCleanUp()
    {
        Begin();
        Rotate moon = One<Rotate>();
        Quaternion before = moon.transform.localRotation;
        Do("run 1");
        // After one second the moon has turned about 6 degrees, within a tolerance of 1.
        Assert.Equal(6, Vector3.Angle(before * Vector3.up, moon.transform.localRotation * Vector3.up), 1);
        Renderer atmosphere = One<AtmosphereTint>().renderer;
        // The atmosphere material's _TintColor must match the AtmosphereTint colour.
        Assert.Equal(One<AtmosphereTint>().color, atmosphere.sharedMaterial.GetColor("_TintColor"));

        GameObject warp = (GameObject)Object.Instantiate(Spawn("Raider", 0, 60).GetComponent<Enemy>().warpInEffect, Vector3.zero, Quaternion.identity);
        Do("run 0.3");
        // The warp effect is emitting particles at 0.3 s and has been destroyed by 1.8 s.
        Assert.True(warp.GetComponentsInChildren<ParticleSystem>()[0].particleCount > 0);
        Do("run 1.5");
        Assert.False(warp);

        FadeProjectile bolt = ((GameObject)Object.Instantiate(Spawn("Raider", 0, 60).GetComponent<Weapon>().projectilePrefab, new Vector3(0, 60, 0), Quaternion.identity)).GetComponent<FadeProjectile>();
        // With maxRange 5, the bolt is partly faded at 0.5 s (alpha between 0.3 and 0.8) and gone
        // by 1 s.
        bolt.maxRange = 5;
        Do("run 0.5");
        Assert.InRange(bolt.visual.material.GetColor("_TintColor").a, 0.3f, 0.8f);
        Do("run 0.5");
        Assert.False(bolt);
    }
}
