/*
 * Applies brightness, saturation and contrast from the saved settings as a full-screen camera
 * image effect, also in edit mode. setValues copies the settings into the fields on enable and
 * every frame, and OnRenderImage passes them to a material built lazily from curShader.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RenderImage : MonoBehaviour
{
	public Shader curShader;
	private Material curMaterial;

	[Range(0.2f,1.8f)]
	public float brightnessAmount = 1f;
	[Range(0f,2f)]
	public float saturationAmount = 1f;
	[Range(0.5f,1.5f)]
	public float contrastAmount = 1f;

	[Range(0f,1f)]
	public float volume = 1f;
	[Range(0f,1f)]
	public float fxVolume = 1f;

	/// <summary>
	/// The material is created on first use and hidden from the hierarchy and from saving, which is
	/// why OnDisable destroys it explicitly.
	/// </summary>
	Material material
	{
		get
		{
			if(curMaterial == null)
			{
				curMaterial = new Material(curShader);
				curMaterial.hideFlags = HideFlags.HideAndDontSave;
			}

			return curMaterial;

		}
	}
	void OnEnable()
	{
		setValues();
	}

	void Update()
	{
		setValues ();
	}
	void Start()
	{

		if (!SystemInfo.supportsImageEffects)
		{
			// Disabling the component stops OnRenderImage from being called.
			enabled = false;
			return;
		}

	}

	void OnRenderImage(RenderTexture sourceTexture, RenderTexture destTexture)
	{
		if (curShader != null)
		{
			material.SetFloat("_BrightnessAmount", brightnessAmount);
			material.SetFloat("_SaturationAmount", saturationAmount);
			material.SetFloat("_ContrastAmount", contrastAmount);

			Graphics.Blit(sourceTexture, destTexture, material);
		}
		else
		{
			// Without a shader, the frame is copied unchanged.
			Graphics.Blit(sourceTexture, destTexture);
		}
	}
	void OnDisable()
	{
		if(curMaterial)
		{
			DestroyImmediate(curMaterial);
		}
	}

	public void setValues()
	{

		// The offsets shift settings into the slider ranges: a setting of 0 gives brightness 0.2
		// and contrast 0.5.
		brightnessAmount = Loader.currentSettings.brightness + 0.2f;
		saturationAmount = Loader.currentSettings.saturation;
		contrastAmount = Loader.currentSettings.contrast + 0.5f;

		volume = Loader.currentSettings.musicVolume;
		fxVolume = Loader.currentSettings.fxVolume;

	}
}
