using UnityEngine;
using UnityEngine.UI;

// Draws the particles of the ParticleSystem beside it as UI quads textured with particleTexture
// (the game's twin of TutorialParticleSystem, without the tutorial's pull toward the star).
[ExecuteInEditMode]
[RequireComponent(typeof(CanvasRenderer))]
[RequireComponent(typeof(ParticleSystem))]
public class UIParticleSystem : MaskableGraphic
{
	public Texture particleTexture;

	public override Texture mainTexture
	{
		get { return particleTexture; }
	}

	private ParticleSystem _particleSystem;
	private ParticleSystem.Particle[] _particles;
	private UIVertex[] _quad = new UIVertex[4];

	protected override void Awake()
	{
		base.Awake();
		_particleSystem = GetComponent<ParticleSystem>();
		if (_particleSystem == null)
		{
			enabled = false;
		}
	}

	protected override void OnPopulateMesh(VertexHelper vh)
	{
		vh.Clear();
		if (_particleSystem == null || !gameObject.activeInHierarchy)
		{
			return;
		}
		if (_particles == null || _particles.Length < _particleSystem.main.maxParticles)
		{
			_particles = new ParticleSystem.Particle[_particleSystem.main.maxParticles];
		}

		int particleCount = _particleSystem.GetParticles(_particles);
		for (int i = 0; i < particleCount; i++)
		{
			ParticleSystem.Particle particle = _particles[i];
			Vector2 position = _particleSystem.main.simulationSpace == ParticleSystemSimulationSpace.Local ? particle.position : transform.InverseTransformPoint(particle.position);
			float rotation = -particle.rotation * Mathf.Deg2Rad;
			Color32 color = particle.GetCurrentColor(_particleSystem);
			float size = particle.GetCurrentSize(_particleSystem) * 0.5f;

			Vector2 s1 = new Vector2(Mathf.Cos(rotation), Mathf.Sin(rotation)) * size;
			Vector2 s2 = new Vector2(-s1.y, s1.x);
			Vector2[] corners = { position - s1 - s2, position - s1 + s2, position + s1 + s2, position + s1 - s2 };
			Vector2[] uvs = { new Vector2(0, 0), new Vector2(0, 1), new Vector2(1, 1), new Vector2(1, 0) };
			for (int v = 0; v < 4; v++)
			{
				_quad[v] = UIVertex.simpleVert;
				_quad[v].color = color;
				_quad[v].uv0 = uvs[v];
				_quad[v].position = corners[v];
			}
			vh.AddUIVertexQuad(_quad);
		}
	}

	void Update()
	{
		if (Application.isPlaying && _particleSystem != null)
		{
			_particleSystem.Simulate(Time.unscaledDeltaTime, false, false);
			SetAllDirty();
		}
	}
}
