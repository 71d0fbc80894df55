using UnityEngine;

/// <summary>
/// Resource the player guards. A mob reaching it (TDEventType.MobReachedResource) takes it for
/// good; the fields still guarded at the end give the stars of a resources level.
/// </summary>
public class ResourceField : InteractiveObject
{
	public ResourceFieldModelType modelType;

	private bool state = true;

	public override ConstructionTypes ConstructionType
	{
		get { return ConstructionTypes.ResourceField; }
	}

	/// <summary>
	/// True while the field is still guarded.
	/// </summary>
	public bool State
	{
		get { return state; }
		set { state = value; }
	}
}
