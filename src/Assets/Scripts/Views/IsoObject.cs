using System.Collections.Generic;
using UnityEngine;
using ZALNOLOR.Views;

// A world object that IsoSortingManager puts in draw order: whatever stands in front of another is drawn over it.
// Position is its foot on the floor, Size the box it takes from there.
public class IsoObject : MonoBehaviour
{
    public SpriteRenderer FgSprite;
    public SpriteRenderer FgSprite2;
    public SpriteRenderer BgSprite;

    public Vector3 Size = Vector3.one;

    // Filled and read by IsoSortingManager.TopoSort.
    public List<IsoObject> BehindObjects = new List<IsoObject>();
    public bool Visited;
    public int Depth;

    public Vector3 Position
    {
        get
        {
            return transform.position;
        }

        set
        {
            transform.position = value;
        }
    }

    public void AssignSpot(IsoSpot isoSpot)
    {
        Position = isoSpot.Position;
        Size = isoSpot.Size;
    }

    // 1 when this object stands in front of the other one (the other is behind it), -1 when behind it,
    // 0 when their boxes overlap so that neither hides the other. The viewer looks along +y: a smaller y is nearer;
    // at the same depth a higher object (z) is drawn over a lower one.
    public int CompareTo(IsoObject other)
    {
        if (Position.y + Size.y <= other.Position.y)
        {
            return 1;
        }

        if (other.Position.y + other.Size.y <= Position.y)
        {
            return -1;
        }

        if (other.Position.z + other.Size.z <= Position.z)
        {
            return 1;
        }

        if (Position.z + Size.z <= other.Position.z)
        {
            return -1;
        }

        return 0;
    }
}
