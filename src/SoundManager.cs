using UnityEngine;

/// <summary>
/// Plays the game's sounds: one clip per Constant.Sounds value, through this object's AudioSource.
/// </summary>
public class SoundManager : MonoBehaviour
{
	public AudioClip[] clips;

	public void playSound(Constant.Sounds sound)
	{
		if (clips == null)
		{
			// Blank placeholder clips, named after their sounds.
			clips = new AudioClip[System.Enum.GetValues(typeof(Constant.Sounds)).Length];
			for (int i = 0; i < clips.Length; i++)
			{
				clips[i] = new AudioClip();
				clips[i].name = ((Constant.Sounds)i).ToString();
			}
		}
		GetComponent<AudioSource>().PlayOneShot(clips[(int)sound]);
	}
}
