/*
 * Plays the selfTalk sound at random intervals; because the bounds are ints, Random.Range picks
 * whole seconds from 15 to 29 and re-rolls after each play.
 */
using UnityEngine;
public class SelfTalkService : MonoBehaviour {

    public float currentTime;
    public int maxRandomTime = 30;
    public int minRandomTime = 15;

    void Start () {
        currentTime = Random.Range(minRandomTime, maxRandomTime);
    }
    void Update () {
        currentTime -= Time.deltaTime;
        if (currentTime < 0) {
            AudioManager.Instance.PlaySFX("selfTalk");
            currentTime = Random.Range(minRandomTime, maxRandomTime);
        }
    }
}
