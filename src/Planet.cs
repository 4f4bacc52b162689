using UnityEngine;
using System.Collections.Generic;
using FullInspector;

/***
 * Singleton component that represents the overall state of the planet you are defending.
 *
 */
public class Planet : BaseBehavior
{
	// Defines simulation speed, how often we recalculate resources, growth, etc (in seconds).
	public const float TICK_SIZE = 1f;

	public PlanetGrid planetGrid;
	public PlanetShields planetShields;

	public float lowPopWarning;
	public float maxPopulation;

    public float minGrowth = 0.001f;
    public float maxGrowth = 0.01f;

	private float population;
	private float money;

	// How often we tick the simulation, in seconds.
	// May have hard upper bound, want logic to appear fast to the player.
	private float _tickCounter;

    // Check / cache neighbors here.
    private StatCache statCache = new StatCache();

	private Dictionary<HexTileCell, List<HexTileCell> > dist2neighbors = new Dictionary<HexTileCell, List<HexTileCell>>();

	public float baseIncome = 1f;

	public float moneyPerPop = 0.01f;

    private static Planet _instance;

	protected Planet() {}

    public static Planet Instance {
        get {
            if (_instance == null)
            {
                // lazy load it on the first call
                if (FindObjectsOfType(typeof(Planet)).Length != 1)
                {
                    Debug.LogWarning("There should be exactly one object with a Planet component in the scene.");
                }
                _instance = (Planet)FindObjectOfType(typeof(Planet));
            }
            return _instance;
        }
    }

	/// <summary>
	/// The setter clamps to zero. Mission.Update relies on an exact 0 to detect game over.
	/// </summary>
	public float Population {

		get { return population; }
		set {
			population = value;
			if(population < 0.0f) population = 0.0f;
		}
	}

	public float Money {
		get { return money; }
		set {
			money = value;
			if(money < 0.0f) money = 0.0f;
		}
	}

	public float PopulationPercent {
		get {
			if(maxPopulation > 0.0f) {
				return population / maxPopulation;
			}
			return 0f;
		}
	}

    public Dictionary<Stat, int> baseStatValues;

    public List<Structure> structures = new List<Structure>();

    protected override void Awake()
    {
        base.Awake();

        // Flush the cache.
        statCache = new StatCache();

        dist2neighbors = new Dictionary<HexTileCell, List<HexTileCell>>();

		// A maxPopulation below 1 falls back to 1000, which keeps the divisions in growth and
		// percent away from zero.
		if(maxPopulation < 1f) maxPopulation = 1000f;

    }

	void Update() {


        if (Mission.Instance.IsGameOver) return;
		_tickCounter += Time.deltaTime;



		// The counter is reset to zero rather than reduced by TICK_SIZE, so any leftover time is
		// dropped. At most one tick runs per frame.
		if(_tickCounter >= TICK_SIZE) {
			Tick();
			_tickCounter = 0.0f;
		}

		// Do some garbage collection for missing structures
		for(int i = structures.Count - 1; i >= 0; i--)
		{
			if(structures[i] == null)
            {
				structures.RemoveAt(i);
            }
		}



	}

	public void AdjustBaseStat(Stat stat, int delta) {
        if(!baseStatValues.ContainsKey(stat))
            // non-initialized stats start at 0
            baseStatValues[stat] = 0;
		baseStatValues[stat] += delta;
	}

    // Note: important logic here
    public int GetStatValue(Stat stat, HexTileCell cell) {

        int statval = 0;

        float cachetime = statCache.GetCacheTime(cell, stat);

        // A stat that was never cached has no cache time, so it is worked out on first use.
        if (Time.timeSinceLevelLoad - cachetime < GameData.Instance.statCacheLifetime)
            return statCache.GetStatVal(cell, stat);

        
        if(cell == null)
        {
            return 0;
        }


        if(baseStatValues == null)
        {
            Debug.Log("BaseStatValues is null");
        }

        // start with base value
        if (baseStatValues.ContainsKey(stat))
            statval = baseStatValues[stat];

        // Structure modifiers

        if (cell.Structure != null)
        {
            foreach(PowerUp powerUp in cell.Structure.powerUps)
            {
                statval += powerUp.GetStatModifier(stat);
            }
        }

        // Neighbor modifiers

        // So that we don't have two neighborhood checks, here we will apply
        // modifiers to a certain distance, that way we will have a different neighborhood
        // range that different buildings can use.
        // Inner distance of 1 means direct neighbors.


        List<HexTileCell> neighbors;
        // The two-ring neighbour list of each cell is computed once and then reused for the life
        // of the Planet.
        if (dist2neighbors.ContainsKey(cell))
        {
            neighbors = dist2neighbors[cell];
        }
        else
        {
            neighbors = planetGrid.GetNeighbors(cell, 2);
            dist2neighbors[cell] = neighbors;
        }

        foreach(HexTileCell neighborCell in neighbors)
        {
            if(neighborCell.Structure != null)
            {

                Structure nstructure = neighborCell.Structure; 
				// The hex distance is passed on, so a structure can scale or limit its bonus by
				// ring (1 = adjacent, 2 = second ring).
				int distance = cell.gridCoord.DistanceFrom(neighborCell.gridCoord);
				statval += nstructure.GetNeighborStatModifier(stat, distance);
            }
        }

        statCache.CacheStat(cell, stat, statval);

        return statval;
    }

    public void AddStructure(Structure structure)
    {
        structures.Add(structure);
    }

    void Tick() {

		population += GetPopulationGrowth(population);

        money += population * moneyPerPop + baseIncome;

		// call tick on all structures
		foreach(Structure structure in structures) {
			if(structure != null) {
				structure.SendMessage("Tick", null, SendMessageOptions.DontRequireReceiver);
			}
		}
    }


	/// <summary>
	/// Returns the population gain for one tick; zero once the population reaches maxPopulation.
	/// </summary>
	public float GetPopulationGrowth(float pop)
    {
        if (pop >= maxPopulation)
        {
            return 0;
        }
        // growth rate should range from (min,max) (0.01,0.05) as % of population
        // when population is at 0, growth rate is at min
        // when population is 50% max population, growth is average
        // when population is at max or above, grwoth is 0%

        // interpolate from % max population to growth percent
        // https://www.wolframalpha.com/input/?i=y%3Dx%5E3
        // y = x^3
		float popPercent = Mathf.Pow((maxPopulation - population) / maxPopulation, 3);

        // growth percentage
		float growth = Mathf.Lerp(minGrowth, maxGrowth, popPercent);

        // lerp population by this percentage
        return growth * pop;
    }


}
