/*
 * Wraps one engine AudioSource as an on/off flag; setting true starts it only when it is silent,
 * so a sound already playing is not restarted.
 */
using UnityEngine;

public class SoundController : MonoBehaviour
{
	public AudioSource engine_sound ;

	public bool playsounds
	{
		get { return engine_sound.isPlaying ; }
		set
		{
			if (value && !engine_sound.isPlaying)
			{
				engine_sound.Play () ;
			}
			else if (!value)
			{
				engine_sound.Stop () ;
			}
		}
	}
}
