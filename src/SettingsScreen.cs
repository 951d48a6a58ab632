/*
 * Binds the sound, music and notification toggles to PlayerPrefs. Start restores each toggle from
 * its saved 1 or 0 value. Each write-only property forwards a new value to GameManager and saves
 * it as 1 or 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsScreen : MonoBehaviour {

	public Toggle soundToggle;
	public Toggle musicToggle;
	public Toggle notificationsToggle;

	public Text socialLoginText;

	public bool SoundMuted {
		set {
			GameManager.main.ToggleSound(value);
			PlayerPrefs.SetInt("SettingSoundMuted", value ? 1 : 0);
		}
	}

	public bool MusicMuted {
		set {
			GameManager.main.ToggleMusic(value);
			PlayerPrefs.SetInt("SettingMusicMuted", value ? 1 : 0);
		}
	}

	public bool NotificationsDisabled {
		set {
			GameManager.main.ToggleNotifications(value);
			PlayerPrefs.SetInt("SettingNotificationsDisabled", value ? 1 : 0);
		}
	}

	static float lastSoundLevel = 0;
	static float lastMusicLevel = 0;

	// Use this for initialization
	void Start () {
		soundToggle.isOn = PlayerPrefs.GetInt("SettingSoundMuted", 0) == 1;
		musicToggle.isOn = PlayerPrefs.GetInt("SettingMusicMuted", 0) == 1;
		notificationsToggle.isOn = PlayerPrefs.GetInt("SettingNotificationsDisabled", 0) == 1;
	}

	void OnEnable () {
		// Shows the signed-in social user's name each time the screen is enabled; otherwise the
		// label keeps its current text.
		if (Social.localUser.authenticated) socialLoginText.text = Social.localUser.userName;
	}
}
