/*
 * Marker that shows a skill's reach as a flat disc and returns to the pool when hidden. Setting
 * Radius scales the geometry child to twice the radius on X and Z and flattens Y, so a radius of 3
 * gives (6, 0, 6).
 */
using UnityEngine;

public class SkillRange : GameHelper
{
    public Transform geometry;

    float radius = 1.0f;

    public override GameHelperTypes Type
    {
        get
        {
            return GameHelperTypes.SkillRange;
        }
    }

    public float Radius
    {
        get
        {
            return radius;
        }
        set
        {
            radius = value;
            geometry.localScale = new Vector3(value * 2.0f, 0.0f, value * 2.0f);
        }
    }

    public Color MarkerColor
    {
        get
        {
            return geometry.GetComponent<Renderer>().material.color;
        }
        set
        {
            geometry.GetComponent<Renderer>().material.color = value;
        }
    }

    public override void Reset()
    {
        base.Reset();
        // Reset moves the marker to its parent's origin and restores unit scale, but leaves the
        // stored radius unchanged.
        transform.localPosition = Vector3.zero;
        geometry.localScale = Vector3.one;
    }
}
