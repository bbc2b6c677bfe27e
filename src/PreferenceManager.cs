/*
 * Reads and writes game settings in Unity PlayerPrefs through a lazily created shared instance,
 * with the rated-flag accessors static. Level unlocks use one key per level, LEVEL_LOCKED followed
 * by the number, so level 3 uses "level.locked3".
 */
using System;
using UnityEngine;

public class PreferenceManager
{
	private static PreferenceManager instance;

	public static readonly String PREFERENCE_LANGUAGE = "preference.language";

	public static readonly String LEVEL_LOCKED = "level.locked";

	public static readonly String LEVEL_CURRENT = "level.current";

	public static readonly String IS_RATED = "is.rated";

	public PreferenceManager ()
	{
	}

	public static PreferenceManager GetInstance ()
	{
		if (instance == null) {
			instance = new PreferenceManager ();
		}
				
		return instance;
	}

	public void OpenLevel (int level)
	{
		PlayerPrefs.SetInt (LEVEL_LOCKED + level, 1);
	}

	public int GetLevel ()
	{
		return PlayerPrefs.GetInt (LEVEL_LOCKED);
	}

	public bool IsLevelOpened (int level)
	{
		// Missing keys default to 0, so any level never passed to OpenLevel reads as locked.
		return PlayerPrefs.GetInt (LEVEL_LOCKED + level, 0) > 0;
	}

	public void SetCurrentLevel (int curLevel)
	{
		PlayerPrefs.SetInt (LEVEL_CURRENT, curLevel);
	}

	public int GetCurrentLevel ()
	{
		return PlayerPrefs.GetInt (LEVEL_CURRENT);
	}

	public static void SetIsRated (bool state)
	{
		PlayerPrefs.SetInt (IS_RATED, state ? 1 : 0);
	}

	public static bool GetIsRated ()
	{
		int state = PlayerPrefs.GetInt (IS_RATED);
		// An absent key reads as 0, so only a stored 1 counts as rated.
		if (state == 1)
			return true;
		else
			return false;
	}

	public String GetLanguage ()
	{
		// "-1" comes back when no language has been stored.
		return PlayerPrefs.GetString (PREFERENCE_LANGUAGE, "-1");
	}

	public void SetLanguage (String language)
	{
		PlayerPrefs.SetString (PREFERENCE_LANGUAGE, language);
	}
}
