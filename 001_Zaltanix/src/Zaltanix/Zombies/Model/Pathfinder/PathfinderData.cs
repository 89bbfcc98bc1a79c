/*
 * Stores one node type per grid cell, with the grid size set by the constructor or by Resize.
 * Reading outside the grid gives Empty and writing outside it is ignored, so IsWalkable is false
 * there.
 */
namespace Zaltanix.Zombies.Model.Pathfinder
{
    /// <summary>
    /// The pathfinder's grid: one node per base camp cell, with what stands on it; rooms, stairs
    /// and the outside ground are walkable.
    /// </summary>
    public class PathfinderData
    {
        public int Width { get; private set; }
        public int Height { get; private set; }

        private INodeType[,] _nodes;

        public PathfinderData(int width, int height)
        {
            Resize(width, height);
        }

        public void Resize(int width, int height)
        {
            Width = width;
            Height = height;
            // Resize discards all earlier nodes; every cell of the new array starts as Empty, the
            // enum's first value.
            _nodes = new INodeType[width, height];
        }

        public INodeType GetNode(int x, int y)
        {
            if (x < 0 || y < 0 || x >= Width || y >= Height)
            {
                return INodeType.Empty;
            }
            return _nodes[x, y];
        }

        public void SetNode(int x, int y, INodeType type)
        {
            if (x >= 0 && y >= 0 && x < Width && y < Height)
            {
                _nodes[x, y] = type;
            }
        }

        public bool IsWalkable(int x, int y)
        {
            INodeType type = GetNode(x, y);
            // Empty and Max are the node types that cannot be walked on.
            return type == INodeType.Room || type == INodeType.Stairs || type == INodeType.Outside;
        }
    }
}
