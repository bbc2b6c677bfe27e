/*
 * Sets up the main menu. Start creates the language entries, picks the current language and
 * applies its strings and title. On the first visit only, it creates the persistent music object.
 * It then wires the play and rate buttons and requests ads. InitLanguage fills the two language
 * entries so the first is the selected language and the second an alternative. It writes the
 * choice to Constants.language for resetLang to use.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MenuScene : MonoBehaviour
{
	public UIButton playButton;
	public UIButton rateUsButton;

	private AudioSource gameMusic;
	private GameObject musicObject;
	private AudioSource welcome;

	public UIGrid languagesGrid;
	public GameObject languagePrefab;

	IList<LanguageObject> languageItems = new List<LanguageObject>();
	/// <summary>
	/// InitLanguage indexes entries 0 and 1, so at least two must be created.
	/// </summary>
	int languagesCount = 2;

	public LanguageObject currentLanguageItem;

	private GameObject[] titles;

	public UILabel playBtnLabel;

	void Start()
	{
		// Order matters here. Entries must exist before InitLanguage uses them, and titles must be
		// found before resetLang shows them. InitLanguage must also set Constants.language before
		// resetLang reads it.
		CreateLanguageItems (languagesCount);
		titles = GameObject.FindGameObjectsWithTag ("title");
		InitLanguage ();

		resetLang ();
		// The music object is created only if none exists. DontDestroyOnLoad keeps it across scene
		// loads and LevelScene finds it by name, so returning to the menu does not replay the
		// welcome clip.
		if (GameObject.Find("musicObject") == null) {
			musicObject = new GameObject();
			musicObject.name = "musicObject";
			gameMusic = musicObject.AddComponent<AudioSource>();
			gameMusic.clip = Resources.Load ("Music/HappyKids") as AudioClip;
			gameMusic.loop = true;
			gameMusic.Play ();
			// Music stays quiet while the welcome clip plays. raiseVolume lifts it to full once
			// the clip's length has passed, and is scheduled only on the visit that created the
			// source.
			gameMusic.volume = 0.15f;

			welcome = musicObject.AddComponent<AudioSource>();
			welcome.clip = Resources.Load ("Sounds/" + Constants.language + "/stage-welcome") as AudioClip;
			welcome.Play ();

			Invoke("raiseVolume", welcome.clip.length);

			DontDestroyOnLoad(musicObject);		
		}
	
		EventDelegate.Add(playButton.onClick, delegate() {
			Application.LoadLevel("LevelPackScene");
		});

		EventDelegate.Add(rateUsButton.onClick, delegate() {
			PreferenceManager.SetIsRated(true);
			Application.OpenURL("market://details?id=" + TrackedBundleVersion.bundleIdentifier);
		});
		
		AdManager.GetInstance().RequestInterstitial();
		AdManager.GetInstance().InitAdmob();
		
	}

	public void resetLang() {
		ShowTitleByLang ();

		// A language that matches neither entry 0 nor entry 1 of languageText leaves the strings
		// as they were.
		if (Constants.language.Equals (Constants.languageText [0])) {
			Constants.COLOR_DESC = Constants.STRING_EN_COLOR_DESC;
			Constants.COUNT_DESC = Constants.STRING_EN_COUNT_DESC;
			Constants.HIDDEN_DESC = Constants.STRING_EN_HIDDEN_DESC;
			Constants.PLAY_BTN = Constants.STRING_EN_PLAY;
			Constants.LEVEL_PICKER_TITLE = Constants.STRING_EN_LEVEL_PICKER_TITLE;
		}else if (Constants.language.Equals (Constants.languageText [1])) {
			Constants.COLOR_DESC = Constants.STRING_GE_COLOR_DESC;
			Constants.COUNT_DESC = Constants.STRING_GE_COUNT_DESC;
			Constants.HIDDEN_DESC = Constants.STRING_GE_HIDDEN_DESC;
			Constants.PLAY_BTN = Constants.STRING_GE_PLAY;
			Constants.LEVEL_PICKER_TITLE = Constants.STRING_GE_LEVEL_PICKER_TITLE;
		}

		playBtnLabel.text = Constants.PLAY_BTN;
	}

	private void ShowTitleByLang () {
		for (int i = 0; i < titles.Length; i++) {			
			// Only the title whose name is exactly title- plus the current language stays active.
			if (titles[i].name.Equals("title-" + Constants.language)) {
				titles[i].SetActive(true);
			} else {
				titles[i].SetActive(false);
			}
		}
	}
	
	private void raiseVolume() {
		gameMusic.volume = 1f;	
	}

	void Update()
	{		
		if (Input.GetKeyDown (KeyCode.Escape))
		{
			Application.Quit();
		}

		// Checked every frame, so the rate button hides as soon as the preference is set.
		if (PreferenceManager.GetIsRated()) {
			rateUsButton.gameObject.SetActive(false);
		} else {
			rateUsButton.gameObject.SetActive(true);
		}
	}

	void CreateLanguageItems(int count)
	{		
		for (int i = 0; i < count; i++)
		{
			languageItems.Add(NGUITools.AddChild(languagesGrid.gameObject, languagePrefab).GetComponent<LanguageObject>());
		}
		
		Debug.Log(languageItems[0]);
		
		languagesGrid.Reposition();
	}

	/// <summary>
	/// A saved value of -1 means no choice is stored, and the system language is used if
	/// Constants.languageText lists it. With languageText {A, B, C}, no saved choice and system
	/// language C, entry 0 is C and selected and entry 1 is A. With saved B and system language C,
	/// entry 0 is B and entry 1 is C. With nothing matching, entry 0 is A and entry 1 is B.
	/// </summary>
	public void InitLanguage()
	{
		string language = PreferenceManager.GetInstance ().GetLanguage ();
		string systemLanguage = Application.systemLanguage.ToString ();
		int systemLanguageIndex = 0;
		bool isUsedSystemLanguage = false;

		for (int i = 0; i < Constants.languageText.Length; i++) {
			if (systemLanguage.Equals (Constants.languageText[i])) {
				isUsedSystemLanguage = true;
				systemLanguageIndex = i;
				break;
			}
		}

		if (language.Equals ("-1")) {

			if (isUsedSystemLanguage) {
				if (systemLanguage.Equals (Constants.languageText [0])) {
					languageItems [0].Init (Constants.languageText[0], true);
					currentLanguageItem = languageItems [0];
					languageItems [1].Init (Constants.languageText[1], false);
				} else {
					languageItems [0].Init (Constants.languageText[systemLanguageIndex], true);
					currentLanguageItem = languageItems [0];
					languageItems [1].Init (Constants.languageText[0], false);
				}
				
			} else {
				languageItems [0].Init (Constants.languageText[0], true);
				currentLanguageItem = languageItems [0];
				languageItems [1].Init (Constants.languageText[1], false);
			}
		} else {
			// An unrecognised saved value leaves languageIndex at 0.
			int languageIndex = 0;
			for (int i = 0; i < Constants.languageText.Length; i++) {
				if (language.Equals (Constants.languageText[i])) {
					languageIndex = i;
					break;
				}
			}

			if (language.Equals (Constants.languageText [0])) {
				languageItems [0].Init (Constants.languageText[0], true);
				currentLanguageItem = languageItems [0];

				if (isUsedSystemLanguage) {
					if (!systemLanguage.Equals (Constants.languageText [0])) {
						languageItems [1].Init (Constants.languageText[systemLanguageIndex], false);
					} else {
						languageItems [1].Init (Constants.languageText[1], false);
					}
				} else {
					languageItems [1].Init (Constants.languageText[1], false);
				}
				
			} else {
				languageItems [0].Init (Constants.languageText[languageIndex], true);
				currentLanguageItem = languageItems [0];

				if (isUsedSystemLanguage && !language.Equals (systemLanguage)) {
					languageItems [1].Init (Constants.languageText[systemLanguageIndex], false);
				} else {
					languageItems [1].Init (Constants.languageText[0], false);
				}
			}			
		}

		// resetLang reads this right after InitLanguage returns.
		Constants.language = currentLanguageItem.language;
	}
}
