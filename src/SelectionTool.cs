/*
 * Remembers the last clicked block and, on each update, snaps that block's Y rotation to the
 * nearest multiple of 90 degrees whenever its angles change.
 */
using UnityEngine;

public class SelectionTool : BaseTool
{
	protected Transform _cursor;
	protected Transform _buy_object;
	protected Material _material;
	
	private Block			_current_selection;
	private Vector3			_last_rotation;
	
	
	public override void ProcessBlockClick( Block block, Vector3 hitPoint )
	{
		_current_selection = block;
	}
	
	
	public override void ProcessUpdate()
	{
		if( _current_selection )
			process_rotation();
	}
	
	
	void process_rotation()
	{
		var rotation = _current_selection.transform.localRotation.eulerAngles;
		if( rotation == _last_rotation )
			return;

		// snap the rotation to 90 degree angles
		rotation.x = rotation.z = 0;
		// For example, 130 degrees gives 130/90 = 1.44, which rounds to 1, so the result is 90.
		var newRot = Mathf.Round( rotation.y / 90f ) * 90f;
		_current_selection.SetRotation( newRot );
		
		_last_rotation = rotation;

	}

}
