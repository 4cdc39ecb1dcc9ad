/*
 * Inspector controls for one particle system. pause holds the effect paused while it is set; play
 * and stop are one-shot and clear themselves after use; speed is copied to playbackSpeed every
 * frame. Start replaces any assigned particle with the first one found on this object or its
 * children.
 */
using UnityEngine;

public class ParticleTester : MonoBehaviour {

    public bool pause, play, stop;
    public ParticleSystem particle;
    public float speed = 1f;

    // Use this for initialization
    void Start () {
        particle = GetComponentInChildren<ParticleSystem>();
        Debug.Log(particle);
    }
	
	// Update is called once per frame
	void Update () {
	    if (particle != null) {
            if (particle.isPlaying && pause) {
                particle.Pause(true);
            } else if (particle.isPaused && !pause) {
                particle.Play(true);
            }
            if (particle.isStopped && play) {
                particle.Play(true);
                play = false;
            }
            if (particle.isPlaying || particle.isPaused) {
                if (stop) {
                    particle.Stop(true);
                    stop = false;
                }
            }
            particle.playbackSpeed = speed;
        } else {
            Debug.Log("Can't find particle...");
        }
	}

}
