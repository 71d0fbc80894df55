/*
 * Shows a tower's attack range as a flat, rotating disc. The action-driven Init first places the
 * disc through the base Init. Then, if a building panel exists and a tower was last built, it
 * moves the disc over that tower and sizes it to the tower's attack range with the solid material.
 */
using UnityEngine;

using Holoville.HOTween;

public class TowerRange : GameHelper
{
    public Transform geometry;

    public Material solidMaterial;
    public Material dashedMaterial;

    public EaseType easeType;

    public float tweenDuration = 0.5f;

    public Vector3 tweenRotation = Vector3.zero;

    float radius = 1.0f;

	public override GameHelperTypes Type
    {
        get
        {
            return GameHelperTypes.TowerRange;
        }
    }

    /// <summary>
    /// There is no setter; this reports the value last passed to the three-argument Init, and Reset
    /// leaves it unchanged.
    /// </summary>
    public float Radius
    {
        get
        {
            return radius;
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
        transform.localPosition = Vector3.zero;
        geometry.localScale = Vector3.one;
    }

    public override void Init(ShowGameHelperAction aShowGameHelperAction)
    {
        if (aShowGameHelperAction != null)
        {
            base.Init(aShowGameHelperAction);
            UIBuildingPanel buildingPanel = UIManager.GetPanel<UIBuildingPanel>();
            if (buildingPanel != null)
            {
                BaseTower lastBuiltTower = UIBuildingPanel.LastBuiltTower;
                if (lastBuiltTower != null)
                {
                    Init(lastBuiltTower.transform.position, lastBuiltTower.Attributes.attackRange, false);
                }
            }
        }
    }

    /// <summary>
    /// Sets the disc directly: the scale is twice the radius on X and Z with Y flattened, so a
    /// radius of 2.5 gives (5, 0, 5); the dashed or the solid material then replaces the renderer's
    /// material.
    /// </summary>
    public void Init(Vector3 aPosition, float aRadius, bool isDashed)
    {
        radius = aRadius;
        transform.localPosition = aPosition;
        geometry.localScale = new Vector3(aRadius * 2.0f, 0.0f, aRadius * 2.0f);
        geometry.GetComponent<Renderer>().material = isDashed ? dashedMaterial : solidMaterial;
    }

    public override void Hide()
    {
        base.Hide();
    }

    void Start()
    {
        // The geometry child turns without end by adding tweenRotation on each pass, on unscaled
        // time.
        HOTween.To(geometry, tweenDuration, new TweenParms().Prop("localRotation", tweenRotation, true).
            Loops(-1, LoopType.Incremental).Ease(easeType).UpdateType(UpdateType.TimeScaleIndependentUpdate));
    }
}
