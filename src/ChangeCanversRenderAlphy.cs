/*
 * Reapplies a fixed alpha to the CanvasRenderer each time it is enabled.
 */
using UnityEngine;

public class ChangeCanversRenderAlphy : MonoBehaviour {
	public CanvasRenderer canvasRenderer;
	public float Alpha;

	void OnEnable()
	{
		canvasRenderer.SetAlpha (Alpha);
	}
}
