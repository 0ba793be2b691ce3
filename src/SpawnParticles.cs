/*
 * Spawns a chosen particle prefab under this object at spawnPos and plays a random sound with
 * varied pitch and volume.
 */
using UnityEngine;

public class SpawnParticles : MonoBehaviour {

    public Transform    spawnPos;
    public GameObject[] particles;
    public AudioClip[]  sounds;

	void Start ()
    {
        // Spawn depends on this AudioSource through the audio property.
        gameObject.AddComponent<AudioSource>();
	}
	
	public void Spawn (int _particles)
    {
        GameObject obj = Instantiate(particles[_particles], spawnPos.transform.position, Quaternion.identity) as GameObject;
        obj.transform.parent = transform;

        audio.Stop();
        // Pitch stays within 0.85–1.15 and volume within 0.15–0.25, so repeated spawns sound
        // different.
        audio.clip = sounds[Random.Range(0, sounds.Length)];
        audio.pitch = Random.Range(0.85f, 1.15f);
        audio.volume = Random.Range(0.15f, 0.25f);

        audio.Play();
        // Each spawned effect is destroyed after 2 seconds.
        Destroy(obj, 2);
	}
}
