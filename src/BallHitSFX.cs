/*
 * Plays a sound on every collision: a random clip from brickClips when the other object is tagged
 * Brick, otherwise a random clip from metalClips.
 */
using UnityEngine;

public class BallHitSFX : MonoBehaviour
{
    [Header("Audio")]
    [SerializeField] private AudioSource source;
    [SerializeField] private AudioClip[] metalClips;
    [SerializeField] private AudioClip[] brickClips;

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Brick"))
        {
            // Random.Range with ints excludes the upper bound, so the index runs from 0 to
            // Length-1.
            AudioClip sfx = brickClips[Random.Range(0, brickClips.Length)];
            source.PlayOneShot(sfx);
        }
        else
        {
            AudioClip sfx = metalClips[Random.Range(0, metalClips.Length)];
            source.PlayOneShot(sfx);
        }
    }

}
