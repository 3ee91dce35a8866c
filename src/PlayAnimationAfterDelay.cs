/*
 * Starts the object's legacy Animation component on its default clip, delay seconds after Start.
 */
using UnityEngine;
using System.Collections;

public class PlayAnimationAfterDelay : MonoBehaviour
{
    public float delay;
    // Use this for initialization
    void Start()
    {
        StartCoroutine(playAfterDelay());
    }
    IEnumerator playAfterDelay()
    {
        yield return new WaitForSeconds(delay);
        animation.Play();
    }
}
