/*
 * At start, including in edit mode, the named sorting layer is applied to the legacy
 * ParticleRenderer if one exists, or else to the ParticleSystem's renderer.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ParticleSorting : MonoBehaviour
{
	public string layer = "Foreground";
	
	void Start ()
	{
		ParticleRenderer pr = gameObject.GetComponent<ParticleRenderer> ();
		if (pr != null)
		{
			pr.renderer.sortingLayerName = layer;
		}
		else
		{
			ParticleSystem ps = gameObject.GetComponent <ParticleSystem> ();
			ps.renderer.sortingLayerName = layer;
		}
	}
}
