/*
 * Mirrors Unity's global RenderSettings in inspector fields so they can be captured and reapplied.
 * Ticking GetButton makes the next Update copy the live settings into the fields.
 * SetRenderSettings pushes the fields back to RenderSettings and then logs the fog state.
 * ExecuteInEditMode lets Update run in the editor as well as in play mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CRenderSettingsController : MonoBehaviour
{
	public bool fog;
	public Color fogColor;
	public FogMode fogMode;
	public float fogDensity;
	public float fogStartDistance;
	public float fogEndDistance;
	public Color ambientLight;
	public Material skybox;
	public float haloStrength;
	public float flareStrength;
	public float flareFadeSpeed;

	public bool GetButton;

	void Awake ()
	{
	}

	// Use this for initialization
	void Start ()
	{
	}

	public void SetRenderSettings()
	{
		RenderSettings.ambientLight = ambientLight;
		RenderSettings.flareFadeSpeed = flareFadeSpeed;
		RenderSettings.flareStrength = flareStrength;
		RenderSettings.fog = fog;
		RenderSettings.fogColor = fogColor;
		RenderSettings.fogDensity = fogDensity;
		RenderSettings.fogEndDistance = fogEndDistance;
		RenderSettings.fogMode = fogMode;
		RenderSettings.fogStartDistance = fogStartDistance;
		RenderSettings.haloStrength = haloStrength;
		CheckRenderSettings();
	}

	void GetRenderSettings()
	{
		ambientLight = RenderSettings.ambientLight;
		flareFadeSpeed = RenderSettings.flareFadeSpeed;
		flareStrength = RenderSettings.flareStrength;
		fog = RenderSettings.fog;
		fogColor = RenderSettings.fogColor;
		fogDensity= RenderSettings.fogDensity;
		fogEndDistance = RenderSettings.fogEndDistance;
		fogMode = RenderSettings.fogMode;
		fogStartDistance = RenderSettings.fogStartDistance;
		haloStrength = RenderSettings.haloStrength;
	}

	void CheckRenderSettings()
	{
		// The fog flag is read back from RenderSettings, while the colour and distances come from
		// this component's own fields.
		CLogMan.Log<string>( "Fog:" + RenderSettings.fog + 
						":Col:" + fogColor + 
						":Start:End:"  + fogStartDistance + ":" + fogEndDistance, Ord.Client.eLOGCOLOR.g );
	}

	// Update is called once per frame
	void Update ()
	{
		if( GetButton ){
			// GetButton works as a one-shot trigger: it is cleared before the copy, so one tick
			// captures the settings once.
			GetButton = false;
			GetRenderSettings();
		}
	}
}
