/*
 * Builds the level picker screen: starts the shared looping music if it is not already playing,
 * marks the saved level as opened, creates one picker item per level, plays a voice prompt and
 * sets the title. The Escape key and OpenMainMenu both load the menu scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelPackScene : MonoBehaviour {

    public int levelsCount;

    private AudioSource gameMusic;
    public GameObject draggablePanel;
    public GameObject levelPickerItemPrefab;
    public GameObject gridView;
    public IList<GameObject> levelPickerItems = new List<GameObject>();
    private LevelPickerItemScript levelPickerItem;

    public static int CurLevelIndex;
    public static int UnlockedItemsCount;
    /// <summary>
    /// Indexed by level number when picker items are built, so levelsCount must not exceed its
    /// length.
    /// </summary>
    public string[] sceneNames = new string[]{"Bedroom", "Living room", "random", "scene4","scene5"};
    private AudioSource characterSound;
    public UILabel titleLabel;
    
    // Use this for initialization
    void Start () {
        characterSound = gameObject.AddComponent<AudioSource>();

        if (GameObject.Find("musicObject") != null)
        {
            gameMusic = GameObject.Find("musicObject").GetComponent<AudioSource>();
            // An already playing track is left alone, so music carried over from another scene
            // does not restart.
            if (!gameMusic.isPlaying)
            {
                gameMusic.clip = Resources.Load("Music/HappyKids") as AudioClip;
                gameMusic.loop = true;
                gameMusic.Play();
            }
        }

        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // Runs before InitLevels so the saved level already counts as opened when each picker
        // reads IsLevelOpened.
        PreferenceManager.GetInstance().OpenLevel(PreferenceManager.GetInstance().GetLevel());

        InitLevels();

        characterSound.clip = Resources.Load("Sounds/" + Constants.language + "/stage-level") as AudioClip;
        characterSound.Play();

        titleLabel.text = Constants.LEVEL_PICKER_TITLE;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.LoadLevel("MenuScene");
        }
    }
    public void InitLevels () {
        for (int i = 0; i < levelsCount; i++)
        {
            InitLevelPicker(i, PreferenceManager.GetInstance().IsLevelOpened(i));
            // When any level is built, CurLevelIndex ends the loop holding levelsCount - 1.
            CurLevelIndex = i;
        }

        //slide panel
        if (levelsCount != LevelScene.levelIndex && 
            PreferenceManager.GetInstance().GetCurrentLevel() > 3 &&
            levelsCount != PreferenceManager.GetInstance().GetCurrentLevel())
        {
            // The panel scrolls only when the current level is past the third and matches neither
            // levelsCount nor LevelScene.levelIndex.
            MoveGridPanel(PreferenceManager.GetInstance().GetCurrentLevel(), draggablePanel);
        }
    }

    public void MoveGridPanel (int level, GameObject panelGameObject)
    {
        // Each level step is 200 units: level 5 gives (1000, 64, 0), and the panel springs to its
        // negation (-1000, -64, 0) with strength 8.
        Vector3 panelDestination = new Vector3(level * 200, 64, 0);
        SpringPanel.Begin(panelGameObject, -panelDestination, 8f);
    }

    public void InitLevelPicker (int index, bool isOpen) {
        levelPickerItems.Add(NGUITools.AddChild(gridView, levelPickerItemPrefab));
        // The list grows from empty in loop order, so the new item sits at position index.
        levelPickerItem = levelPickerItems[index].GetComponent<LevelPickerItemScript>();
        levelPickerItem.SetIndex(index);
        levelPickerItem.InitLevelPickerItem(sceneNames[index], isOpen);
        gridView.GetComponent<UIGrid>().Reposition();
    }

    public void OpenMainMenu() {
        Application.LoadLevel("MenuScene");
    }
}
