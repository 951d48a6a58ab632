using UnityEngine;

/// <summary>
/// Sound, music, notification settings and the boss. One lives in the game scene (main); it applies
/// the saved settings when it wakes.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class GameManager : MonoBehaviour
{
	public enum AudioID
	{
		uiCandyTick,
		uiCandyAwarded,
		uiPause,
		uiResume
	}

	public static GameManager main;
	/// <summary>
	/// The time scale the game wants when nothing slows it.
	/// </summary>
	public static float timeScale = 1f;

	/// <summary>
	/// One clip per AudioID, in the enum's order.
	/// </summary>
	public AudioClip[] clips;
	public AudioSource music;
	public GameObject bossPrefab;
	/// <summary>
	/// Where the boss appears, from the castle's position.
	/// </summary>
	public Vector3 bossOffset = new Vector3(5f, 0f, 0f);

	AudioSource source;
	bool soundMuted;

	void Awake()
	{
		main = this;
		source = GetComponent<AudioSource>();
		ToggleSound(PlayerPrefs.GetInt("SettingSoundMuted", 0) == 1);
		ToggleMusic(PlayerPrefs.GetInt("SettingMusicMuted", 0) == 1);
		// No saved choice leaves Notifications undecided, so the request window can still show.
		int notificationsDisabled = PlayerPrefs.GetInt("SettingNotificationsDisabled", -1);
		if (notificationsDisabled >= 0)
		{
			ToggleNotifications(notificationsDisabled == 1);
		}
	}

	public static void PlayAudio(AudioID id)
	{
		if (main == null || main.soundMuted || main.clips == null || (int)id >= main.clips.Length)
		{
			return;
		}
		AudioClip clip = main.clips[(int)id];
		if (clip != null)
		{
			main.source.PlayOneShot(clip);
		}
	}

	public static void SpawnBoss()
	{
		if (main == null || main.bossPrefab == null)
		{
			return;
		}
		Vector3 pos = BouncyCastle.main.transform.position + main.bossOffset;
		GameObject b = Instantiate(main.bossPrefab, pos, Quaternion.identity);
		Player.boss = b.GetComponent<Player>();
	}

	public void ToggleSound(bool muted)
	{
		soundMuted = muted;
		source.mute = muted;
	}

	public void ToggleMusic(bool muted)
	{
		if (music != null)
		{
			music.mute = muted;
		}
	}

	public void ToggleNotifications(bool disabled)
	{
		Notifications.enabled = disabled ? 0 : 1;
		if (disabled)
		{
			Notifications.CancelAll();
		}
	}
}
