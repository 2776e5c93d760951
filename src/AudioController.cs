using UnityEngine;

/// <summary>
/// Applies the sound and music settings: tank sounds through the two events, music through
/// GameController and the menu's source, and the sprite of every sound and music button
/// (0 on, 1 off).
/// </summary>
public class AudioController : MonoBehaviour
{
	public static AudioController Instance;

	System.Action muteAllAudio;
	bool isMuteSound;
	bool isMuteMusic;

	/// <summary>
	/// A tank subscribing while sound is off (AI tanks spawn after Init) is muted at once.
	/// </summary>
	public event System.Action MuteAllAudio
	{
		add
		{
			muteAllAudio += value;
			if (isMuteSound)
			{
				value();
			}
		}
		remove { muteAllAudio -= value; }
	}
	public event System.Action UnMuteAllAudio;

	void Awake()
	{
		Instance = this;
	}

	public void Init()
	{
		ApplySound();
		ApplyMusic();
	}

	public void SwitchSound()
	{
		StaticData.PD.Sound = isMuteSound ? 1f : 0f;
		ApplySound();
	}

	public void SwitchMusic()
	{
		StaticData.PD.Music = isMuteMusic ? 1f : 0f;
		ApplyMusic();
	}

	void ApplySound()
	{
		isMuteSound = StaticData.PD.Sound <= 0f;
		System.Action handlers = isMuteSound ? muteAllAudio : UnMuteAllAudio;
		if (handlers != null)
		{
			handlers();
		}
		for (int i = 0; i < UIController.Instance.SoundImage.Length; i++)
		{
			UIController.Instance.ChangeSoundSprite(i, isMuteSound ? 1 : 0);
		}
	}

	void ApplyMusic()
	{
		isMuteMusic = StaticData.PD.Music <= 0f;
		if (isMuteMusic)
		{
			GameController.Instance.MuteMusic();
		} else
		{
			GameController.Instance.UnMuteMusic();
		}
		MenuController.Instance.AS.mute = isMuteMusic;
		for (int i = 0; i < UIController.Instance.MusicImage.Length; i++)
		{
			UIController.Instance.ChangeMusicSprite(i, isMuteMusic ? 1 : 0);
		}
	}
}
