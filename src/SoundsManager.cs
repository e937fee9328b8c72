/*
 * Holds the sounds that other scripts play, reachable through a static instance that Awake assigns.
 */
using UnityEngine;

public class SoundsManager : MonoBehaviour
{
    public static SoundsManager instance;
    public AudioSource DiamondSound;

    void Awake()
    {
        instance = this;
    }
}
