using UnityEngine;

/// <summary>
/// Base editor tool: every handler is a no-op, so subclasses override only the events they use.
/// </summary>
public class BaseTool
{
	public string	name;

	
	#region Public

	/// <summary>
	/// returns the layers to raycast against for this tool
	/// </summary>
	/// <value>The raycast mask.</value>
	public virtual int raycastMask
	{
		// << binds tighter than |, so this ORs two single-bit masks, e.g. layers 8 and 9 give 768.
		// An unknown layer name yields -1, and 1 << -1 shifts by 31.
		get { return 1 << LayerMask.NameToLayer( "Field" ) | 1 << LayerMask.NameToLayer( "Level Geometry" ); }
	}
	
	/// <summary>
	/// processes a click
	/// </summary>
	/// <param name="x">The x coordinate.</param>
	/// <param name="z">The z coordinate.</param>
	public virtual bool ProcessClick( int x, int z )
	{
		// False by default; PropTool returns true.
		return false;
	}
	
	
	/// <summary>
	/// called for blocks only on a mouseup
	/// </summary>
	/// <param name="block">Block.</param>
	/// <param name="hitPoint">Hit point.</param>
	public virtual void ProcessBlockClick( Block block, Vector3 hitPoint )
	{
	}
	
	
	/// <summary>
	/// processes a mousedown
	/// </summary>
	/// <param name="x">The x coordinate.</param>
	/// <param name="z">The z coordinate.</param>
	public virtual void ProcessMouseDown( int x, int z )
	{}
	
	
	/// <summary>
	/// processes a mouseup
	/// </summary>
	/// <param name="x">The x coordinate.</param>
	/// <param name="z">The z coordinate.</param>
	public virtual void ProcessMouseUp( int x, int z )
	{}
	

	/// <summary>
	/// processes the movement of the mouse across the X/Z grid
	/// </summary>
	/// <param name="x">The x coordinate.</param>
	/// <param name="z">The z coordinate.</param>
	public virtual void ProcessMove( int x, int z )
	{}
	
	
	/// <summary>
	/// processes the movement of the mouse in a raw vector
	/// </summary>
	/// <param name="pos">Position.</param>
	public virtual void ProcessVectorMove( Vector3 pos )
	{}

	
	/// <summary>
	/// processes an update
	/// </summary>
	public virtual void ProcessUpdate()
	{}
	
	
	/// <summary>
	/// called in the Init, which is the setting of the current tool
	/// usually used to destroy the cursor.  It starts the cursor if sub tools have been moved to the cursor
	/// </summary>
	public virtual void Init( object subTool = null )
	{}
	
	
	/// <summary>
	/// processes cleanup
	/// </summary>
	public virtual void ProcessDestroy()
	{}
	#endregion

}
