/*
 * Sets up a ParticleSystem to emit textured quads and sizes its emitter shape to a target width;
 * ExecuteInEditMode makes this run in the editor too. Awake records the particle transform's
 * authored scale, turns off the system's own play-on-awake, switches rendering to the built-in
 * Quad mesh with the assigned material, and makes each particle pick a random row from a
 * one-column sheet of rowSplit rows. Start applies adjustWidth and plays if playOnAwake is set.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class PaperParticle : MonoBehaviour
{
	[SerializeField]
	private ParticleSystem particle;
	
	[SerializeField]
	private Material particleMaterial;
	
	[SerializeField]
	[Range (1, 8)]
	private int rowSplit = 1;
	
	[SerializeField]
	private bool playOnAwake = true;
	
	[SerializeField]
	private float adjustWidth = 640;
	
	/// <summary>
	/// The authored scale captured in Awake, used as the base for camera and width scaling.
	/// </summary>
	private Vector3 particleDefaultScale = Vector3.one;
	
	public int LayerIndex {
		
		set {
			
			if (particle == null) {
				return;
			}
			
			// Assigning a layer index outside 0 to 31 makes Unity raise an error.
			particle.gameObject.layer = value;
		}
	}	
	
	public Camera DependentCamera {

		set {
			// Example: with an authored scale of 1 and orthographicSize 5, the particle scale
			// becomes 5.
			particle.transform.localScale = particleDefaultScale * value.orthographicSize;
		}
	}
	
	private void Awake ()
	{
		particleDefaultScale = particle.transform.localScale;
		
		ParticleSystem.MainModule mainModule = particle.main;
		
		mainModule.playOnAwake = false;
		
		ParticleSystemRenderer psRenderer = particle.GetComponent<ParticleSystemRenderer> ();
		
		psRenderer.renderMode = ParticleSystemRenderMode.Mesh;
		psRenderer.mesh = Resources.GetBuiltinResource<Mesh> ("Quad.fbx");
		psRenderer.material = particleMaterial;
		
		ParticleSystem.TextureSheetAnimationModule textureModule = particle.textureSheetAnimation;
		
		textureModule.enabled = true;
		textureModule.useRandomRow = true;
		textureModule.animation = ParticleSystemAnimationType.SingleRow;
		textureModule.numTilesX = 1;
		textureModule.numTilesY = rowSplit;
	}
	
	private void Start ()
	{
		AdjustWidth (adjustWidth);
		
		if (playOnAwake) {
			Play ();
		}	    
	}	
	
	public void AdjustWidth (float i_width)
	{
		adjustWidth = i_width;
		
		ParticleSystem.ShapeModule shapeModule = particle.shape;

		Bounds meshBounds = shapeModule.mesh.bounds;
		
		// The conversion uses 2 units per 960 pixels.
		float pixelMeterSize = 2.0f / 960.0f;   
		float meterPartilceScale = pixelMeterSize * particleDefaultScale.x;
		
		// Example: width 640, authored scale x 1 and mesh bounds x 1 give 640 × 2/960 ≈ 1.33.
		shapeModule.meshScale = adjustWidth * meterPartilceScale * meshBounds.size.x;
	}
	
	public void Play ()
	{
		particle.Play ();
	}
	
	public void Stop ()
	{
		particle.Stop ();
	}
}
