/*
 * Blurs the camera's image with a three-pass material. It first blits into a smaller temporary
 * texture, then for each iteration blits twice more, swapping between temporaries. OnRenderImage
 * does this every frame and keeps the last result in currentRenderTexture. getStaticRenderTexture
 * instead renders the camera once into a screen-sized texture and returns a blurred copy, with
 * isRenderingSnapshot making OnRenderImage pass that render through. Both paths share the material
 * and the held texture, which OnDisable and OnDestroy release.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof (Camera))]
public class Blur : PostEffectsBase
{
    [SerializeField] 
    private Camera blurCamera;
    [SerializeField] 
    private Shader blurShader;
    /// <summary>
    /// CheckResources creates this only when it is null, and OnDisable destroys it;
    /// setSourceRenderTexture can swap in another.
    /// </summary>
    internal Material currentRenderTextureMaterial;
    /// <summary>
    /// Holds the newest blurred result. OnRenderImage releases and replaces it each frame, and
    /// OnDisable releases it.
    /// </summary>
    internal RenderTexture currentRenderTexture;
    /// <summary>
    /// True only while getStaticRenderTexture calls blurCamera.Render.
    /// </summary>
    private bool isRenderingSnapshot;
    [SerializeField, Range(0, 2)] 
    private int downsample = 1;
	
	[SerializeField, Range(0.0f, 10.0f)]
	private float blurSize = 3.0f;
	
	[SerializeField, Range(1, 4)] 
    private int blurIterations = 2;
    [SerializeField] 
    private Color blurColor = new Color(0.5f, 0.5f, 0.5f);

    private void Awake()
    {
        // RequireComponent guarantees a Camera on this object, so this fallback finds one.
        if (blurCamera == null)
        {
            blurCamera = GetComponent<Camera>();
        }
    }
	
	public override bool CheckResources ()
	{
		CheckSupport (false);
		
		if(currentRenderTextureMaterial == null)
		{
            currentRenderTextureMaterial = CheckShaderAndCreateMaterial(blurShader, currentRenderTextureMaterial);
        }
		
		if(!isSupported)
		{
            ReportAutoDisable ();
        }
		
		return isSupported;
	}

    /// <summary>
    /// A texture passed in earlier through setSourceRenderTexture is kept rather than replaced by a
    /// fresh snapshot.
    /// </summary>
    public override void OnEnable()
    {
        base.OnEnable();
        if (currentRenderTexture == null)
        {
            currentRenderTexture = getStaticRenderTexture();
        }
    }

    public void OnDisable()
    {
        if (currentRenderTexture != null)
        {
            RenderTexture.ReleaseTemporary(currentRenderTexture);
            currentRenderTexture = null;
        }
        if (currentRenderTextureMaterial != null)
        {
            DestroyImmediate(currentRenderTextureMaterial);
            currentRenderTextureMaterial = null;
        }
    }

    private void OnDestroy()
    {
        // OnDisable nulls both fields, so running it again after a disable does nothing.
        OnDisable();
    }


    /// <summary>
    /// A null argument leaves the current value in place, so either one can be replaced alone.
    /// </summary>
    internal void setSourceRenderTexture(RenderTexture aCurrentRenderTexture, Material aCurrentRenderTextureMaterial)
    {
        if (aCurrentRenderTexture != null)
        {
            currentRenderTexture = aCurrentRenderTexture;
        }

        if (aCurrentRenderTextureMaterial != null)
        {
            currentRenderTextureMaterial = aCurrentRenderTextureMaterial;
        }
    }

    /// <summary>
    /// Returns a temporary texture that the caller must release, or null when CheckResources fails.
    /// </summary>
    internal RenderTexture getStaticRenderTexture()
    {
        RenderTexture lRenderTextureSource = new RenderTexture(Screen.width, Screen.height, 24);
        blurCamera.targetTexture = lRenderTextureSource;
        // On this effect's own camera the render runs OnRenderImage, which lets the snapshot pass
        // unblurred: it is blurred once, below.
        isRenderingSnapshot = true;
        blurCamera.Render();
        isRenderingSnapshot = false;
        blurCamera.targetTexture = null;
		
        // Checked only after the snapshot render; on failure the screen-sized texture is destroyed
        // so it is not left behind.
        if( !CheckResources())
		{
			DestroyImmediate (lRenderTextureSource);
			return null;
		}
		
		// With downsample 1, widthMod is 0.5, so with blurSize 3 _Parameter starts as (1.5, -1.5,
		// 0, 0).
		float widthMod = 1.0f / (1.0f * (1<<downsample));
		
		currentRenderTextureMaterial.SetVector ("_Parameter", new Vector4 (blurSize * widthMod, -blurSize * widthMod, 0.0f, 0.0f));
		currentRenderTextureMaterial.SetVector ("_Color", blurColor);
		
		lRenderTextureSource.filterMode = FilterMode.Bilinear;
		
		// A 1920 by 1080 screen with downsample 1 gives 960 by 540.
		int rtW = lRenderTextureSource.width >> downsample;
		int rtH = lRenderTextureSource.height >> downsample;
		RenderTexture finalRenderTexture = RenderTexture.GetTemporary (rtW, rtH, 0, lRenderTextureSource.format);
		
		finalRenderTexture.filterMode = FilterMode.Bilinear;
		
		Graphics.Blit (lRenderTextureSource, finalRenderTexture, currentRenderTextureMaterial, 0);

        float offsetValue = 0f;
		
		for (int i = 0; i < blurIterations; i++)
		{
            // The offset grows by 1 per iteration; in the example above, iteration 1 sets
            // _Parameter to (2.5, -2.5, 0, 0).
            offsetValue = (float)i * 1.0f;

			currentRenderTextureMaterial.SetVector ("_Parameter", new Vector4 (blurSize * widthMod + offsetValue, -blurSize * widthMod - offsetValue, 0.0f, 0.0f));
			
			RenderTexture first = RenderTexture.GetTemporary (rtW, rtH, 0, lRenderTextureSource.format);
			
			first.filterMode = FilterMode.Bilinear;
			
			Graphics.Blit (finalRenderTexture, first, currentRenderTextureMaterial, 1);
			
			// The input is released once its result exists, so at most two temporaries are live at
			// a time.
			RenderTexture.ReleaseTemporary (finalRenderTexture);
			
			finalRenderTexture = first;
			
			first = RenderTexture.GetTemporary (rtW, rtH, 0, lRenderTextureSource.format);
			
			first.filterMode = FilterMode.Bilinear;
			
			Graphics.Blit (finalRenderTexture, first, currentRenderTextureMaterial, 2);
			
			RenderTexture.ReleaseTemporary (finalRenderTexture);
			
			finalRenderTexture = first;
		}
		// The source was made with new RenderTexture, not GetTemporary, so it is destroyed here
		// rather than returned to the pool.
		lRenderTextureSource.DiscardContents ();
		lRenderTextureSource.Release ();
		DestroyImmediate (lRenderTextureSource);
		
		return finalRenderTexture;
    }

    protected virtual void OnRenderImage (RenderTexture aSourceRenderTexture, RenderTexture aDestinationRenderTexture) 
	{
        // Releasing the previous frame's result first keeps one held texture at a time.
        if (currentRenderTexture != null)
        {
            RenderTexture.ReleaseTemporary(currentRenderTexture);
            currentRenderTexture = null;
        }

        // The snapshot render and failed resources both copy the image through unchanged.
        if( isRenderingSnapshot || !CheckResources() )
		{
			Graphics.Blit (aSourceRenderTexture, aDestinationRenderTexture);
			return;
		}
		
		float widthMod = 1.0f / (1.0f * (1<<downsample));
		
		currentRenderTextureMaterial.SetVector ("_Parameter", new Vector4 (blurSize * widthMod, -blurSize * widthMod, 0.0f, 0.0f));
		currentRenderTextureMaterial.SetVector ("_Color", blurColor);
		
		aSourceRenderTexture.filterMode = FilterMode.Bilinear;
		
		int rtW = aSourceRenderTexture.width >> downsample;
		int rtH = aSourceRenderTexture.height >> downsample; 

        currentRenderTexture = RenderTexture.GetTemporary (rtW, rtH, 0, aSourceRenderTexture.format);
		
		currentRenderTexture.filterMode = FilterMode.Bilinear;
		
		Graphics.Blit (aSourceRenderTexture, currentRenderTexture, currentRenderTextureMaterial, 0);

        float offsetValue = 0f;
		
		for (int i = 0; i < blurIterations; i++) 
		{
            offsetValue = (float)i * 1.0f;
			
			currentRenderTextureMaterial.SetVector ("_Parameter", new Vector4 (blurSize * widthMod + offsetValue, -blurSize * widthMod - offsetValue, 0.0f, 0.0f));
			
			RenderTexture first = RenderTexture.GetTemporary (rtW, rtH, 0, aSourceRenderTexture.format);
			
			first.filterMode = FilterMode.Bilinear;
			
			Graphics.Blit (currentRenderTexture, first, currentRenderTextureMaterial, 1);
			
			RenderTexture.ReleaseTemporary (currentRenderTexture);
			
			currentRenderTexture = first;
			
			first = RenderTexture.GetTemporary (rtW, rtH, 0, aSourceRenderTexture.format);
			
			first.filterMode = FilterMode.Bilinear;
			
			Graphics.Blit (currentRenderTexture, first, currentRenderTextureMaterial, 2);
			
			RenderTexture.ReleaseTemporary (currentRenderTexture);
			currentRenderTexture = first;
		}
	
        // currentRenderTexture is not released after this copy, so it stays readable until the
        // next frame or OnDisable.
        Graphics.Blit(currentRenderTexture, aDestinationRenderTexture);
    }
}
