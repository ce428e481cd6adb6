/*
 * Collects the child particle systems at start and keeps them stopped, then plays them all the
 * first time a 2D trigger is entered. Enabling the object again stops them and re-arms the
 * trigger.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapObjectEffect : MonoBehaviour
{
    bool isPlayed;
    List<ParticleSystem> effects = new List<ParticleSystem>();
    void Start()
    {
		effects = new List<ParticleSystem>();
        ParticleSystem[] systems = GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < systems.Length; ++i)
        {
            effects.Add(systems[i]);
        }
        reset();
    }
    void OnEnable()
    {
		// On the first enable this runs before Start, while the list is still empty, so the stop
		// in Start is the one that silences the effects.
		reset();
    }

    public void reset()
    {
        isPlayed = false;
        for(int i = 0; i < effects.Count; ++i)
        {
            effects[i].Stop();
        }
    }
    public void play()
    {
        Debug.Log("play", gameObject);
        for (int i = 0; i < effects.Count; ++i)
        {
            effects[i].Play(true);
        }
    }
    void OnTriggerEnter2D(Collider2D other)
    {
        if(!isPlayed)
        {
            // Set before playing so later triggers are ignored until reset.
            isPlayed = true;
            play();
        }
    }
}
