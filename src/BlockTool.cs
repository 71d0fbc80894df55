/*
 * Adds no behavior to BaseTool; holds only protected cursor, sub-tool and material fields.
 */
using UnityEngine;

public class BlockTool : BaseTool
{
	protected Block _cursor;
	protected GameObject _sub_tool;
	
	protected Material		_material;
}
