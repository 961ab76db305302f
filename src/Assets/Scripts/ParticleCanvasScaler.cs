/*
 * Keeps a particle system's start size proportional to the object's world X scale, measured
 * against the size captured in Awake.
 */
using UnityEngine;
using UnityEngine.UI;


public class ParticleCanvasScaler : MonoBehaviour
{
    private ParticleSystem m_Particle = null;
    private float m_StartSize = 0;
    private void Awake()
    {
        m_Particle = GetComponent<ParticleSystem>();
        m_StartSize = m_Particle.startSize;
        // Disabled at once, so resizing happens only through explicit Resize calls unless
        // something re-enables the component.
        enabled = false;
    }

    void Update()
    {
        Resize();
    }

    public void Resize()
    {
		if (m_Particle != null)
		{
			m_Particle.startSize = m_StartSize * transform.lossyScale.x;
		}
	}
	
}
