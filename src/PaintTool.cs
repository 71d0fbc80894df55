/*
 * Paints blocks with the texture name given to Init, choosing the face or a side by how high the
 * click hit the block.
 */
using UnityEngine;

public class PaintTool : BaseTool
{
	protected string texName;



	public override void Init( object subTool )
	{
		if( subTool != null )
		{
			texName = subTool as string;
			if( !string.IsNullOrEmpty( texName ) )
			{
			}
		}
	}
	
	
	public override int raycastMask
	{
		get { return 1 << LayerMask.NameToLayer( "Level Geometry" ); }
	}
	
	
	public override void ProcessUpdate()
	{
	}
	
	
	public override void ProcessBlockClick( Block block, Vector3 hitPoint )
	{
		if( !string.IsNullOrEmpty( texName ) )
		{
			// A hit 0.02 below the block's position paints the face; a hit 0.3 above it paints a
			// side.
			var delta = hitPoint - block.transform.localPosition;
			
			// top and bottom have a tolerance
			if( delta.y <= 0 && delta.y >= -0.05 )
				block.Paint( texName, Config.CURRENT_GUI_ROTATION );
			else
				block.PaintSide( texName );
		}
	}

}
