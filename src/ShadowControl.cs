using UnityEngine;

/// <summary>
/// The shadow under a shown pot. Its texture shrinks as the pot's base widens and stays centred, as
/// Picker does it on the wheel.
/// </summary>
public class ShadowControl : MonoBehaviour {

	public float ShadowOffset;
	public float ShadowNachylenie = 1f;

	/// <summary>
	/// skala is the x scale of the pot's lowest control point.
	/// </summary>
	public void SetScale (float skala) {
		float shadow_scale = 1.0f / (skala * ShadowNachylenie + ShadowOffset);
		renderer.material.SetTextureScale("_MainTex", new Vector2(shadow_scale, shadow_scale));
		renderer.material.SetTextureOffset("_MainTex", new Vector2(-(shadow_scale - 1) / 2, -(shadow_scale - 1) / 2));
	}
}
