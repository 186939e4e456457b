using UnityEngine;

using UnityEngine.UI;
using UnityEngine.Sprites;


/// <summary>
/// Draws a ParticleSystem's particles as UI quads so they sort and mask with the canvas. After a
/// delay, the particles are pulled towards a target.
/// </summary>
[ExecuteInEditMode]
[RequireComponent(typeof(CanvasRenderer))]
[RequireComponent(typeof(ParticleSystem))]
public class TutorialParticleSystem : MaskableGraphic
{
	private Vector3 target = new Vector3(0f, 0f, 0f);

	/// <summary>
	/// speed scales the per-frame pull fraction. time is the delay in seconds before the pull
	/// starts.
	/// </summary>
	public float speed = 1f;
	public float time = 0.8f;
	private float timer;

	public Texture particleTexture;

	public override Texture mainTexture
	{
		get
		{
			// An explicit texture takes precedence over the sprite.
			if (particleTexture)
			{
				return particleTexture;
			}
			if (particleSprite)
			{
				return particleSprite.texture;
			}
			return null;
		}
	}

	public Sprite particleSprite;

	// Our transform is cached for efficiency. The actual world position of the particle is dependent on
	// the positions of both transforms, due to the way local and world positions are calculated by Unity.
	private Transform _transform;

	private ParticleSystem _particleSystem;
	private ParticleSystem.Particle[] _particles;
	private UIVertex[] _quad = new UIVertex[4];
	private Vector4 _uv = Vector4.zero;

	private ParticleSystem.TextureSheetAnimationModule _textureSheetAnimation;
	private int _textureSheetAnimationFrames;
	private Vector2 _textureSheedAnimationFrameSize;

	/// <summary>
	/// Returns false when there is no ParticleSystem; Awake then disables this component.
	/// </summary>
	protected bool Initialize()
	{
		// If we have a null transform, fetch it again
		if (_transform == null)
		{
			_transform = transform;
		}

		ParticleSystemRenderer renderer = GetComponent<ParticleSystemRenderer>();
		bool createMaterial = false;

		// If we have a null particle system, get it (and if it doesn't exist, cancel)
		if (_particleSystem == null)
		{
			_particleSystem = GetComponent<ParticleSystem>();
			if (_particleSystem == null)
			{
				return false;
			}

			// Add a renderer
			if (renderer == null)
			{
				renderer = _particleSystem.gameObject.AddComponent<ParticleSystemRenderer>();
			}

			// Get ready to create a material (since we didn't have a particle system when we first tried earlier which happens)
			Material material = renderer.sharedMaterial;
			// The texture is taken from the renderer's existing material when it has one.
			if (material && material.HasProperty("_MainTex"))
			{
				particleTexture = material.mainTexture;
			}

			ParticleSystem.MainModule mainModule = _particleSystem.main;
			// Forcing Local scaling means the Shape-mode correction in OnPopulateMesh never
			// applies to this system.
			mainModule.scalingMode = ParticleSystemScalingMode.Local;

			// The particle buffer is reallocated below for the newly found system.
			_particles = null;
			createMaterial = true;
		}
		else if (Application.isPlaying)
		{
			// If we're in play mode, check if our material is null
			createMaterial = renderer.material == null;
		}

		// If we are in play mode, replace the material with a non material
		if (createMaterial)
		{
			// The material is only assigned in play mode. In edit mode the new material is
			// dropped.
			Material material = new Material(Shader.Find("UI/Particles/Hidden"));

			// If we're playing, lookup and apply the material (this should only be done once at Awake)
			if (Application.isPlaying)
			{
				renderer.material = material;
			}
		}

		if (_particles == null)
		{
			// The buffer is sized to maxParticles; GetParticles copies no more than the array
			// holds.
			_particles = new ParticleSystem.Particle[_particleSystem.main.maxParticles];
		}

		// Prepare our UV by pulling from the texture or sprite
		if (particleTexture)
		{
			// A texture uses its full UV range, while a sprite uses its outer UV rectangle within
			// its texture.
			_uv = new Vector4(0, 0, 1, 1);
		}
		else if (particleSprite)
		{
			_uv = UnityEngine.Sprites.DataUtility.GetOuterUV(particleSprite);
		}

		// Cache texture sheet animation details
		_textureSheetAnimation = _particleSystem.textureSheetAnimation;
		_textureSheetAnimationFrames = 0;
		_textureSheedAnimationFrameSize = Vector2.zero;
		if (_textureSheetAnimation.enabled)
		{
			// For example, 4x2 tiles give 8 frames, each 0.25 wide and 0.5 high in UV space.
			_textureSheetAnimationFrames = _textureSheetAnimation.numTilesX * _textureSheetAnimation.numTilesY;
			_textureSheedAnimationFrameSize = new Vector2(1.0f / _textureSheetAnimation.numTilesX, 1.0f / _textureSheetAnimation.numTilesY);
		}

		return true;
	}

	protected override void Awake()
	{
		base.Awake ();

		// Only objects named with "Star" get a target: the star's position relative to the icon
		// anchor, flattened to z = 0. Others pull towards zero.
		if (this.gameObject.name.Contains ("Tear")) {
		} else if (this.gameObject.name.Contains ("Blood")) {
		} else if (this.gameObject.name.Contains ("Star")) {
			if (TutorialTimeHover.S != null && TutorialTimeHover.S.GetStar () != null) {
				target = TutorialTimeHover.S.GetStar ().GetComponent<RectTransform> ().position;
				target -= TutorialTimeHover.S.iconAnchor.GetComponent<RectTransform> ().position;
				target.z = 0;
			}
		}

		if (!Initialize())
		{
			enabled = false;
		}
	}

	protected override void OnPopulateMesh (VertexHelper vh)
	{
		// Cleared first so an inactive object contributes no quads.
		vh.Clear();
		if (!gameObject.activeInHierarchy)
		{
			return;
		}
		// Get count
		int particleCount = _particleSystem.GetParticles (_particles);

		//For every particle in the system, after a delay pull it towards the target
		timer += Time.deltaTime;
		for (int i = 0; i < particleCount; i++)
		{
			// Get particle from array
			ParticleSystem.Particle particle = _particles[i];

			if (timer > time) {
				float dist = Vector3.Distance (target, particle.position);
				// Particles within 0.1 units of the target are left in place.
				if (dist > 0.1f) {
					// deltaTime / (1 / speed) equals deltaTime * speed. At speed 1 and 60 fps,
					// each frame covers about 1/60 of the remaining distance. A speed of 0 gives
					// no movement.
					particle.position = Vector3.Lerp (particle.position, target, Time.deltaTime / (1 / speed));
					// Written back so SetParticles below applies the new position.
					_particles [i] = particle;
				}
			}

			// Get where the particle is, and convert it to local canvas space
			Vector2 position = (_particleSystem.main.simulationSpace == ParticleSystemSimulationSpace.Local ? particle.position : _transform.InverseTransformPoint(particle.position));

			// Converted to radians for Cos and Sin below.
			float particleRotation = -particle.rotation * Mathf.Deg2Rad;

			// Prepare base coloring and size
			Color32 color = particle.GetCurrentColor(_particleSystem);
			// Half of the size, used as the distance from the centre to each edge.
			float size = particle.GetCurrentSize(_particleSystem) * 0.5f;

			// For shape scaling, counter the normal canvas scaling on it
			if (_particleSystem.main.scalingMode == ParticleSystemScalingMode.Shape)
			{
				position /= canvas.scaleFactor;
			}

			// UV based on whatever shiz we were provided with
			Vector4 uv = _uv;

			// Modify with texture sheet animation
			if (_textureSheetAnimation.enabled)
			{
				// Determine how far the particle is in its lifespan, from 0 to 1
				float frameProgress = 1.0f - (particle.remainingLifetime / particle.startLifetime);
				frameProgress = Mathf.Repeat(frameProgress * _textureSheetAnimation.cycleCount, 1.0f);

				int frame = 0;

				// Process our sheet animation depending on the animation mode
				switch (_textureSheetAnimation.animation)
				{
					case ParticleSystemAnimationType.WholeSheet:
						{
							// For example, progress 0.5 over 8 frames gives frame 4.
							frame = Mathf.FloorToInt(frameProgress * _textureSheetAnimationFrames);
							break;
						}
					case ParticleSystemAnimationType.SingleRow:
						{
							// Frames come from the chosen row only, offset by row * numTilesX.
							frame = Mathf.FloorToInt(frameProgress * _textureSheetAnimation.numTilesX);
							int row = _textureSheetAnimation.rowIndex;
							frame += row * _textureSheetAnimation.numTilesX;
							break;
						}
				}

				// Wrap frame around
				frame %= _textureSheetAnimationFrames;

				// Write our uv from our frame
				uv.x = (frame % _textureSheetAnimation.numTilesX) * _textureSheedAnimationFrameSize.x;
				uv.y = Mathf.FloorToInt(frame / _textureSheetAnimation.numTilesX) * _textureSheedAnimationFrameSize.y;
				uv.z = uv.x + _textureSheedAnimationFrameSize.x;
				uv.w = uv.y + _textureSheedAnimationFrameSize.y;
			}

			// Setup quad vertices with color and unit uvs
			_quad[0] = UIVertex.simpleVert;
			_quad[0].color = color;
			_quad[0].uv0 = new Vector2(uv.x, uv.y);
			_quad[1] = UIVertex.simpleVert;
			_quad[1].color = color;
			_quad[1].uv0 = new Vector2(uv.x, uv.w);
			_quad[2] = UIVertex.simpleVert;
			_quad[2].color = color;
			_quad[2].uv0 = new Vector2(uv.z, uv.w);
			_quad[3] = UIVertex.simpleVert;
			_quad[3].color = color;
			_quad[3].uv0 = new Vector2(uv.z, uv.y);

			// If we don't have a rotation (and do not need to crunch the extra maths), use the plain corners
			if (particleRotation == 0)
			{
				Vector2 corner1 = new Vector2(position.x - size, position.y - size);
				Vector2 corner2 = new Vector2(position.x + size, position.y + size);

				_quad[0].position = new Vector2(corner1.x, corner1.y);
				_quad[1].position = new Vector2(corner1.x, corner2.y);
				_quad[2].position = new Vector2(corner2.x, corner2.y);
				_quad[3].position = new Vector2(corner2.x, corner1.y);
			}
			else
			{


				// Create our quad
				Vector2 s1 = new Vector2(Mathf.Cos(particleRotation), Mathf.Sin(particleRotation)) * size;
				// s1 and s2 are the rotated half-size axes. The corners are position ± s1 ± s2, in
				// the same order as the unrotated case.
				Vector2 s2 = new Vector2(Mathf.Cos(particleRotation + (Mathf.PI / 2)), Mathf.Sin(particleRotation + (Mathf.PI / 2))) * size;
				_quad[0].position = position - s1 - s2;
				_quad[1].position = position - s1 + s2;
				_quad[2].position = position + s1 + s2;
				_quad[3].position = position + s1 - s2;
			}

			// Add to our mesh
			vh.AddUIVertexQuad(_quad);
		}
		// Update using our updated particle array
		_particleSystem.SetParticles (_particles, particleCount);
	}

	void Update()
	{
		// Only simulate while playing, so the editor doesn't run the particle systems
		if (Application.isPlaying) {
			if (_particleSystem != null) {
				// Unscaled time keeps the particles moving while timeScale is 0. Child systems are
				// not advanced, and SetAllDirty forces a mesh rebuild every frame.
				_particleSystem.Simulate (Time.unscaledDeltaTime, false, false);
			}
			SetAllDirty();
		}
	}
}
