/*
 * Places grass as legacy particles at stored coordinates. Start emits packedGrassCount particles,
 * or half that number when halfMe is set, and sets a flag. The next Update reads the particles
 * back, gives each a stored position and a random size, and writes them back. Particle positions
 * are therefore valid only after that first frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class FastGrass : MonoBehaviour {
	
	public const int MAX_GRASS = 5000;
	
	public float 	m_GrassSize = 0.5f;	// grass size in world space
	
	public Material[] myMaterial;
	public List<float> xPositions = new List<float>();
	public List<float> yPositions = new List<float>();
	public List<float> zPositions = new List<float>();
	
	public bool m_UseLocalPosition = false;
	public int packedGrassCount;
	private bool halfMe;
	
	
	private int _currentGrassCount = 0;
	
	private bool _canInitialise = false;
	
	// variables
    private ParticleEmitter _emitter = null;
    private ParticleRenderer _renderer = null;
    private Particle[] _particles;
	
	private float 	xPos = 0f;
	private float 	yPos = 0f;
	private float 	zPos = 0f;
	// Use this for initialization
	void Start () {

		_emitter = GetComponent<ParticleEmitter>();
		_renderer = GetComponent<ParticleRenderer>();
		_particles = particleEmitter.particles;


		_currentGrassCount = packedGrassCount;

		if (halfMe) {
			// Integer halving, so 7 becomes 3.
			_currentGrassCount /= 2;			
		}

		
		_emitter.maxEmission = _currentGrassCount;
		_emitter.minEmission = _currentGrassCount;
        _emitter.enabled = true;
        _emitter.Emit(_currentGrassCount);
        _renderer.enabled = true;
			
		_canInitialise = true;
	
	}
	
	// Update is called once per frame
	void Update () {
		
		if (_canInitialise) {
			_canInitialise = false;
			_particles = particleEmitter.particles;
			
			for(int i=0;i<_particles.Length;i++)
			{
				// With halving, every other stored entry is used; for example, particle 3 reads
				// index 6.
				int pos = i;
				
				if (halfMe) {
					pos *= 2;	
				}
				
				xPos = xPositions[pos];
				yPos = yPositions[pos];
				zPos = zPositions[pos];

				// Size ranges from m_GrassSize to 1.5 times it. Raising the particle by half its
				// size puts its base at the stored y.
				float size = m_GrassSize + Random.value * m_GrassSize * 0.5f;
				
				_particles[i].size = size;
				_particles[i].position = new Vector3(xPos, yPos + size * 0.5f, zPos);
				
				// In this mode the stored coordinates are offsets from the object's world
				// position.
				if (m_UseLocalPosition) 
					_particles[i].position += transform.position;
			}
			
			_emitter.particles = _particles;

		}
		
	}
	
	
}
