/*
 * Destroys its own GameObject once the attached particle system stops, so each touch effect
 * removes itself.
 */
using UnityEngine;

public class FHTouchEffect : MonoBehaviour
{

    private ParticleSystem m_Particle;

    void Start()
    {
        m_Particle = GetComponent<ParticleSystem>();
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (m_Particle.isStopped)
        {
            Destroy(this.gameObject);
        }
    }
}
