/*
 * Holds the particle effects and the sound a coop plays for one chicken.
 */
using UnityEngine;

public class Emotions : MonoBehaviour
{
    public ParticleSystem Love;
    public ParticleSystem Angry;
    public ParticleSystem Scary;
    public ParticleSystem Water;
    public AudioSource Kudah;
}
