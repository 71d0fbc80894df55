// Stand-in for the standard image effects' PostEffectsBase (outside library): the checks an image
// effect runs before rendering. With no renderer here, an effect is supported when its shader is there.
using UnityEngine;

public class PostEffectsBase : MonoBehaviour
{
	protected bool isSupported = true;

	public virtual void OnEnable()
	{
		isSupported = true;
	}

	public virtual bool CheckResources()
	{
		return isSupported;
	}

	protected bool CheckSupport(bool needDepth)
	{
		isSupported = true;
		return isSupported;
	}

	/// <summary>The given material when it already uses the shader, else a new one; a missing shader turns the effect off.</summary>
	protected Material CheckShaderAndCreateMaterial(Shader shader, Material material)
	{
		if (shader == null)
		{
			Debug.LogWarning("Missing shader in " + ToString());
			isSupported = false;
			enabled = false;
			return null;
		}
		if (material != null && material.shader == shader)
		{
			return material;
		}
		return new Material(shader);
	}

	protected void ReportAutoDisable()
	{
		Debug.LogWarning("The image effect " + ToString() + " has been disabled as it's not supported on the current platform.");
	}
}
