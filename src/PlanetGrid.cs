/*
 * Hex grid for a planet. InitGrid tags each cell with its coordinate and hides the listed cells.
 * Start builds the PlanetStart structures, then fills every cell still empty with
 * defaultStructure. A click focuses the clicked cell. On an idle empty tile with a build chosen,
 * the click buys and starts that build when Planet money covers it; otherwise it opens the details
 * panel. While a cell is selected, Update keeps a range ring over its weapon and redraws boost
 * rings whenever its structure changes.
 */
using UnityEngine;
using System.Collections;
using Gamelogic.Grids;
using System.Collections.Generic;

public class PlanetGrid : GridBehaviour<FlatHexPoint> {
    /// <summary>
    /// Alpha for every tile that is not focused; only the focused tile is drawn at 1.
    /// </summary>
    public const float UNFOCUS_ALPHA = .7f;
    public GameObject defaultStructure;
    public GameObject rangeRingInstance;
    public bool showStats;
    public Stat displayedStat;
    public List<Vector2> hiddenCells;

    /// <summary>
    /// Highest world y of any cell. It is only ever raised in Start, so it keeps its initial value
    /// when every cell lies lower.
    /// </summary>
    public float topRowY = 0;
    public float TopRowY {
        get {
            return topRowY;
        }
    }

    public bool interactive = true;

    private HexTileCell selectedCell;
    /// <summary>
    /// The structure whose stats were last drawn, so Update can tell when a finished build has
    /// replaced it.
    /// </summary>
    private Structure selectedStructure;
    public override void InitGrid() {
        base.InitGrid();
        foreach (FlatHexPoint point in Grid) {
            HexTileCell c = (HexTileCell) Grid[point];
            c.gridCoord = point;
            c.Alpha = UNFOCUS_ALPHA;

            foreach (Vector2 hidden in hiddenCells) {
                if (hidden.x == point.X && hidden.y == point.Y) {
                    c.gameObject.SetActive(false);
                    break;
                }
            }
        }
    }
    /// <summary>
    /// For each point, a matching PlanetStart entry is built instantly first. Instant builds run
    /// FinishBuild, which sets Structure, so only cells still without a Structure receive
    /// defaultStructure.
    /// </summary>
    private void Start() {
        showStats = false;

        rangeRingInstance = Instantiate(GameData.Instance.rangeRingPrefab);
        rangeRingInstance.SetActive(false);

        PlanetStart startInfo = GetComponent<PlanetStart>();

        foreach (FlatHexPoint point in Grid) {
            if (startInfo != null) {
                foreach (KeyValuePair<Vector2, GameObject> start in startInfo.startingStructures) {
                    Vector2 specialCoord = start.Key;
                    if (specialCoord.x == point.X && specialCoord.y == point.Y) {
                        BuildStructure(point, start.Value, true);
                        break;
                    }
                }
            }
            HexTileCell c = (HexTileCell)Grid[point];
            c.Color = GameUICanvas.Instance.defaultHexColor;
            if (c.Structure == null) {
                BuildStructure(point, defaultStructure, true);
            }

            if (c.transform.position.y > topRowY) {
                topRowY = c.transform.position.y;
            }
        }
    }

    private void Update() {
        if (selectedCell != null) {
            if (selectedStructure != selectedCell.Structure) {
                selectedStructure = selectedCell.Structure;
                ShowStats(selectedStructure);
            }
            if (selectedStructure.Weapon != null) {
                rangeRingInstance.SetActive(true);
                rangeRingInstance.transform.position = selectedStructure.transform.position;
                // The ring is scaled to the weapon's diameter, so Range 3 gives a 6 by 6 scale.
                Vector3 rangeScale = new Vector3(selectedStructure.Weapon.Range * 2, selectedStructure.Weapon.Range * 2, 1);
                rangeRingInstance.transform.localScale = rangeScale;
            } else {
                rangeRingInstance.SetActive(false);
            }
        }
    }

    /// <summary>
    /// A prefab without a Structure is only warned about here; HexTileCell.BuildStructure then
    /// throws for it.
    /// </summary>
    public void BuildStructure(FlatHexPoint point, GameObject prefab, bool instant = false) {
        if (prefab.GetComponent<Structure>() == null) {
            Debug.LogWarning("Prefab has no structure component.");
        }

        HexTileCell cell = (HexTileCell) Grid[point];
        if (cell == null) {
            return;
        }
        cell.BuildStructure(prefab, instant);
    }

    /// <summary>
    /// MousePosition gives the grid point under the mouse. The previous selection and its neighbors
    /// up to distance 2 go back to the default color before the new cell is focused.
    /// </summary>
    private void OnClick() {
        if (!interactive) {
            return;
        }
        GameObject choice = GameUICanvas.Instance.BuildChoice;
        HexTileCell cell = (HexTileCell)Grid[MousePosition];
        if (cell == null) {
            return;
        }
        if (selectedCell != null) {
            selectedCell.IsFocus = false;
            selectedCell.Color = GameUICanvas.Instance.defaultHexColor;
            ColorNeighbors(selectedCell, GameUICanvas.Instance.defaultHexColor, 2);
        }
        selectedCell = cell;
        selectedStructure = selectedCell.Structure;
        selectedCell.IsFocus = true;
        selectedCell.Color = GameUICanvas.Instance.hexDistanceColors[0];
        if (cell.StructureInstance != null) {
            if (cell.StructureInstance.GetComponent<Structure>() as EmptyStructure) {
                showStats = false;
                // Buying needs an idle empty tile, a build chosen in the UI and enough money. The
                // cost is deducted here and recorded with StatsManager.
                if (!cell.IsBuilding && choice != null) {
                    int cost = choice.GetComponent<Structure>().cost;
                    if (cost <= Planet.Instance.Money) {
                        cell.BuildStructure(choice);
                        Planet.Instance.Money -= cost;
                        StatsManager.Instance.BoughtStructure(choice.GetComponent<Structure>());
                    }
                }
                if (cell.IsBuilding) {
                    GameUICanvas.Instance.detailsPanel.ShowConstruction(cell);
                }
            } else {
                showStats = true;
                if (cell.Structure as TerrainStructure) {
                    GameUICanvas.Instance.detailsPanel.ShowTerrain(cell.Structure as TerrainStructure);
                } else {
                    GameUICanvas.Instance.detailsPanel.ShowInstance(cell.Structure);
                }
                ShowStats(cell.Structure);
                cell.Color = GameUICanvas.Instance.hexDistanceColors[0];
            }
        }
    }
    /// <summary>
    /// Resets every cell's bonus label and color. For a stat boost structure, ring i gets the label
    /// "+modifierDistances[i]" and the color hexDistanceColors[i], where ring 0 is the structure's
    /// own cell. So modifierDistances {5, 2} marks the cell +5 and its adjacent cells +2.
    /// hexDistanceColors needs at least as many entries as modifierDistances.
    /// </summary>
    private void ShowStats(Structure structure) {
        foreach (FlatHexPoint point in Grid) {
            HexTileCell c = (HexTileCell)Grid[point];
            c.bonusStat.gameObject.SetActive(false);
            c.Color = GameUICanvas.Instance.defaultHexColor;
        }
        if (structure as StatBoostStructure) {
            StatBoostStructure booster = structure as StatBoostStructure;
            for (int i = 0; i < booster.modifierDistances.Length; i++) {
                int mod = booster.modifierDistances[i];
                List<HexTileCell> neighbors = GetNeighborRing(structure.cell, i);
                foreach (HexTileCell neighbor in neighbors) {
                    neighbor.bonusStat.gameObject.SetActive(true);
                    neighbor.bonusStat.text = "+" + mod;
                    neighbor.Color = GameUICanvas.Instance.hexDistanceColors[i];
                }
            }
        }
    }

    public HexTileCell GetCellAt(Vector3 position) {
        return Grid[Map[position]] as HexTileCell;
    }

    public List<HexTileCell> GetNeighbors(HexTileCell cell) {
        List<HexTileCell> neighbors = new List<HexTileCell>();

        IEnumerable<FlatHexPoint> neighborIt = Grid.GetNeighbors(cell.gridCoord);
        foreach (FlatHexPoint point in neighborIt) {
            HexTileCell near = Grid[point] as HexTileCell;
            if (near != null) {
                neighbors.Add(near);
            }
            
        }
        return neighbors;
    }

    /// <summary>
    /// Returns every cell within dist steps, including the cell itself, taken from a spiral of size
    /// dist + 1.
    /// </summary>
    public List<HexTileCell> GetNeighbors(HexTileCell cell, int dist) {
        List<HexTileCell> neighbors = new List<HexTileCell>();

        FlatHexGrid<TileCell> hexGrid = (FlatHexGrid<TileCell>)Grid;
        foreach (FlatHexPoint point in hexGrid.GetSpiralIterator(cell.gridCoord, dist + 1)) {
            HexTileCell near = Grid[point] as HexTileCell;
            if (near != null) {
                neighbors.Add(near);
            }
        }

        return neighbors;
    }

    /// <summary>
    /// Returns only the cells exactly dist steps away, so dist 0 gives just the cell itself.
    /// </summary>
    public List<HexTileCell> GetNeighborRing(HexTileCell cell, int dist) {
        List<HexTileCell> neighbors = new List<HexTileCell>();

        FlatHexGrid<TileCell> hexGrid = (FlatHexGrid<TileCell>)Grid;
        foreach (FlatHexPoint point in hexGrid.GetSpiralIterator(cell.gridCoord, dist + 1)) {
            HexTileCell near = Grid[point] as HexTileCell;
            int curDist = cell.gridCoord.DistanceFrom(near.gridCoord);
            if (near != null && curDist == dist) {
                neighbors.Add(near);
            }
        }
        return neighbors;
    }


    /// <summary>
    /// Tints the whole area out to dist; ColorNeighborRing below tints only its outer ring.
    /// </summary>
    void ColorNeighbors(HexTileCell cell, Color color, int dist) {
        List<HexTileCell> neighbors = GetNeighbors(cell, dist);
        foreach (HexTileCell neighbor in neighbors) {
            neighbor.Color = color;
        }
    }

    void ColorNeighborRing(HexTileCell cell, Color color, int dist) {
        List<HexTileCell> neighbors = GetNeighborRing(cell, dist);
        foreach (HexTileCell neighbor in neighbors) {
            neighbor.Color = color;
        }
    }

}
