using UnityEngine;

public class LanguageObject : MonoBehaviour {

	public string language;
	public UISprite selectedSprite;
	public UISprite frameSprite;
	public UIButton button;
	public UISprite languageSprite;
	private bool isSelected = false;
	private MenuScene startupScene;
	private bool hideSelected = false;
	//for fade in and fade out the selected sprite
	private Color visibleCol = new Color(1.0f, 1.0f, 1.0f, 1.0f);
	private Color invisibleCol = new Color(1.0f, 1.0f, 1.0f, 0.0f);
	private float selectTime = 1.0f; //the amount of time the selected sprite will be visible
	private float hideSpeed = 1.0f;
	
	void Start () {
		startupScene = Camera.main.GetComponent<MenuScene>();
		selectedSprite.color = invisibleCol;
		EventDelegate.Add(button.onClick, delegate() { Select() ; });
	}

	public void Init(string languageStr, bool selected){
		this.language = languageStr;
		this.languageSprite.spriteName = language;
		this.button.normalSprite = language; 
		if(selected){
			isSelected = true;
			frameSprite.gameObject.SetActive(true);
		}else {
			frameSprite.gameObject.SetActive(false);
		}
	}

	public void Select(){
		// Selecting the item that is already selected does nothing, so the current selection never
		// deselects itself.
		if(isSelected){return ;}
		
		// startupScene.currentLanguageItem must already be set before any Select, since the
		// previous item is deselected through it.
		isSelected = true;
		frameSprite.gameObject.SetActive(true);
		
		//fade in visible
		this.selectedSprite.color = visibleCol;
		
		//deselect current selection
		startupScene.currentLanguageItem.Deselect();
		
		//selects this button
		startupScene.currentLanguageItem = this;
		
		//set the language
		PreferenceManager.GetInstance().SetLanguage(startupScene.currentLanguageItem.language);
		// The stored preference and Constants.language both get the new value before resetLang
		// runs.
		Constants.language = startupScene.currentLanguageItem.language;
		startupScene.resetLang();
		
		//scene will fade out unselected sprite
		Invoke("HideBg", selectTime);
	}
	
	//called when we want to fade out visible sprite
	void HideBg () {
		// This only starts the fade. Update then lowers alpha by hideSpeed per second, so at 1.0
		// the sprite clears in about one second, after staying fully visible for selectTime.
		hideSelected = true;
	}
	public void Deselect(){
		isSelected = false;
		frameSprite.gameObject.SetActive(false);
		// Hides the sprite at once. A fade still pending sees alpha 0 on its next frame and ends.
		selectedSprite.color = invisibleCol;
	}
	
	void Update()
	{
		if (hideSelected) {
			// Alpha can end slightly below zero on the last step. The fade stops once it is no
			// longer positive.
			if (selectedSprite.color.a > 0) {
				selectedSprite.color = new Color(1.0f, 1.0f, 1.0f, selectedSprite.color.a - Time.deltaTime * hideSpeed);
			} else {
				hideSelected = false;
			}
		}
	}
}
