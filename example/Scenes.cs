/*
 * Holds the mission data and the scene builders that are registered with the engine by name.
 * Missions are plain records whose strings link to Content: wave enemy names to the keys Enemies
 * returns, objective tags to the Colony Dome's tag, and unlock names to mission and technology
 * names. Title and Mission each make a fresh Content, then Common adds the camera, GameData,
 * Player and the other shared objects. Mission also builds the planet grid, the game UI and the
 * help system. Buttons are made with Press, and the command reader later finds them by their label
 * text.
 */
using System.Collections.Generic;
using System.Linq;
using Gamelogic.Grids;
using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>
/// enemy must be one of the keys Content.Enemies returns: Raider, Exterminator, Defender or
/// Carrier. count and delay are copied as they are into an EnemyWave.
/// </summary>
public class WaveInfo
{
    public string enemy;
    public int count, delay;
}

/// <summary>
/// unlocksMission must name a mission that is already built, and unlocksTech a technology display
/// name; a non-null tag takes precedence over epic.
/// </summary>
public class ObjectiveInfo
{
    public string id, description, completed, tag, unlocksMission, unlocksTech;
    public int stars;
    public bool epic;
}

/// <summary>
/// name becomes the mission object's name and the key for unlock lookups; scene is the name the
/// builder is registered under.
/// </summary>
public class MissionInfo
{
    public string id, name, scene, description;
    public ObjectiveInfo[] objectives;
    public WaveInfo[] waves;
}

/// <summary>The two missions: plain data.</summary>
public static class Missions
{
    /// <summary>
    /// The win objective unlocks "Exterminatus", which is Second's name, and the colony objective's
    /// tag matches the tag on the Colony Dome.
    /// </summary>
    public static readonly MissionInfo First = new MissionInfo
    {
        id = "m1", name = "First Contact", scene = "Mission1",
        description = "Raiders are coming. Build ion cannons and hold the line.",
        objectives = new[]
        {
            new ObjectiveInfo { id = "m1_win", stars = 1, unlocksMission = "Exterminatus",
                description = "Win the mission", completed = "Mission Exterminatus is open." },
            new ObjectiveInfo { id = "m1_colony", tag = "Colony", unlocksTech = "Overclocking",
                description = "Win with the Colony Dome standing", completed = "Research unlocked: Overclocking." }
        },
        waves = new[]
        {
            new WaveInfo { enemy = "Raider", count = 2, delay = 20 },
            new WaveInfo { enemy = "Raider", count = 3, delay = 30 },
            new WaveInfo { enemy = "Exterminator", count = 2, delay = 30 },
            new WaveInfo { enemy = "Raider", count = 3, delay = 30 }
        }
    };

    /// <summary>
    /// A single epic objective that requires three stars.
    /// </summary>
    public static readonly MissionInfo Second = new MissionInfo
    {
        id = "m2", name = "Exterminatus", scene = "Mission2",
        description = "Shielded defenders escort a carrier. Every technology is yours.",
        objectives = new[]
        {
            new ObjectiveInfo { id = "m2_epic", stars = 3, epic = true,
                description = "Win with three stars", completed = "You are a legend." }
        },
        waves = new[]
        {
            new WaveInfo { enemy = "Defender", count = 2, delay = 15 },
            new WaveInfo { enemy = "Exterminator", count = 2, delay = 30 },
            new WaveInfo { enemy = "Carrier", count = 1, delay = 30 },
            new WaveInfo { enemy = "Raider", count = 4, delay = 30 }
        }
    };

    /// <summary>
    /// Register iterates this array to add one scene per mission.
    /// </summary>
    public static readonly MissionInfo[] All = { First, Second };
}

/// <summary>Builds the scenes the engine would load: "Title" first, then one per mission.</summary>
public static class Scenes
{
    public static void Register()
    {
        Engine.AddScene("Title", Title);
        // C# gives each foreach iteration a fresh m, so each registered lambda builds its own
        // mission.
        foreach (MissionInfo m in Missions.All) Engine.AddScene(m.scene, () => Mission(m));
    }

    /// <summary>
    /// Level-1 structure names, which are the unsuffixed keys in Content.structures.
    /// </summary>
    static readonly string[] StartingStructures = { "Ion Cannon", "Economic Center", "Repair Center", "Turbo Accelerator" };
    /// <summary>
    /// Each name must be a key in Content.techs or building the scene throws. Retargeting,
    /// Nanobots, Turbo and Overclocking are absent; Overclocking is a reward of First's colony
    /// objective.
    /// </summary>
    static readonly string[] StartingTechs =
    {
        "Missiles", "Radar Tech", "Point Defense", "Advanced Economy", "Rapid Construction", "Antimatter", "Planetary Shields", "Repair Drones"
    };

    /// <summary>GameData, Player, StatsManager and Realtime: the objects both kinds of scene share.</summary>
    static void Common(Content content, List<Mission> missions)
    {
        // The camera sits at height 28 with an orthographic size of 28.
        Camera camera = Add<Camera>(Obj("Main Camera"), c => c.orthographicSize = 28);
        // The MainCamera tag lets Camera.main find this camera, which Program.ClickAt uses to
        // project world points.
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 28, -10);
        Add<GameData>(Obj("GameData"), d =>
        {
            d.releaseNumber = 1;
            d.statCacheLifetime = 1;
            d.missions = missions;
            // Every technology in this Content, not only the starting ones.
            d.technologies = content.techs.Values.Select(t => t.GetComponent<Technology>()).ToList();
            d.gameSpeeds = new List<float> { 0.5f, 1, 2, 4 };
            d.buildColor = new Color(1, 1, 1, 0.5f);
            d.buildBackgroundColor = Color.gray;
            d.rangeRingPrefab = content.rangeRing;
            d.fireworkPrefab = content.firework;
        });
        Add<Player>(Obj("Player"), p =>
        {
            // Only the first list entry becomes a starting mission; it is always First, since
            // Content inserts First at index 0 and Mission keeps that order.
            p.startingMissions.Add(missions[0]);
            p.startingTechs.AddRange(StartingTechs.Select(t => content.techs[t].GetComponent<Technology>()));
            p.startingStructures.AddRange(StartingStructures.Select(s => content.structures[s].GetComponent<Structure>()));
        });
        Add<StatsManager>(Obj("StatsManager"), s => s.unityAnalyticsProjectId = "example-project");
        Add<Realtime>(Obj("Realtime"));
    }

    static GameObject Options(GameObject parent)
    {
        // Button labels here are the texts that the "press" command matches.
        GameObject go = Obj("OptionsDialog", parent, true);
        OptionsDialog dialog = Add<OptionsDialog>(go);
        Label(go, "Title", "Options");
        Press(go, "Close", dialog.Close, "Close");
        Press(go, "Restart", dialog.Restart, "Restart");
        Press(go, "Quit", dialog.Quit, "Quit");
        Press(go, "Reset", dialog.Reset, "Reset Progress");
        return go;
    }

    public static void Title()
    {
        Content content = new Content();
        // The title scene passes the prefab missions as they are.
        Common(content, content.missions.Select(m => m.GetComponent<Mission>()).ToList());
        Add<TitleScreen>(Obj("TitleScreen"));
        GameObject canvas = Obj("Canvas", null, true);
        Label(canvas, "Title", "PLANET DEFENCE");

        GameObject panel = Obj("MissionPanel", canvas, true);
        Add<CanvasGroup>(panel);
        Add<MissionPanel>(panel, p => p.fadeIn = 1);
        GameObject details = Obj("MissionDetails", panel, true);
        Add<CanvasGroup>(details);
        GameObject loading = Obj("LoadingPanel", details, true);
        Add<CanvasGroup>(loading);
        Add<LoadingLevel>(loading, l => l.text = Label(loading, "Text", "Loading"));
        // The loading panel starts inactive and is handed to MissionDetails through loadingPanel.
        loading.SetActive(false);
        MissionDetails md = Add<MissionDetails>(details, d =>
        {
            d.missionName = Label(details, "Name");
            d.description = Label(details, "Description");
            d.reward = Label(details, "Reward");
            d.image = Picture(details, "Image");
            d.lockIcon = Picture(details, "Lock", "lock");
            d.loadingPanel = loading;
        });
        // md must exist before this line so OnBegin can be bound; Greyed relies on the "Text"
        // label that Press creates.
        md.button = Greyed(Press(details, "Begin", md.OnBegin, "Begin"));

        // The entry has no parent because it only serves as the template that MissionList gets as
        // selectionButtonPrefab.
        GameObject entry = Obj("MissionSelection", null, true);
        Button button = Add<Button>(entry);
        MissionSelection selection = Add<MissionSelection>(entry, s =>
        {
            s.nameText = Label(entry, "Name");
            s.image = Picture(entry, "Image");
            s.lockIcon = Picture(entry, "Lock", "lock");
            s.stars = Enumerable.Range(1, 3).Select(i => Picture(entry, "Star" + i, "star")).ToList();
            s.shadedStarColor = Color.gray;
            s.lockedColor = Color.gray;
            s.unlockedColor = Color.white;
        });
        button.onClick.AddListener(selection.Selected);
        Add<MissionList>(Obj("MissionList", panel, true), l =>
        {
            l.selectionButtonPrefab = Prefab(entry);
            l.notificationTargets.Add(details);
        });

        GameObject options = Options(canvas);
        // Hidden until the Options button below activates it; the lambda captures this options
        // object.
        options.SetActive(false);
        Press(canvas, "Options", () => options.SetActive(true), "Options");
    }

    /// <summary>
    /// Grid coordinates mapped to level-1 structure names that PlanetStart places at the start.
    /// </summary>
    static readonly Dictionary<Vector2, string> StartingLayout = new Dictionary<Vector2, string>
    {
        { new Vector2(4, -2), "Capitol" }, { new Vector2(2, -1), "Mountain" }, { new Vector2(6, -3), "Colony Dome" }
    };

    public static void Mission(MissionInfo info)
    {
        Content content = new Content();
        // Passing true builds the enemy ships, so this mission's waves point to real ship prefabs.
        GameObject missionObject = content.Mission(info, true);
        // The prefab with this mission's name is replaced by the in-scene object, and the others
        // stay prefabs; in the Mission2 scene the list becomes the First prefab followed by the
        // in-scene Exterminatus.
        Common(content, content.missions.Select(m => m.name == info.name ? missionObject : m).Select(m => m.GetComponent<Mission>()).ToList());
        Add<TechnologyManager>(Obj("TechnologyManager"));
        BuildPlanet(content);
        BuildUI(content);
        BuildHelp();
    }

    static void BuildPlanet(Content content)
    {
        GameObject planet = Obj("Planet");
        planet.transform.position = new Vector3(-12, 4, 0);
        // A 9 by 3 grid of cells of size 4, each made from the HexTile cell.
        Add<FlatHexTileGridBuilder>(planet, b => { b.cellPrefab = HexTile(content); b.width = 9; b.height = 3; b.cellSize = 4; });
        PlanetGrid grid = Add<PlanetGrid>(planet, g =>
        {
            g.defaultStructure = content.emptyStructure;
            // Cells (0, 2) and (8, -2) are listed as hidden.
            g.hiddenCells = new List<Vector2> { new Vector2(0, 2), new Vector2(8, -2) };
        });
        // Turns the layout's names into the structure objects stored in Content.structures.
        Add<PlanetStart>(planet, p => p.startingStructures = StartingLayout.ToDictionary(e => e.Key, e => content.structures[e.Value]));
        Add<Planet>(planet, p =>
        {
            p.planetGrid = grid;
            p.lowPopWarning = 150;
            p.maxPopulation = 1000;
            p.baseStatValues = new Dictionary<Stat, int>();
        });
        GameObject shields = Obj("PlanetShields");
        shields.transform.position = new Vector3(0, 10, 0);
        // A solid sphere of radius 18 at height 10, with no Rigidbody.
        Body(shields, 18, false, false);
        Add<Renderer>(shields);
        Add<Forcefield>(shields);
        Add<PlanetShields>(shields);
        GameObject atmosphere = Obj("Atmosphere");
        Add<Renderer>(atmosphere, r => r.sharedMaterial = new Material { name = "Atmosphere" });
        Add<AtmosphereTint>(atmosphere, a => a.color = new Color(0.4f, 0.6f, 1f, 0.3f));
        Add<Rotate>(Obj("Moon"), r => { r.axis = Vector3.forward; r.period = 60; });
    }

    static HexTileCell HexTile(Content content)
    {
        GameObject go = Obj("HexTile");
        GameObject canvas = Obj("Canvas", go, true);
        Add<Canvas>(canvas);
        Add<CanvasGroup>(canvas);
        ((RectTransform)canvas.transform).rect = new Rect(0, 0, 4, 3.5f);
        HexTileCell cell = Add<HexTileCell>(go, c =>
        {
            c.emptyStructure = content.emptyStructure;
            c.emptySprite = null;
            c.background = Picture(canvas, "Background");
            c.structureImage = Picture(canvas, "Structure");
            c.structurePreview = Picture(canvas, "Preview");
            c.healthBar = Picture(canvas, "Damage", "damage bar");
            c.levelIndicator = Picture(canvas, "Level");
            c.statSummary = Label(canvas, "StatSummary");
            c.bonusStat = Label(canvas, "Bonus");
            c.levelImages = new[] { Art("level 1"), Art("level 2"), Art("level 3") };
        });
        // The Prefab result is discarded; the cell component on the original object is what gets
        // returned.
        Prefab(go);
        return cell;
    }

    static BuyableList List(GameObject parent, string name, bool tech, GameObject[] targets)
    {
        GameObject entry = Obj(tech ? "TechBuyableSelection" : "BuyableSelection", null, true);
        Button button = Add<Button>(entry);
        // A technology list gets TechBuyableSelection, which also has a yellow researching colour;
        // the structure list gets a plain BuyableSelection.
        BuyableSelection selection = tech ? Add<TechBuyableSelection>(entry, t => t.researchingColor = Color.yellow) : Add<BuyableSelection>(entry);
        selection.image = Picture(entry, "Icon");
        selection.name = Label(entry, "Name");
        selection.cost = Label(entry, "Cost");
        selection.selectedColor = Color.yellow;
        selection.affordableColor = Color.green;
        selection.unaffordableColor = Color.red;
        button.onClick.AddListener(selection.Selected);
        // Each list notifies the given targets, here the details panel and the canvas.
        return Add<BuyableList>(Obj(name, parent, true), l =>
        {
            l.selectionButtonPrefab = Prefab(entry);
            l.selectionColor = Color.yellow;
            l.notificationTargets.AddRange(targets);
        });
    }

    static void BuildUI(Content content)
    {
        GameObject canvas = Obj("GameUICanvas", null, true);
        GameUICanvas ui = Add<GameUICanvas>(canvas, u =>
        {
            u.hexDistanceColors = new[] { Color.white, Color.blue, Color.green };
            u.defaultHexColor = Color.gray;
        });
        GameObject panel = Obj("DetailsPanel", canvas, true);
        DetailsPanel details = Add<DetailsPanel>(panel);
        GameObject view;

        view = Obj("TerrainDetails", panel, true);
        details.terrainDetails = Add<TerrainDetails>(view, v => { v.icon = Picture(view, "Icon"); v.name = Label(view, "Name"); v.description = Label(view, "Description"); });
        view = Obj("ConstructionDetails", panel, true);
        details.constructionDetails = Add<ConstructionDetails>(view, v => { v.name = Label(view, "Name"); v.status = Label(view, "Status"); v.icon = Picture(view, "Icon"); });
        Press(view, "Cancel", details.constructionDetails.Cancel, "Cancel");
        view = Obj("StructureInstanceDetails", panel, true);
        // The lambda captures the variable view, not its value; v1 fixes this object in case the
        // lambda runs after view is reassigned.
        GameObject v1 = view;
        details.structureInstanceDetails = Add<StructureInstanceDetails>(view, v =>
        {
            v.currentName = Label(v1, "CurrentName");
            v.currentStatsContainer = Obj("CurrentStats", v1, true).transform;
            v.upgradeName = Label(v1, "UpgradeName");
            v.upgradeStatsContainer = Obj("UpgradeStats", v1, true).transform;
            v.sellPrice = Label(v1, "SellPrice");
            v.upgradePrice = Label(v1, "UpgradePrice");
        });
        // Sell stays a plain button, while Upgrade is greyed when not interactable.
        details.structureInstanceDetails.sellButton = Press(view, "Sell", details.structureInstanceDetails.Sell, "Sell");
        details.structureInstanceDetails.upgradeButton = Greyed(Press(view, "Upgrade", details.structureInstanceDetails.Upgrade, "Upgrade"));
        view = Obj("StructurePrefabDetails", panel, true);
        GameObject v2 = view;
        details.structurePrefabDetails = Add<StructurePrefabDetails>(view, v => { v.nameField = Label(v2, "Name"); v.description = Label(v2, "Description"); v.image = Picture(v2, "Image"); });
        view = Obj("ResearchDetails", panel, true);
        GameObject v3 = view;
        details.researchDetails = Add<ResearchDetails>(view, v => { v.nameField = Label(v3, "Name"); v.description = Label(v3, "Description"); v.image = Picture(v3, "Image"); });
        details.researchDetails.button = Greyed(Press(view, "StartResearch", details.researchDetails.StartResearch, "Start Research"));
        view = Obj("PowerUpDetails", panel, true);
        GameObject v4 = view;
        details.powerUpDetails = Add<PowerUpDetails>(view, v =>
        {
            v.nameField = Label(v4, "Name");
            v.description = Label(v4, "Description");
            v.cost = Label(v4, "Cost");
            v.image = Picture(v4, "Image");
            v.activationText = Label(v4, "Activation");
        });

        GameObject structures = Obj("Structures", canvas, true);
        GameObject research = Obj("Research", canvas, true);
        ui.structureList = List(structures, "StructureList", false, new[] { panel, canvas });
        // Bunker is added as a starting item of the list, not to the Player's StartingStructures.
        ui.structureList.startingItems.Add(content.structures["Bunker"].GetComponent<Structure>());
        ui.technologyList = List(research, "TechnologyList", true, new[] { panel, canvas });
        SelectionPanel tabs = Add<SelectionPanel>(Obj("SelectionPanel", canvas, true), t => { t.structureContainer = structures; t.technologyContainer = research; });
        Press(tabs.gameObject, "ShowStructures", tabs.ShowStructures, "Structures");
        Press(tabs.gameObject, "ShowResearch", tabs.ShowResearch, "Research");

        GameObject powerUpEntry = Obj("PowerUpButton", null, true);
        Button powerUpButton = Add<Button>(powerUpEntry);
        PowerUpButton pub = Add<PowerUpButton>(powerUpEntry, b =>
        {
            b.coldImage = Picture(powerUpEntry, "Cold");
            b.chargeImage = Picture(powerUpEntry, "Charge");
        });
        powerUpButton.onClick.AddListener(pub.Selected);
        GameObject powerUps = Obj("PowerUpList", canvas, true);
        ui.powerUpList = Add<PowerUpList>(powerUps, l =>
        {
            l.selectionButtonPrefab = Prefab(powerUpEntry);
            l.detailsPanel = details;
            l.notificationTargets.Add(powerUps);
        });

        GameObject notification = Obj("GameNotification", canvas, true);
        Add<Text>(notification);
        ui.gameNotification = Add<GameNotification>(notification);
        ui.detailsPanel = details;
        // The game scene's options dialog is a prefab with no parent, while the title scene builds
        // it directly under its canvas.
        ui.optionsDialog = Prefab(Options(null));
        ui.gameOverDialog = GameOverDialog();
        Press(canvas, "SlowDown", ui.SlowDown, "<<");
        Press(canvas, "SpeedUp", ui.SpeedUp, ">>");
        Press(canvas, "Options", ui.ShowOptions, "Options");

        GameObject stats = Obj("PlanetStats", canvas, true);
        // A named two-second clip attached to the population display.
        Add<AudioSource>(stats, a => a.clip = new AudioClip { name = "alarm", length = 2 });
        Add<PlanetStats>(stats, s =>
        {
            s.populationField = Label(stats, "Population");
            s.moneyField = Label(stats, "Money");
            s.lowPopWarning = Color.red;
        });
    }

    static GameObject GameOverDialog()
    {
        GameObject go = Obj("GameOverDialog", null, true);
        Add<CanvasGroup>(go);
        GameOver dialog = Add<GameOver>(go, g =>
        {
            g.titleScene = "Title";
            g.title = Label(go, "Title");
            g.text = Label(go, "Text");
            g.populationText = Label(go, "Population");
            g.stars = Enumerable.Range(1, 3).Select(i => Picture(go, "Star" + i, "star")).ToList();
            g.shadedStarColor = Color.gray;
            g.rewardText = Label(go, "Reward");
            g.winTitle = "Victory";
            g.winText = "The planet is safe.";
            g.lossTitle = "Defeat";
            g.lossText = "The planet has fallen.";
        });
        Press(go, "NewGame", dialog.NewGame, "New Game");
        return Prefab(go);
    }

    static T Help<T>(GameObject system, string id, int priority, string title, string text) where T : HelpEvent
    {
        // Each help object is named after its type and placed under the HelpSystem object.
        return Add<T>(Obj(typeof(T).Name, system), h => { h.id = id; h.priority = priority; h.title = title; h.text = text; });
    }

    static void BuildHelp()
    {
        GameObject go = Obj("HelpDialog", null, true);
        Add<CanvasGroup>(go);
        HelpDialog dialog = Add<HelpDialog>(go, d => { d.title = Label(go, "Title"); d.content = Label(go, "Content"); d.minDelay = 0.5f; });
        Press(go, "Dismiss", dialog.Dismiss, "Dismiss");
        // The toggle's object name "Help" is what the "toggle" command matches.
        Toggle toggle = Child<Toggle>(go, "Help");
        // The listener ignores the new value and passes the toggle itself to OnToggle.
        toggle.onValueChanged.AddListener(on => dialog.OnToggle(toggle));

        GameObject system = Obj("HelpSystem");
        Add<HelpSystem>(system, h => h.helpDialog = dialog);
        // Priorities run from 10 down to 1, with MissilesHelp and PowerUpHelp both at 6.
        Help<LowPopHelp>(system, "lowpop", 10, "Population low", "Fewer than 100 million people are left. Build bunkers and shoot down the attackers.");
        Help<DelayedHelp>(system, "welcome", 9, "Welcome, commander", "Choose a structure in the list, then click an empty cell to build it.");
        Help<IonHelp>(system, "ion", 8, "Ion cannons", "Ion cannons shoot the ships down. Build one from the structure list.");
        Help<BunkerHelp>(system, "bunker", 7, "Bunkers", "Bunkers protect the people in the cells around them.");
        Help<MissilesHelp>(system, "missiles", 6, "Missiles", "Missile complexes are researched. Their missiles track and blast ships.");
        Help<PowerUpHelp>(system, "powerup", 6, "Power-ups", "A power-up is ready. Choose it, then click where it should act.");
        // Tech and upgrade hints get minimumTime values of 30 and 60; the others keep their
        // defaults.
        Help<TechHelp>(system, "tech", 5, "Research", "Open the research tab and research a technology.").minimumTime = 30;
        Help<UpgradeHelp>(system, "upgrade", 4, "Upgrades", "Click a structure and upgrade it to make it stronger.").minimumTime = 60;
        Help<StatHelp>(system, "stats", 3, "Cell bonuses", "Highlighted cells show the bonus this structure gives them.");
        Help<GoodWorkHelp>(system, "goodwork", 2, "Good work", "Your first upgrade is done.");
        Help<AntimatterHelp>(system, "antimatter", 1, "Antimatter", "Research antimatter to wipe out whole fleets at once.");
    }
}
