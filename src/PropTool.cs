/*
 * Prop placement tool: Init replaces any previous cursor with a fresh instance of the given
 * prefab, pointer moves position it, and ProcessDestroy removes the cursor.
 */
using UnityEngine;

public class PropTool : BaseTool
{
	protected BaseProp cursor;
	protected GameObject subTool;
	protected Material material;
	


	public override void Init( object subTool = null )
	{
		// Destroying first keeps only one cursor alive when Init is called again.
		if( cursor )
			Object.DestroyImmediate( cursor.gameObject );
			
		if( subTool != null )
		{
			this.subTool = subTool as GameObject;
			var go = Object.Instantiate( this.subTool );
			cursor = go.GetComponent<BaseProp>();
			
			// temp parent for props
			ParentManager.SetTempParent( cursor );
		}
	}
	
	
	public override int raycastMask
	{
		get { return 1 << LayerMask.NameToLayer( "Level Geometry" ); }
	}
	
	
	public override void ProcessUpdate()
	{
	}

	
	public override bool ProcessClick( int x, int z )
	{
		if( subTool != null )
		{
		}

		return true;
	}


	public override void ProcessVectorMove( Vector3 pos )
	{
		if( cursor )
		{
			cursor.cached_transform.localPosition = pos;
			// Each GUI rotation step is 90 degrees about Y, so a value of 3 faces 270.
			cursor.cached_transform.localRotation = Quaternion.Euler( 0, Config.CURRENT_GUI_ROTATION * 90f, 0 );
		}
	}
	
	
	public override void ProcessDestroy()
	{
		if( cursor )
			Object.DestroyImmediate( cursor.gameObject );
	}
}
