/*
 * One entry in the room picker. SetIndex turns a zero-based position into a one-based level
 * number. InitLevelPickerItem uses that number for the image and title and shows or hides the lock
 * overlay. A click records the number in LevelScene.levelIndex and loads the matching "Level"
 * scene, so SetIndex has to run before initialisation.
 */
using UnityEngine;

public class LevelPickerItemScript : MonoBehaviour {

	public UISprite bg;
	public UISprite lockedBg;
	public UISprite lockedImage;
	public UISprite sceneImage;
	public UILabel title;
	public UIButton unlockBtn;
	public UIButton overlayBtn;
	public int index;

	void Start(){      
		EventDelegate.Add(overlayBtn.GetComponent<UIButton>().onClick, delegate() { OpenScene() ; });
	}

	public void InitLevelPickerItem(string sceneName, bool isOpen){
		sceneImage.spriteName="scene_" + index;
		title.text = index + ". " +sceneName;
		if (!isOpen) {
			lockedBg.gameObject.SetActive(true);
			lockedImage.gameObject.SetActive(true);
			overlayBtn.GetComponent<UIButton>().enabled = false;
		}else{
			lockedBg.gameObject.SetActive(false);
			lockedImage.gameObject.SetActive(false);
			overlayBtn.GetComponent<UIButton>().enabled = true;
		}
	}

	public int Index {
		get{return this.index ;}
	}

	public void SetIndex(int index) {
		// Stored one-based: SetIndex(0) gives index 1, sprite "scene_1", title "1. name" and scene
		// "Level1".
		this.index = index + 1;
	}

	public void OpenScene(){
		LevelScene.levelIndex = index;
		Application.LoadLevel("Level"+index);
	}
}
