/*
 * Any 2D trigger entry plays the diamond clip on a temporary object destroyed after three seconds,
 * so the sound outlives the pickup.
 */
using UnityEngine;

public class DiamondSoundScript : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        GameObject _obj = new GameObject();
        AudioSource audioSource = _obj.AddComponent<AudioSource>();
        audioSource.clip = SoundsManager.instance.DiamondSound.clip;
        audioSource.volume = SoundsManager.instance.DiamondSound.volume;
        audioSource.Play();
        Destroy(_obj, 3);
    }
}
