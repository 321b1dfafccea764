/*
 * Plays background music and numbered sound clips by index.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {

	public AudioSource Music;
	public AudioSource Sound;
	public AudioClip[] Clips;

	public void PlayBackgrundSounds()
	{
		Music.Play();
	}

	public void PlaySound(int n)
	{
		Sound.PlayOneShot(Clips[n]);
	}
}
