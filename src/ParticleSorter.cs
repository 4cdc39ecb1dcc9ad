/*
 * At Start, applies the Inspector sorting layer and order to whichever of the legacy
 * particleEmitter and ParticleSystem renderers exist on this GameObject.
 */
using UnityEngine;

/// <summary>
/// Particle sorter.
/// </summary>
public class ParticleSorter : MonoBehaviour {

	public string layerName;
	public int sortingOrder;

	/// <summary>
	/// Use this for initialization.
	/// </summary>
	private void Start() {
		if( particleEmitter != null ) {
			particleEmitter.renderer.sortingLayerName = layerName;
			particleEmitter.renderer.sortingOrder = sortingOrder;
		}
		
		if( particleSystem != null ) {
			particleSystem.renderer.sortingLayerName = layerName;
			particleSystem.renderer.sortingOrder = sortingOrder;
		}
	}
}
