using System;
using System.Collections.Generic;
using UnityEngine;
using BlendType = ExtendedMaterial.BlendType;
using ColorBlend = ExtendedMaterial.ColorBlend;
using UnityEngine.UI;
using UnityEngine.Rendering;

public class UIMaterial : BaseMeshEffect, IMaterialModifier
{	
	public bool animateMaterial;

	public BlendType blendType = BlendType.StandardAlpha;

#pragma warning disable 0414
	public BlendMode srcBlend = BlendMode.SrcAlpha;
	public BlendMode dstBlend = BlendMode.OneMinusSrcAlpha;
#pragma warning restore 0414

	public bool desaturate;

	public ColorBlend colorBlend;

	public bool mask;
	public Texture maskMap;
	public Vector2 maskMapTiling = Vector2.one;
	public Vector2 maskMapOffset;

	public bool panning;
	public Vector4 panningSpeed;

	public bool warp;
	public Texture warpMap;
	public Vector2 warpMapTiling;
	public Vector2 warpMapOffset;
	public Vector4 warpSpeed;

	public bool randomTimeOffset;
	public float timeOffset;

	public Vector2 waveAmplitude = Vector2.zero;
	public Vector2 waveLength = Vector2.one;
	public Vector2 waveSpeed = Vector2.zero;

	[Range(0, 30)]
	public int tesselateX = 0;
	
	[Range(0, 30)]
	public int tesselateY = 0;
	

	public bool dissolve;
	public float dissolveAmount;
	public float dissolveLineSize = 0.05f;
	public Color dissolveLineColor = Color.white;
	public Texture dissolveMap;
	public Vector2 dissolveMapTiling = Vector2.one;
	public Vector2 dissolveMapOffset;


	private Material _material;
	private Graphic _graphic;

	public bool hasVertexAnimation
	{ get { return waveAmplitude.sqrMagnitude > 0.001f; } }

	private Graphic GetGraphic()
	{
		if (_graphic == null)
		{
			_graphic = GetComponent<Graphic>();
		}
		return _graphic;
	}

	protected override void OnEnable()
	{
		base.OnEnable();

		SetDirty();
	}

	protected override void OnDisable()
	{
		base.OnDisable();

		SetDirty();
	}

	private void Update()
	{
		if (animateMaterial || hasVertexAnimation)
		{
			SetDirty();
		}		
	}

	public void SetDirty()
	{
		Graphic graphic = GetGraphic();
		if (graphic)
		{
			graphic.SetMaterialDirty();
			graphic.SetVerticesDirty();
		}
	}

	public void UpdateRandomTimeOffset()
	{
		if (randomTimeOffset)
		{
			timeOffset = UnityEngine.Random.Range(0f, 10000f);
		}
	}
	
	private bool IsModified()
	{
		return blendType != BlendType.StandardAlpha || desaturate || colorBlend != ColorBlend.Multiply || mask || panning || warp || dissolve || hasVertexAnimation;
	}

	public Material GetMaterial(Material baseMaterial, bool inspector = false)
	{
		// If it's not modified, just return the base material
		if (!IsModified() && !inspector)
		{
			return baseMaterial;
		}

		// Make the material only once and keep it
		if (_material == null)
		{
			_material = new Material(Shader.Find("FensaFen/UI/UI Effect"));
			_material.hideFlags = HideFlags.DontSave;

			UpdateRandomTimeOffset();
		}

		_material.SetFloat("_TimeOffset", timeOffset);

		ExtendedMaterial.UpdateBlendType(blendType, _material, srcBlend, dstBlend);

		if (desaturate)
		{
			_material.EnableKeyword("DESATURATE_ON");
		}
		else
		{
			_material.DisableKeyword("DESATURATE_ON");
		}

		ExtendedMaterial.UpdateColorBlend(colorBlend, _material);

		if (mask)
		{
			_material.EnableKeyword("MASK_ON");
			_material.SetTexture("_MaskMap", maskMap);
			_material.SetTextureScale("_MaskMap", maskMapTiling);
			_material.SetTextureOffset("_MaskMap", maskMapOffset);
		}
		else
		{
			_material.DisableKeyword("MASK_ON");
		}

		if (panning)
		{
			_material.EnableKeyword("PANNING_ON");
			_material.SetVector("_PanningSpeed", panningSpeed);
		}
		else
		{
			_material.DisableKeyword("PANNING_ON");
		}

		if (warp)
		{
			_material.EnableKeyword("WARP_ON");
			_material.SetTexture("_WarpMap", warpMap);
			_material.SetTextureScale("_WarpMap", warpMapTiling);
			_material.SetTextureOffset("_WarpMap", warpMapOffset);
			_material.SetVector("_WarpSpeed", warpSpeed);
		}
		else
		{
			_material.DisableKeyword("WARP_ON");
		}

		if (dissolve)
		{
			_material.EnableKeyword("DISSOLVE_ON");
			_material.SetFloat("_Dissolve", dissolveAmount);
			_material.SetFloat("_DissolveLineSize", dissolveLineSize);
			_material.SetColor("_DissolveLineColor", dissolveLineColor);
			_material.SetTexture("_DissolveMap", dissolveMap);
			_material.SetTextureScale("_DissolveMap", dissolveMapTiling);
			_material.SetTextureOffset("_DissolveMap", dissolveMapOffset);
		}
		else
		{
			_material.DisableKeyword("DISSOLVE_ON");
		}

		if (baseMaterial)
		{
			_material.SetFloat("_StencilComp", baseMaterial.GetFloat("_StencilComp"));
			_material.SetFloat("_Stencil", baseMaterial.GetFloat("_Stencil"));
			_material.SetFloat("_StencilOp", baseMaterial.GetFloat("_StencilOp"));
			_material.SetFloat("_StencilWriteMask", baseMaterial.GetFloat("_StencilWriteMask"));
			_material.SetFloat("_StencilReadMask", baseMaterial.GetFloat("_StencilReadMask"));
			_material.SetFloat("_ColorMask", baseMaterial.GetFloat("_ColorMask"));
			_material.SetFloat("_UseUIAlphaClip", baseMaterial.GetFloat("_UseUIAlphaClip"));
		}

		var graphic = GetGraphic();

		// several stuff applied when Graphic is Image component
		if (graphic is Image)
		{
			var image = graphic as Image;
			if (image.sprite)
			{
				// apply _MainTex_Rect vector which represents sprite's uv position, width and height.
				Vector4 uv = UnityEngine.Sprites.DataUtility.GetOuterUV(image.sprite);
				Vector4 v = new Vector4(uv.x, uv.y, uv.z - uv.x, uv.w - uv.y);
				_material.SetVector("_MainTex_Rect", v);
			}
		}

		return _material;
	}

	public Material GetModifiedMaterial(Material baseMaterial)
	{
		if (!IsActive())
		{
			return baseMaterial;
		}

		return GetMaterial(baseMaterial);
	}
	
	public override void ModifyMesh(VertexHelper vertexHelper)
	{
		if (!IsActive())
		{
			return;
		}

		// Tesselate mesh if needed
		int vertices = vertexHelper.currentVertCount;
		if (vertices == 0 || (tesselateX <= 0 && tesselateY <= 0))
		{
			return;
		}
		
		// We'll take advantage of the fact all text quads are same shape and size to skip work
		if (vertices % 4 != 0)
		{
			Debug.LogError("UIMaterial expects incoming vertices to be arranged as quads.  Vertices: " + vertices);
			return;
		}
		
		List<UIVertex> inputVertices = new List<UIVertex>();
		vertexHelper.GetUIVertexStream(inputVertices);
		
		List<UIVertex> outputVertices = new List<UIVertex>();
		List<int> outputIndices = new List<int>();

		for (int i = 0; i < inputVertices.Count; i += 6)
		{
			TessellateQuad(inputVertices, i, outputVertices, outputIndices);
		}
		
		// Update output vertices
		ApplyWave(outputVertices);
		
		// Save tesselated mesh to VertexHelper
		vertexHelper.Clear();
		vertexHelper.AddUIVertexStream(outputVertices, outputIndices);
	}
	
	private void ApplyWave(List<UIVertex> vertices)
	{
		if (!hasVertexAnimation)
		{
			return;
		}

		float time = 0;

		#if UNITY_EDITOR
		if (Application.isPlaying)
		#endif
		{
			time = Time.time;
		}

		for (int i = 0; i < vertices.Count; ++i)
		{
			// Get position from UIVertex
			UIVertex vertex = vertices[i];

			// Apply wave
			Vector3 waveOffset = new Vector3(
									waveAmplitude.x * Mathf.Sin(vertex.position.y / waveLength.y + time * waveSpeed.y), 
									waveAmplitude.y * Mathf.Sin(vertex.position.x / waveLength.x + time * waveSpeed.x), 
								0);

			vertex.position += waveOffset;

			// Save output
			vertices[i] = vertex;
		}
	}

	private void TessellateQuad(List<UIVertex> inputVertices, int vertexIndex, List<UIVertex> outputVertices, List<int> outputIndices)
	{
		UIVertex v0 = inputVertices[vertexIndex + 0];
		UIVertex v1 = inputVertices[vertexIndex + 4];
		UIVertex v2 = inputVertices[vertexIndex + 2];
		UIVertex v3 = inputVertices[vertexIndex + 1];

		int tesselatedX = tesselateX + 1;
		int tesselatedY = tesselateY + 1;

		int firstIndex = outputVertices.Count;

		// First and last vertices for tesselatedXs are ponints of original quad as defaults
		// Take rests vertices by taking bilinear interpolation between original points
		for (int ix = 0; ix <= tesselatedX; ++ix)
		{
			for (int iy = 0; iy <= tesselatedY; ++iy)
			{
				outputVertices.Add(Bilerp(v0, v1, v2, v3, iy / (float)tesselatedY, ix / (float)tesselatedX));
			}
		}

		int rows = tesselatedY + 1;

		// Produce triangles out of vertice indices
		for (int x = 1; x <= tesselatedX; ++x)
		{
			int lx = x - 1;
			for (int y = 1; y <= tesselatedY; ++y)
			{
				int ly = y - 1;

				outputIndices.Add(firstIndex + lx * rows + ly);
				outputIndices.Add(firstIndex + x * rows + ly);
				outputIndices.Add(firstIndex + x * rows + y);
				outputIndices.Add(firstIndex + lx * rows + ly);
				outputIndices.Add(firstIndex + x * rows + y);
				outputIndices.Add(firstIndex + lx * rows + y);
			}
		}
	}
	
	// Bilinear interpolations
	private UIVertex Bilerp(UIVertex v0, UIVertex v1, UIVertex v2, UIVertex v3, float a, float b)
	{
		return new UIVertex
		{
			position = Bilerp(v0.position, v1.position, v2.position, v3.position, a, b),
			uv0 = Bilerp(v0.uv0, v1.uv0, v2.uv0, v3.uv0, a, b),
			uv1 = Bilerp(v0.uv1, v1.uv1, v2.uv1, v3.uv1, a, b),
			color = Bilerp(v0.color, v1.color, v2.color, v3.color, a, b),
		};
	}

	private float Bilerp(float v0, float v1, float v2, float v3, float a, float b)
	{
		float lerp23 = Mathf.Lerp(v1, v2, a);
		float lerp01 = Mathf.Lerp(v0, v3, a);

		return Mathf.Lerp(lerp01, lerp23, b);
	}

	private Vector2 Bilerp(Vector2 v0, Vector2 v1, Vector2 v2, Vector2 v3, float a, float b)
	{
		Vector2 lerp23 = Vector2.Lerp(v1, v2, a);
		Vector2 lerp01 = Vector2.Lerp(v0, v3, a);

		return Vector2.Lerp(lerp01, lerp23, b);
	}

	private Vector3 Bilerp(Vector3 v0, Vector3 v1, Vector3 v2, Vector3 v3, float a, float b)
	{
		Vector3 lerp23 = Vector3.Lerp(v1, v2, a);
		Vector3 lerp01 = Vector3.Lerp(v0, v3, a);

		return Vector3.Lerp(lerp01, lerp23, b);
	}

	private Vector4 Bilerp(Vector4 v0, Vector4 v1, Vector4 v2, Vector4 v3, float a, float b)
	{
		Vector4 lerp23 = Vector4.Lerp(v1, v2, a);
		Vector4 lerp01 = Vector4.Lerp(v0, v3, a);

		return Vector4.Lerp(lerp01, lerp23, b);
	}

	private Color Bilerp(Color v0, Color v1, Color v2, Color v3, float a, float b)
	{
		Color lerp23 = Color.Lerp(v1, v2, a);
		Color lerp01 = Color.Lerp(v0, v3, a);

		return Color.Lerp(lerp01, lerp23, b);
	}
}
