using System.Collections.Generic;
using UnityEngine;

namespace Zaltanix.Zombies.Model.Pathfinder
{
    /// <summary>
    /// The pathfinder's grid: one node per base camp cell, with what stands on it. Characters walk
    /// along a row through rooms and the outside ground, and change rows only on stairs.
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
            return type == INodeType.Room || type == INodeType.Stairs || type == INodeType.Outside;
        }

        /// <summary>
        /// The shortest walk between two cells, both included (breadth first: left and right on a
        /// walkable row, up and down between stairs nodes). Empty when there is none.
        /// </summary>
        public List<Vector2> FindPath(int fromX, int fromY, int toX, int toY)
        {
            var path = new List<Vector2>();
            if (!IsWalkable(fromX, fromY) || !IsWalkable(toX, toY))
            {
                return path;
            }

            var previous = new Dictionary<int, int>();
            var queue = new Queue<int>();
            int start = fromY * Width + fromX;
            int goal = toY * Width + toX;
            previous[start] = start;
            queue.Enqueue(start);

            while (queue.Count > 0)
            {
                int current = queue.Dequeue();
                if (current == goal)
                {
                    break;
                }

                int x = current % Width;
                int y = current / Width;
                bool stairs = GetNode(x, y) == INodeType.Stairs;
                int[,] steps = { { -1, 0 }, { 1, 0 }, { 0, -1 }, { 0, 1 } };
                for (int i = 0; i < 4; i++)
                {
                    int nx = x + steps[i, 0];
                    int ny = y + steps[i, 1];
                    bool vertical = steps[i, 1] != 0;
                    if (!IsWalkable(nx, ny) || (vertical && (!stairs || GetNode(nx, ny) != INodeType.Stairs)))
                    {
                        continue;
                    }

                    int next = ny * Width + nx;
                    if (!previous.ContainsKey(next))
                    {
                        previous[next] = current;
                        queue.Enqueue(next);
                    }
                }
            }

            if (!previous.ContainsKey(goal))
            {
                return path;
            }

            for (int node = goal; ; node = previous[node])
            {
                path.Insert(0, new Vector2(node % Width, node / Width));
                if (node == start)
                {
                    break;
                }
            }
            return path;
        }
    }
}
