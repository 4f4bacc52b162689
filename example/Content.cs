/*
 * Builds one full set of game prefabs in an order set by the references between them. The
 * explosion comes first because projectiles, ships and weapons point to it; then come the range
 * ring and firework, then structures, then technologies that look structures up by name, and last
 * the missions. Structures and technologies go into name-keyed dictionaries so that later steps
 * and the scene builders can find them. Enemy ships are not made in the constructor: Enemies
 * builds them on request, and Mission calls it only for a mission placed in the scene. Most
 * builders make an object with Obj, configure components through Add setters, and pass the result
 * to Prefab.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>
/// The prefabs a scene would reference: structures, upgrades, technologies, power-ups, enemies,
/// projectiles, effects and the missions. Made anew for each scene that is built.
/// </summary>
public class Content
{
    /// <summary>
    /// Keyed by object name, which gets a level suffix above level 1: "Ion Cannon" is level 1 and
    /// "Ion Cannon 2" is its upgrade. The value is the object from before Prefab was called on it.
    /// </summary>
    public readonly Dictionary<string, GameObject> structures = new Dictionary<string, GameObject>();
    /// <summary>
    /// Keyed by technology display name. Power-ups are never stored here, even where they share a
    /// name with a technology, as Antimatter and Turbo do.
    /// </summary>
    public readonly Dictionary<string, GameObject> techs = new Dictionary<string, GameObject>();
    /// <summary>
    /// Kept in play order with First at index 0; Scenes.Common gives the first entry to the player
    /// as the starting mission.
    /// </summary>
    public readonly List<GameObject> missions = new List<GameObject>();
    public GameObject explosion, rangeRing, firework, emptyStructure;

    public Content()
    {
        // Built before everything else because shots, missiles, ship deaths and the carrier's
        // explosion all reference it.
        explosion = Effect("Explosion", false, 0.3f, 0.8f, 40);
        Add<Light>(explosion, l => l.intensity = 3);
        Add<ProFlare>(explosion);
        Add<Explosion>(explosion);
        rangeRing = Prefab(Obj("RangeRing"));
        Picture(rangeRing, "Ring", "range ring");
        firework = MakeFirework();
        MakeStructures();
        MakeTechs();
        // Second is built before First because First's win objective looks up "Exterminatus" in
        // this list. Inserting First at index 0 then restores play order.
        missions.Add(Mission(Missions.Second, false));
        missions.Insert(0, Mission(Missions.First, false));
    }

    // ---- effects and projectiles ----

    static GameObject Effect(string name, bool loop, float duration, float lifetime, float rate)
    {
        GameObject go = Obj(name);
        // The particle system sits on a child called "Particles", so components later added to the
        // returned object, such as lights and flares, end up on its root.
        Particles(go, "Particles", loop, duration, lifetime, rate);
        return Prefab(go);
    }

    static GameObject Autodestruct(string name, bool loop)
    {
        GameObject go = Effect(name, loop, 0.5f, 1f, 20);
        Add<ParticleAutodestruct>(go);
        return go;
    }

    static GameObject Shot<T>(string name, float speed, float radius, Action<T> set = null) where T : Projectile
    {
        GameObject go = Obj(name);
        // Every projectile gets a trigger sphere with a non-kinematic Rigidbody.
        Body(go, radius, true, true);
        // speed is set before the caller's setter runs, so the setter can override it.
        Add<T>(go, p => { p.speed = speed; set?.Invoke(p); });
        return Prefab(go);
    }

    GameObject MakeFirework()
    {
        // The stages are built from the inside out because each references the one before it. The
        // burst holds the trail as trailPrefab with 8 trails at speed 6, and the rocket lists the
        // burst as its explosion. Only the rocket is returned as the firework.
        GameObject trail = Autodestruct("FireworkTrail", false);
        Add<Rigidbody>(trail);
        GameObject burst = Autodestruct("FireworkBurst", false);
        Add<Firework>(burst, f => { f.trailPrefab = trail; f.trails = 8; f.trailSpeed = 6; });
        GameObject rocket = Effect("FireworkRocket", true, 1, 0.5f, 20);
        Add<Rigidbody>(rocket);
        Add<FireworkRocket>(rocket, r =>
        {
            r.explosions = new[] { burst };
            r.minHeight = 10;
            r.maxHeight = 25;
            r.sound = new AudioClip { name = "bang" };
        });
        return rocket;
    }

    // ---- structures ----

    GameObject Structure<T>(string name, int level, int cost, float buildTime, int hp, string stats, string description, Action<T> set = null,
        Health.Owner owner = Health.Owner.Player) where T : Structure
    {
        // Levels above 1 add a suffix to the object name, which is also its key in structures; for
        // example, Bunker level 2 becomes "Bunker 2".
        GameObject go = Obj(level > 1 ? name + " " + level : name);
        T s = Add<T>(go);
        // The id always includes the level: "Repair Center" at level 1 becomes "repair_center_1".
        s.id = name.ToLower().Replace(' ', '_') + "_" + level;
        s.itemName = name;
        s.level = level;
        s.cost = cost;
        s.buildTime = buildTime;
        s.description = description;
        s.icon = Art(name + " icon");
        s.structureImageHex = Art(name);
        s.prefab = go;
        // A null kind means no stats panel, as for the Empty cell and the Mountain.
        s.statsPrefab = stats == null ? null : StatsPanel(stats);
        // Tactical value is fixed at 2, and only player structures are destructible; the Capitol
        // overrides this after the call.
        Hull(go, owner, hp, 2, owner == Health.Owner.Player);
        // Only player structures get a collider: a solid sphere of radius 1.7 with no Rigidbody.
        if (owner == Health.Owner.Player) Body(go, 1.7f, false, false);
        // The setter runs after all the defaults above, so it can override them, as the Empty cell
        // does when it clears its hex image.
        set?.Invoke(s);
        structures[go.name] = go;
        return Prefab(go);
    }

    static void Gun(GameObject go, int damage, float range, float salvoRate, int salvoSize, GameObject projectile)
    {
        // Structure weapons always use a 0.15 shot delay; ships get 0.25 through Ship.
        Arm<StructureWeapon>(go, damage, range, salvoRate, salvoSize, 0.15f, projectile);
    }

    static T Arm<T>(GameObject go, int damage, float range, float salvoRate, int salvoSize, float shotDelay, GameObject projectile) where T : Weapon
    {
        return Add<T>(go, w =>
        {
            w.damage = damage;
            w.baseRange = range;
            w.salvoRate = salvoRate;
            w.salvoSize = salvoSize;
            w.shotDelay = shotDelay;
            w.projectilePrefab = projectile;
        });
    }

    static GameObject StatsPanel(string kind)
    {
        GameObject go = Obj(kind, null, true);
        Text hp = Label(go, "HP"), description = Label(go, "Description");
        // WeaponStats gets Range and DPS labels, BunkerStats and RadarStats get Defense1 and
        // Defense2, and StructureStats gets neither. Any other kind gets Defense labels but a
        // plain StructureStats that is never handed them.
        Text a = kind == "StructureStats" ? null : Label(go, kind == "WeaponStats" ? "Range" : "Defense1");
        Text b = kind == "StructureStats" ? null : Label(go, kind == "WeaponStats" ? "DPS" : "Defense2");
        // The cast on the last branch gives the whole chained conditional the common type
        // StructureStats.
        StructureStats s = kind == "WeaponStats" ? Add<WeaponStats>(go, w => { w.range = a; w.dps = b; })
            : kind == "BunkerStats" ? Add<BunkerStats>(go, w => { w.defense1 = a; w.defense2 = b; })
            : kind == "RadarStats" ? Add<RadarStats>(go, w => { w.defense1 = a; w.defense2 = b; })
            : (StructureStats)Add<StructureStats>(go);
        // hpField and description are filled in the same way for every kind.
        s.hpField = hp;
        s.description = description;
        return Prefab(go);
    }

    static void Boost(StatBoostStructure s, Stat stat, params int[] byDistance)
    {
        s.modifiedStat = stat;
        s.modifierDistances = byDistance;
    }

    void MakeStructures()
    {
        // Also kept in emptyStructure for the grid and hex cells. Because it is neutral, it is not
        // destructible and has no collider.
        emptyStructure = Structure<EmptyStructure>("Empty", 1, 0, 0, 1, null, "An empty cell.", s => s.structureImageHex = null, Health.Owner.Neutral);
        Structure<TerrainStructure>("Mountain", 1, 0, 0, 1, null, "Mountains shelter the cells around them.",
            s => Boost(s, Stat.POPULATION_DEFENSE, 1, 1), Health.Owner.Neutral);
        // Set after Structure returns, this overrides the destructible flag that Hull gave the
        // Capitol.
        Structure<EconomicCenter>("Capitol", 1, 0, 0, 500, "StructureStats", "The seat of government: it cannot fall, but its people can.", s => s.income = 3)
            .GetComponent<Health>().destructible = false;
        // The "Colony" tag is the one the first mission's save objective matches.
        Structure<EconomicCenter>("Colony Dome", 1, 0, 0, 200, "StructureStats", "The first colony. Keep it standing.", s => s.income = 1).tag = "Colony";
        Structure<EconomicCenter>("Economic Center", 1, 120, 8, 150, "StructureStats", "Earns money every tick.", s => s.income = 2);

        GameObject ionBolt = Shot<Projectile>("IonBolt", 40, 0.3f, p => p.explosionPrefab = explosion);
        // The level 2 cannon is built first so level 1 can name it as upgradePrefab. Both levels
        // fire the same ionBolt.
        GameObject ion2 = Structure<IonCannon>("Ion Cannon", 2, 150, 6, 220, "WeaponStats", "A sturdier ion cannon.");
        // Level 2 has 18 damage and range 31, against 12 and 28 for level 1; both have salvo rate
        // 1 with 2 shots per salvo.
        Gun(ion2, 18, 31, 1, 2, ionBolt);
        GameObject ion = Structure<IonCannon>("Ion Cannon", 1, 100, 5, 150, "WeaponStats", "Fires ion bolts at enemy ships.", s => s.upgradePrefab = ion2);
        Gun(ion, 12, 28, 1, 2, ionBolt);

        GameObject missile = Shot<Missile>("Missile", 20, 0.4f, m => { m.turnRate = 180; m.blastRadius = 5; m.explosionPrefab = explosion; });
        // Missiles carry their own player-owned Health with 5 HP and a tactical value of 0.
        Hull(missile, Health.Owner.Player, 5, 0);
        // Gun attaches the weapon to the Prefab result that Structure returns, not to the stored
        // object.
        Gun(Structure<MissileComplex>("Missile Complex", 1, 180, 8, 150, "WeaponStats", "Launches tracking missiles with blast damage."), 40, 40, 0.4f, 2, missile);

        GameObject beam = Shot<LaserBeam>("LaserBeam", 80, 0.4f, b => b.maxLength = 6);
        Gun(Structure<Laser>("Laser", 1, 120, 6, 120, "WeaponStats", "Shoots enemy missiles out of the sky."), 10, 25, 2, 1, beam);

        // Same pattern as the cannon: level 2 comes first, with Boost values 3, 3, 2 against 2, 2,
        // 1 at level 1.
        GameObject bunker2 = Structure<Bunker>("Bunker", 2, 120, 6, 350, "BunkerStats", "A deeper bunker.", s => Boost(s, Stat.POPULATION_DEFENSE, 3, 3, 2));
        Structure<Bunker>("Bunker", 1, 80, 5, 250, "BunkerStats", "Shelters the population nearby.", s =>
        {
            Boost(s, Stat.POPULATION_DEFENSE, 2, 2, 1);
            s.upgradePrefab = bunker2;
        });
        Structure<Radar>("Radar", 1, 100, 6, 100, "RadarStats", "Extends the range of nearby weapons.", s => Boost(s, Stat.FIRE_RANGE, 0, 25, 10));
        Structure<RepairCenter>("Repair Center", 1, 100, 6, 150, "StructureStats", "Repairs nearby structures every tick.", s => Boost(s, Stat.REPAIR_RATE, 3, 2, 1));
        Structure<TurboAccelerator>("Turbo Accelerator", 1, 120, 6, 150, "StructureStats", "Speeds up nearby weapons.", s => Boost(s, Stat.SPEED, 0, 30, 15));
    }

    // ---- technologies and power-ups ----

    GameObject Tech<T>(string name, int cost, float time, string description, Action<T> set = null) where T : Technology
    {
        GameObject go = Obj(name);
        T t = Add<T>(go);
        // Unlike structure ids, technology ids carry no level: "Rapid Construction" becomes
        // "rapid_construction".
        t.id = name.ToLower().Replace(' ', '_');
        t.itemName = name;
        t.cost = cost;
        t.researchTime = time;
        t.description = description;
        t.icon = Art(name + " icon");
        t.prefab = go;
        set?.Invoke(t);
        // Keyed by display name; Scenes resolves StartingTechs through this key, and Mission
        // resolves unlocksTech the same way.
        techs[name] = go;
        return Prefab(go);
    }

    static GameObject PowerUp<T>(string name, int cost, float coolDown, string description, string activation, Action<T> set = null) where T : PowerUp
    {
        GameObject go = Obj(name);
        Add<T>(go, p =>
        {
            p.name = name;
            p.cost = cost;
            p.coolDown = coolDown;
            p.description = description;
            p.activationString = activation;
            // Power-up icons use the bare name, while structures and technologies append " icon".
            p.icon = Art(name);
            set?.Invoke(p);
        });
        return Prefab(go);
    }

    void MakeTechs()
    {
        // Built from the inside out: the blast becomes the bomb's explosionPrefab, and the bomb
        // becomes the Antimatter power-up's bombPrefab.
        GameObject blast = Effect("AntimatterBlast", false, 0.5f, 1, 30);
        Add<ProFlare>(blast);
        Add<AntimatterBlast>(blast, b =>
        {
            b.lifetime = 1.5f;
            b.blastRadius = 15;
            // The curve is 0 at time 0, peaks at 1 at time 0.2 and returns to 0 at time 1.
            b.flareCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.2f, 1), new Keyframe(1, 0));
        });
        GameObject bomb = Effect("AntimatterBomb", true, 1, 0.5f, 20);
        Add<Rigidbody>(bomb);
        Add<ProFlare>(bomb);
        Add<AntimatterBomb>(bomb, b => { b.speed = 30; b.turnRate = 720; b.damage = 150; b.explosionPrefab = blast; });

        GameObject antimatter = PowerUp<AntimatterPowerUp>("Antimatter", 50, 30, "A bomb that flies to a point and wipes out the ships around it.",
            "Click where the bomb should go.", p => p.bombPrefab = bomb);
        GameObject nanobots = PowerUp<NanobotPowerUp>("Nanobot", 20, 20, "Repairs the structure nearest the click.", "Click a structure to repair.",
            p => { p.repairRate = 30; p.duration = 5; p.effectPrefab = Autodestruct("NanobotCloud", true); });
        GameObject turbo = PowerUp<TurboPowerUp>("Turbo", 20, 25, "Doubles the fire rate of the weapon nearest the click.", "Click a weapon to speed up.",
            p => { p.speedBonus = 100; p.duration = 10; p.effectPrefab = Autodestruct("TurboGlow", true); });
        GameObject shields = PowerUp<ShieldsPowerUp>("Shields", 40, 30, "Raises the planetary shields for ten seconds.", "", p => p.duration = 10);

        // A technology that another one unlocks is created first: Missile Retargeting before
        // Missiles, Nanobots before Repair Drones, Turbo before Overclocking.
        GameObject retarget = Tech<MissileRetargetTech>("Missile Retargeting", 80, 6, "Missiles whose target is gone find a new one.");
        Tech<MissileTech>("Missiles", 100, 8, "Unlocks the Missile Complex.", t =>
        {
            // These are level-1 structure keys that must already exist from MakeStructures;
            // otherwise the lookup throws KeyNotFoundException.
            t.structureUnlocked = structures["Missile Complex"];
            t.techologyUnlocked = retarget;
        });
        Tech<RadarTech>("Radar Tech", 80, 6, "+20% weapon range everywhere; unlocks the Radar.", t =>
        {
            t.rangeBonus = 20;
            t.structureUnlocked = structures["Radar"];
        });
        Tech<Technology>("Point Defense", 80, 6, "Unlocks the Laser.", t => t.structureUnlocked = structures["Laser"]);
        Tech<AdvancedEconomy>("Advanced Economy", 100, 8, "More money per person.", t => t.econonmyBonus = 0.01f);
        Tech<RapidConstructTech>("Rapid Construction", 60, 5, "Builds 50% faster.", t => t.constructBonus = 50);
        GameObject nanoTech = Tech<Technology>("Nanobots", 60, 5, "Unlocks the Nanobot power-up.", t => t.powerUpUnlocked = nanobots);
        Tech<RepairTech>("Repair Drones", 60, 5, "Repairs every structure 2 HP a tick; unlocks Nanobots.", t =>
        {
            t.repairBonus = 2;
            t.techologyUnlocked = nanoTech;
        });
        GameObject turboTech = Tech<Technology>("Turbo", 60, 5, "Unlocks the Turbo power-up.", t => t.powerUpUnlocked = turbo);
        Tech<SpeedTech>("Overclocking", 80, 6, "+25% fire rate everywhere; unlocks Turbo.", t =>
        {
            t.speedBonus = 25;
            t.techologyUnlocked = turboTech;
        });
        Tech<AntimatterTech>("Antimatter", 120, 8, "Unlocks the Antimatter power-up.", t => t.powerUpUnlocked = antimatter);
        Tech<Technology>("Planetary Shields", 100, 6, "Unlocks the Shields power-up.", t => t.powerUpUnlocked = shields);
    }

    // ---- enemies ----

    GameObject Ship<T, TWeapon>(string name, int hp, float speed, int damage, float range, float salvoRate, int salvoSize, GameObject projectile,
        float slowRange = 25) where T : Enemy where TWeapon : Weapon
    {
        GameObject go = Obj(name);
        // LookRotation(Vector3.down) points the ship's forward axis along world -Y.
        go.transform.rotation = Quaternion.LookRotation(Vector3.down);
        // The visual sits on a child named "Hull"; Wreck and the carrier's CapitalExplosion find
        // it by that name.
        GameObject hull = Obj("Hull", go);
        Picture(hull, "Sprite", name);
        ParticleSystem engine = Particles(go, "Engine", true);
        // A kinematic Rigidbody with a solid sphere of radius 2.
        Body(go, 2f, false, true, true);
        // Tactical value scales with hp: a 60 HP Raider gives 6 and a 400 HP Carrier gives 40.
        Hull(go, Health.Owner.Enemy, hp, hp / 10f).deathPrefab = explosion;
        Add<T>(go, e =>
        {
            e.startSpeed = speed;
            e.slowRange = slowRange;
            // Each ship gets its own WarpIn effect prefab.
            e.warpInEffect = Autodestruct("WarpIn", false);
            e.engines = new List<ParticleSystem> { engine };
        });
        Arm<TWeapon>(go, damage, range, salvoRate, salvoSize, 0.25f, projectile);
        // The ship is returned without calling Prefab so Enemies can add wreck, shield and
        // explosion parts first.
        return go;
    }

    static void Wreck(GameObject ship)
    {
        ship.GetComponent<Health>().autoremove = false;
        Add<ShipExplosion>(ship, x => { x.visual = ship.transform.Find("Hull").gameObject; x.rotationSpeed = 200; x.destroyDelay = 1; });
    }

    // The shields are a bubble around the ship: a trigger sphere larger than the hull's collider.
    static void Shield(GameObject ship, float strength)
    {
        GameObject bubble = Obj("Shields", ship);
        Body(bubble, 3f, true, false);
        Add<Shields>(bubble, s =>
        {
            s.maxStrength = strength;
            // Recharge rate is a tenth of the maximum: 40 gives 4 for the Defender and 60 gives 6
            // for the Carrier.
            s.rechargeRate = strength / 10;
            s.forcefield = Add<Forcefield>(bubble);
            // The bubble is a child object, so Health is fetched from the ship itself.
            s.health = ship.GetComponent<Health>();
        });
    }

    public Dictionary<string, GameObject> Enemies()
    {
        // One bolt prefab is shared by the Raider, the Defender and the carrier's fighters.
        GameObject bolt = Shot<FadeProjectile>("EnemyBolt", 20, 0.3f, p =>
        {
            p.owner = Health.Owner.Enemy;
            p.fadeOut = 0.5f;
            p.visual = Add<Renderer>(p.gameObject);
        });
        GameObject eMissile = Shot<ExterminatorMissile>("ExterminatorMissile", 12, 0.4f, p => p.owner = Health.Owner.Enemy);
        GameObject raider = Ship<Enemy, Weapon>("Raider", 60, 4, 8, 30, 0.5f, 2, bolt);
        Wreck(raider);
        GameObject exterminator = Ship<Exterminator, Weapon>("Exterminator", 80, 3, 30, 30, 0.25f, 1, eMissile, 33);
        Wreck(exterminator);
        GameObject defender = Ship<Defender, Weapon>("Defender", 100, 3, 10, 25, 1, 1, bolt);
        Wreck(defender);
        Shield(defender, 40);

        // Fighters are built as projectiles. The carrier's FighterBay uses them as its projectile
        // prefab, and each fighter has its own 15 HP Health.
        GameObject fighter = Shot<Fighter>("Fighter", 8, 0.6f, f =>
        {
            f.owner = Health.Owner.Enemy;
            f.turnRate = 360;
            f.fireRate = 1;
            f.fireRange = 12;
            f.unveerDistance = 5;
            f.projectilePrefab = bolt;
            f.explosionPrefab = explosion;
        });
        Hull(fighter, Health.Owner.Enemy, 15, 2);
        GameObject carrier = Ship<Enemy, FighterBay>("Carrier", 400, 2, 5, 40, 0.2f, 1, fighter);
        carrier.GetComponent<FighterBay>().maxFighters = 3;
        Health carrierHealth = carrier.GetComponent<Health>();
        // autoremove is turned off here as well, as Wreck does for the other ships, and this
        // Health is handed to HullBurn below.
        carrierHealth.autoremove = false;
        Shield(carrier, 60);
        GameObject flare = Obj("Flare", carrier);
        Add<ProFlare>(flare);
        var blastPoints = new List<Transform>();
        for (int i = 0; i < 3; i++)
        {
            GameObject p = Obj("BlastPoint" + i, carrier);
            // i - 1 places the three blast points at local x -1, 0 and 1.
            p.transform.localPosition = new Vector3(i - 1, 0, 0);
            blastPoints.Add(p.transform);
        }
        Add<CapitalExplosion>(carrier, x =>
        {
            x.visual = carrier.transform.Find("Hull").gameObject;
            x.blastPoints = blastPoints;
            x.flare = flare.GetComponent<ProFlare>();
            x.flareCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 0));
            x.visualDestructionDelay = 2;
            x.destructionDelay = 3;
            x.blastPrefab = explosion;
            x.yaw = 40;
        });
        GameObject burns = Obj("Burns", carrier);
        Add<HullBurn>(carrier, h =>
        {
            h.health = carrierHealth;
            h.emitter = burns;
            h.hullBurns = new[] { Particles(burns, "Burn1", true), Particles(burns, "Burn2", true), Particles(burns, "Burn3", true) };
        });
        var ships = new Dictionary<string, GameObject>();
        // Keys are the original object names, which match WaveInfo.enemy values such as "Raider".
        // Each ship is prefabbed only at this point, after all its parts have been added.
        foreach (GameObject ship in new[] { raider, exterminator, defender, carrier }) ships[ship.name] = Prefab(ship);
        return ships;
    }

    // ---- missions ----

    /// <summary>Makes a mission object: its ratings, objectives, enemy waves and spawn point.</summary>
    public GameObject Mission(MissionInfo info, bool inScene)
    {
        GameObject go = Obj(info.name);
        Mission m = Add<Mission>(go, x =>
        {
            x.id = info.id;
            x.missionName = info.name;
            x.description = info.description;
            x.image = Art(info.name);
            x.sceneName = info.scene;
            // Start with 350 money and 500 people; the ratings below set population thresholds of
            // 1, 300 and 450 for one to three stars.
            x.startingMoney = 350;
            x.startingPopulation = 500;
            x.missionRatings = new List<MissionRating>
            {
                new MissionRating { stars = 1, minPopulation = 1 },
                new MissionRating { stars = 2, minPopulation = 300 },
                new MissionRating { stars = 3, minPopulation = 450 }
            };
        });
        foreach (ObjectiveInfo o in info.objectives)
        {
            GameObject holder = Obj("Objective " + o.id, go);
            // A tag makes a SaveObjective even if epic is also set. Otherwise epic selects
            // EpicObjective, and anything else gets a plain MissionObjective.
            MissionObjective objective = o.tag != null ? Add<SaveObjective>(holder, s => s.objectTag = o.tag)
                : o.epic ? Add<EpicObjective>(holder) : Add<MissionObjective>(holder);
            objective.id = o.id;
            objective.description = o.description;
            objective.completedDescription = o.completed;
            objective.minimumStars = o.stars;
            // The named mission must already be in missions; otherwise Find returns null and
            // GetComponent throws. This is why the constructor builds Second before First.
            objective.missionUnlocked = o.unlocksMission == null ? null : missions.Find(x => x.name == o.unlocksMission).GetComponent<Mission>();
            // unlocksTech is a technology display name, the key used in techs.
            objective.techUnlocked = o.unlocksTech == null ? null : techs[o.unlocksTech].GetComponent<Technology>();
            m.missionObjectives.Add(objective);
        }
        GameObject spawn = Obj("EnemySpawn", go);
        spawn.transform.position = new Vector3(0, 54, 0);
        // Only an in-scene mission builds ships. For prefab missions, ships is null and the ?[]
        // lookup leaves every wave's enemy null.
        Dictionary<string, GameObject> ships = inScene ? Enemies() : null;
        Add<EnemyManager>(go, e =>
        {
            e.enemySpawn = spawn.transform;
            e.spread = 15;
            e.delaySpread = 4;
            e.overlapDistance = 3;
            foreach (WaveInfo w in info.waves)
            {
                // For example, First's second wave becomes 3 Raiders with delay 30.
                e.waves.Add(new EnemyWave { enemy = ships?[w.enemy], count = w.count, delay = w.delay });
            }
        });
        // The in-scene object is returned without calling Prefab; Scenes.Mission swaps it into the
        // mission list.
        return inScene ? go : Prefab(go);
    }
}
