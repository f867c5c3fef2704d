/*
 * Assigns sprite sorting orders to the IsoObject children of this object by a depth-first
 * topological sort. UpdateIsoObjectList snapshots the children. TopoSort rebuilds each object's
 * BehindObjects from pairwise CompareTo results, then walks them so every object is numbered after
 * everything in its BehindObjects. Both methods share _isoLock, so the list cannot be swapped
 * mid-sort.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

using ZALNOLOR.Services;

namespace ZALNOLOR.Managers
{
    [ExecuteInEditMode]
    public class IsoSortingManager : MonoBehaviour
    {
        object _isoLock = new object();

        private UserService _UserService;
        public UserService UserService
        {
            get
            {
                if (_UserService == null)
                {
                    _UserService = Melsatra.SC.Resolve<UserService>();
                }
                return _UserService;
            }
        }

        private int maxDepth;
        private List<IsoObject> _isoObjectList;

        public void Init()
        {
            UpdateIsoObjectList();
        }

        public void UpdateIsoObjectList()
        {
            lock (_isoLock)
            {
                // Replaces the snapshot; children added or removed later are ignored by TopoSort
                // until this runs again.
                _isoObjectList = GetComponentsInChildren<IsoObject>().ToList();
            }
        }

        /// <summary>
        /// Compares every pair, so cost grows with the square of the object count; Visited is reset
        /// here so the following walk starts fresh.
        /// </summary>
        public void CalcDependencies(List<IsoObject> isoObjs)
        {
            foreach (var obj in isoObjs)
            {
                if (obj == null)
                    continue;
                obj.BehindObjects.Clear();
                foreach (var compareObj in isoObjs)
                {
                    if (obj == compareObj)
                        continue;
                    if (obj.CompareTo(compareObj) >= 1)
                        obj.BehindObjects.Add(compareObj);
                }
                obj.Visited = false;
            }
        }

        public void TopoSort()
        {
            lock (_isoLock)
            {
                CalcDependencies(_isoObjectList);
                maxDepth = 0;
                foreach (var obj in _isoObjectList)
                {
                    if (obj == null)
                        continue;
                    visitNode(obj);
                }
            }
        }

        /// <summary>
        /// Visited is marked before recursing, which stops cycles in BehindObjects from recursing
        /// forever. Depth is assigned only after all behind nodes, so they get lower orders.
        /// </summary>
        void visitNode(IsoObject node)
        {
            if (!node.Visited)
            {
                node.Visited = true;
                foreach (var behindNode in node.BehindObjects.ToList())
                {
                    visitNode(behindNode);
                }
                // Depths step by 3 from 0 on each sort, e.g. 3, 6, 9, and the object's sprites
                // take Depth-1, Depth+1 and Depth+2.
                node.Depth = maxDepth += 3;
                if (node.FgSprite != null)
                    node.FgSprite.sortingOrder = node.Depth + 1;

                if (node.FgSprite2 != null)
                    node.FgSprite2.sortingOrder = node.Depth + 2;

                if (node.BgSprite != null)
                    node.BgSprite.sortingOrder = node.Depth - 1;
            }
        }
    }
}
