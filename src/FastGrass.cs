/*
 * Places a fixed set of grass quads as particles of a legacy emitter and shows them only within
 * 240 units of the camera, or of the rider once the ride is under way. Start emits the particles
 * and arms a flag, and the next Update then places each particle once: it sets its position, size
 * and lift, assigns its texture rectangle and writes the array back. After that, FixedUpdate only
 * toggles the renderer and restores the texture rectangles if they are missing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class FastGrass : MonoBehaviour
{
	public const int MAX_GRASS = 5000;

	public bool noRandom;

	public float offsetX;

	public float offsetY;

	public float sizeX = 0.5f;

	public float sizeY = 0.5f;

	public Material[] myMaterial;

	public bool m_UseLocalPosition;

	public float m_GrassSize = 0.5f;

	/// <summary>
	/// Number of particles emitted. The three position lists need at least this many entries, or
	/// twice as many when halved, because Update indexes them directly.
	/// </summary>
	public int packedGrassCount;

	private bool halfMe;

	private int _currentGrassCount;

	private bool _canInitialise;

	private ParticleEmitter _emitter;

	private ParticleRenderer _renderer;

	private Particle[] _particles;

	private float xPos;

	private float yPos;

	private float zPos;

	public List<float> xPositions = new List<float>();

	public List<float> yPositions = new List<float>();

	public List<float> zPositions = new List<float>();

	private bool lastClose;

	private void Start()
	{
		_emitter = GetComponent<ParticleEmitter>();
		_renderer = GetComponent<ParticleRenderer>();
		_particles = particleEmitter.particles;
		_currentGrassCount = packedGrassCount;
		if (halfMe)
		{
			_currentGrassCount /= 2;
		}
		_emitter.maxEmission = _currentGrassCount;
		_emitter.minEmission = _currentGrassCount;
		_emitter.enabled = true;
		_emitter.Emit(_currentGrassCount);
		_renderer.enabled = true;
		_canInitialise = true;
	}

	private void FixedUpdate()
	{
		if (Motorcycle_Controller.self != null && Motorcycle_Controller.goodToGo || Moo_VSelect.isShowing)
		{
			// Squared distances are compared, so the 240-unit radius needs no square root.
			float maxSqrDistance = 240f * 240f;
			bool isClose = false;
			float sqrMagnitude = (CameraFollow2D.self.transform.position - base.transform.position).sqrMagnitude;
			if (Motorcycle_Controller.goodToGo)
			{
				sqrMagnitude = (Motorcycle_Controller.self.transform.position - base.transform.position).sqrMagnitude;
			}
			if (sqrMagnitude < maxSqrDistance)
			{
				isClose = true;
			}
			else
			{
				isClose = false;
			}
			if (_renderer.enabled != isClose)
			{
				_renderer.enabled = isClose;
			}
			// Runs only after the one-time placement in Update, and rebuilds the texture
			// rectangles when the renderer has none.
			if (isClose && !_canInitialise && _renderer.uvTiles.Length == 0)
			{
				updateOffsets();
			}
			lastClose = isClose;
		}
	}

	private void Reset()
	{
		_renderer = GetComponent<ParticleRenderer>();
		_particles = particleEmitter.particles;
		updateOffsets();
	}

	private void updateOffsets()
	{
		Rect[] uvTiles = new Rect[_particles.Length];
		for (int i = 0; i < _particles.Length; i++)
		{
			uvTiles[i] = new Rect(offsetX, offsetY, sizeX, sizeY);
		}
		_renderer.uvTiles = uvTiles;
	}

	private void Update()
	{
		if (_canInitialise)
		{
			_canInitialise = false;
			_particles = particleEmitter.particles;
			for (int i = 0; i < _particles.Length; i++)
			{
				int index = i;
				if (halfMe)
				{
					index *= 2;
				}
				xPos = xPositions[index];
				yPos = yPositions[index];
				zPos = zPositions[index];
				// Size ranges from one to one and a half times m_GrassSize, and the quad is lifted
				// by half its size so its lower edge sits at the stored height. With m_GrassSize
				// 0.5, size falls between 0.5 and 0.75 and the lift between 0.25 and 0.375.
				float size = m_GrassSize + Random.value * m_GrassSize * 0.5f;
				float lift = size * 0.5f;
				if (noRandom)
				{
					size = m_GrassSize + m_GrassSize * 0.5f;
					lift = 0f;
				}
				_particles[i].size = size;
				_particles[i].position = new Vector3(xPos, yPos + lift, zPos);
				if (m_UseLocalPosition)
				{
					_particles[i].position += base.transform.position;
				}
			}
			updateOffsets();
			_emitter.particles = _particles;
		}
	}
}
