/*
 * Sets global fog for this camera only, saving the setting before it renders and restoring it
 * afterwards.
 */
using UnityEngine;

public class Foggy : MonoBehaviour
{
	[SerializeField]
	private bool enableFog = true;

	private bool previousFogState;

	private void OnPreRender()
	{
		previousFogState = RenderSettings.fog;
		RenderSettings.fog = enableFog;
	}

	private void OnPostRender()
	{
		RenderSettings.fog = previousFogState;
	}
}
