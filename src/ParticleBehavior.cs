using UnityEngine;

public class ParticleBehavior : MonoBehaviour {

    private ParticleSystem particle;

	// Use this for initialization
	void Start () {
		particle = GetComponentInChildren<ParticleSystem>();

    }
	
	// Update is called once per frame
	void Update () {
        // IsAlive(true) includes child systems, so the object is destroyed only once all of them
        // have finished.
        if (!particle.IsAlive(true))
            Destroy(gameObject);
	}
}
