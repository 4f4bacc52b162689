// Small replacement for the hex grid library (Gamelogic.Grids): cells, grid behaviours and the
// builder that makes a grid of cells when its object wakes.
using UnityEngine;

namespace Gamelogic.Grids
{
    public abstract class TileCell : MonoBehaviour, IColorableCell, IGLScriptableObject
    {
        public abstract Color Color { get; set; }
        public abstract Vector2 Dimensions { get; }
        public abstract void __UpdatePresentation(bool forceUpdate);
        public abstract void SetAngle(float angle);
        public abstract void AddAngle(float angle);
    }

    public abstract class GridBehaviour<TPoint> : MonoBehaviour where TPoint : IGridPoint<TPoint>
    {
        public IGrid<TileCell, TPoint> Grid { get; set; }
        public IMap3D<TPoint> Map { get; set; }

        /// <summary>The point under the mouse.</summary>
        public TPoint MousePosition
        {
            get { return Map[Camera.main.ScreenPointToRay(Input.mousePosition).origin]; }
        }

        /// <summary>Called by the builder once the grid holds its cells.</summary>
        public virtual void InitGrid() { }
    }

    /// <summary>Lets a component on the builder's object make the grid's shape.</summary>
    public class CustomGridBuilder : MonoBehaviour
    {
        public virtual IGrid<TCell, TPoint> MakeGrid<TCell, TPoint>() where TPoint : IGridPoint<TPoint>
        {
            FlatHexTileGridBuilder builder = GetComponent<FlatHexTileGridBuilder>();
            if (typeof(TPoint) == typeof(FlatHexPoint) && builder != null)
            {
                return (IGrid<TCell, TPoint>)(object)new FlatHexGrid<TCell>(builder.width, builder.height);
            }
            return null;
        }
    }

    /// <summary>
    /// When its object wakes, makes a flat hex grid of width x height cells from cellPrefab, each a
    /// child named by its point, hands grid and map to the GridBehaviour on the same object and calls
    /// its InitGrid. A left click over a cell sends "OnClick" to the object.
    /// </summary>
    public class FlatHexTileGridBuilder : MonoBehaviour
    {
        public TileCell cellPrefab;
        public int width = 1, height = 1;
        public float cellSize = 1f;

        GridBehaviour<FlatHexPoint> gridBehaviour;

        void Awake()
        {
            CustomGridBuilder custom = GetComponent<CustomGridBuilder>();
            IGrid<TileCell, FlatHexPoint> grid = custom != null ? custom.MakeGrid<TileCell, FlatHexPoint>() : new FlatHexGrid<TileCell>(width, height);
            FlatHexMap map = new FlatHexMap(transform, cellSize);
            foreach (FlatHexPoint point in grid)
            {
                TileCell cell = Instantiate(cellPrefab, transform);
                cell.name = point.ToString();
                cell.transform.localPosition = map.To2D()[point];
                grid[point] = cell;
            }
            gridBehaviour = GetComponent<GridBehaviour<FlatHexPoint>>();
            if (gridBehaviour != null)
            {
                gridBehaviour.Grid = grid;
                gridBehaviour.Map = map;
                gridBehaviour.InitGrid();
            }
        }

        void Update()
        {
            if (gridBehaviour != null && Input.GetMouseButtonDown(0) && Camera.main != null && gridBehaviour.Grid.Contains(gridBehaviour.MousePosition))
            {
                SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
