/*
 * Builds each scene in code when the engine loads it. Register maps scene names to builder
 * methods, and each builder makes its objects through Node and the helpers over it, fills in the
 * scripts' fields and hands templates to Engine.Prefab, which takes them out of the running scene
 * until cloned. Every scene script sits beside a Camera on the root tagged MainCamera. Level
 * builds what all rooms share and returns its LevelScene, which the room builders adjust before
 * placing their items with Item.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The engine's part: the scenes the scripts load, holding what they reference, find or load, with
/// blank placeholder sprites and the values a designer sets in the inspector.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		Engine.RegisterScene("MenuScene", Menu);
		Engine.RegisterScene("LevelPackScene", LevelPack);
		Engine.RegisterScene("Level1", Bedroom);
		Engine.RegisterScene("Level2", LivingRoom);
		Engine.RegisterScene("Level3", RandomRoom);
		Engine.RegisterScene("Level4", ColorRoom);
		Engine.RegisterScene("Level5", MemoryRoom);
	}

	/// <summary>
	/// A null parent leaves the object a root. On a scene change the engine removes every root that
	/// isn't kept, along with its children.
	/// </summary>
	static GameObject Node(string name, GameObject parent)
	{
		GameObject go = new GameObject(name);
		if (parent != null) {
			go.transform.parent = parent.transform;
		}
		return go;
	}

	static T Node<T>(string name, GameObject parent) where T : Component
	{
		return Node(name, parent).AddComponent<T>();
	}

	static UISprite Sprite(string name, GameObject parent, string spriteName)
	{
		UISprite sprite = Node<UISprite>(name, parent);
		sprite.spriteName = spriteName;
		return sprite;
	}

	static UILabel Label(string name, GameObject parent, string text)
	{
		UILabel label = Node<UILabel>(name, parent);
		label.text = text;
		return label;
	}

	static GameObject Picture(string name, float x, float y)
	{
		SpriteRenderer picture = Node<SpriteRenderer>(name, null);
		picture.sprite = new Sprite(name, 120, 120);
		picture.transform.position = new Vector3(x, y);
		return picture.gameObject;
	}

	static T MainCamera<T>() where T : Component
	{
		GameObject camera = Node("Main Camera", null);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		return camera.AddComponent<T>();
	}

	static void Menu()
	{
		MenuScene menu = MainCamera<MenuScene>();
		Sprite("title-English", null, "title_english").gameObject.tag = "title";
		Sprite("title-German", null, "title_german").gameObject.tag = "title";
		menu.playButton = Node<UIButton>("Play", null);
		menu.playBtnLabel = Label("label", menu.playButton.gameObject, "");
		menu.rateUsButton = Node<UIButton>("Rate", null);
		menu.languagesGrid = Node<UIGrid>("Languages", null);

		GameObject item = Node("Language", null);
		LanguageObject language = item.AddComponent<LanguageObject>();
		language.button = item.AddComponent<UIButton>();
		language.selectedSprite = Sprite("selected", item, "selected");
		language.frameSprite = Sprite("frame", item, "frame");
		language.languageSprite = Sprite("flag", item, "");
		// The item is built whole first, because Engine.Prefab removes the template and all its
		// children from the running scene at once. Show and Tap can't reach them until a clone is
		// made.
		menu.languagePrefab = Engine.Prefab(item);
	}

	static void LevelPack()
	{
		LevelPackScene pack = MainCamera<LevelPackScene>();
		// Five, matching the five levels registered above; StageCleared is given the same count in
		// Level.
		pack.levelsCount = 5;
		pack.draggablePanel = Node("Panel", null);
		pack.gridView = Node<UIGrid>("Grid", pack.draggablePanel).gameObject;
		pack.titleLabel = Label("title", null, "");

		GameObject item = Node("LevelPicker", null);
		LevelPickerItemScript picker = item.AddComponent<LevelPickerItemScript>();
		picker.bg = Sprite("bg", item, "level_bg");
		picker.sceneImage = Sprite("picture", item, "");
		picker.lockedBg = Sprite("lockedBg", item, "locked_bg");
		picker.lockedImage = Sprite("lock", item, "lock");
		picker.title = Label("name", item, "");
		picker.unlockBtn = Node<UIButton>("unlock", item);
		picker.overlayBtn = Node<UIButton>("overlay", item);
		pack.levelPickerItemPrefab = Engine.Prefab(item);

		// The back button is wired here, so tapping it runs OpenMainMenu through UIButton's click
		// list.
		EventDelegate.Add(Node<UIButton>("back", null).onClick, pack.OpenMainMenu);

		GameObject viewportCamera = Node("Viewport Camera", null);
		viewportCamera.AddComponent<Camera>();
		UIViewport viewport = viewportCamera.AddComponent<UIViewport>();
		// Both corners are children of the panel, so they move with it. Together they span 12
		// units across and 6 down, around the origin.
		viewport.topLeft = Node("topLeft", pack.draggablePanel).transform;
		viewport.topLeft.position = new Vector3(-6, 3);
		viewport.bottomRight = Node("bottomRight", pack.draggablePanel).transform;
		viewport.bottomRight.position = new Vector3(6, -3);
	}

	/// <summary>
	/// What every room holds: the cameras, background, buttons, labels, analytics and the prefabs
	/// that LevelScene clones.
	/// </summary>
	static LevelScene Level(int number, int levelTime, int hintsCount, params int[] itemsIdList)
	{
		LevelScene level = MainCamera<LevelScene>();
		level.levelTime = levelTime;
		level.hintsCount = hintsCount;
		// Ids may repeat, and itemsCount is the list's length: LivingRoom passes id 7 ten times,
		// giving 10.
		level.itemsIdList.AddRange(itemsIdList);
		level.itemsCount = itemsIdList.Length;
		GameObject ui = Node("UI Camera", null);
		level.uiCamera = ui.AddComponent<Camera>();
		SpriteRenderer background = Node<SpriteRenderer>("background", null);
		background.sprite = new Sprite("room" + number, 1280, 720);
		level.background = background.gameObject;
		level.hintBtn = Node<UIButton>("hint", ui);
		level.hintLabel = Label("hints", level.hintBtn.gameObject, "");
		level.closeBtn = Node<UIButton>("close", ui);
		level.timerLabel = Label("timer", ui, "");
		level.googleAnalytics = Node<GoogleAnalyticsV3>("analytics", null);

		GameObject carousel = Node("Carousel", null);
		CarouselScript carouselScript = carousel.AddComponent<CarouselScript>();
		UIGrid grid = Node<UIGrid>("grid", carousel);
		// Under the grid's Reposition, the n-th active child lands at x 150·(n−1), so the third
		// sits at 300.
		grid.cellWidth = 150;
		grid.cellHeight = 150;
		carouselScript.gridView = grid.gameObject;
		carouselScript.gameTitle = Label("title", carousel, "");
		// The item template is its own root, not a child of the carousel, so each becomes a
		// separate prefab. The carousel reaches the item only through carouselItemPrefab.
		GameObject entry = Node("CarouselItem", null);
		CarouselItem carouselItem = entry.AddComponent<CarouselItem>();
		carouselItem.background = Sprite("frame", entry, "item_frame");
		carouselItem.image = Sprite("image", entry, "");
		carouselItem.imageGameObj = carouselItem.image.gameObject;
		carouselItem.imageGameObj.AddComponent<SpriteRenderer>();
		carouselScript.carouselItemPrefab = Engine.Prefab(entry);
		level.carouselPrefab = Engine.Prefab(carousel);

		GameObject countable = Node("Countable", null);
		CountableScript counter = countable.AddComponent<CountableScript>();
		counter.countableLabel = Label("counter", countable, "");
		counter.countableSprite = Sprite("counterPicture", countable, "");
		counter.colorLabel = Label("colorCounter", countable, "");
		// The colour counter's label and sprite start inactive, so Show and Engine.Objects skip
		// them until something activates them.
		counter.colorLabel.gameObject.SetActive(false);
		counter.colorSprite = Sprite("colorPicture", countable, "");
		counter.colorSprite.gameObject.SetActive(false);
		counter.gameTitle = Label("title", countable, "");
		level.countablePrefab = Engine.Prefab(countable);

		GameObject stage = Node("StageCleared", null);
		StageClearedScript cleared = stage.AddComponent<StageClearedScript>();
		cleared.levelsCount = 5;
		cleared.homeBtn = Node<UIButton>("home", stage);
		cleared.retryBtn = Node<UIButton>("retry", stage);
		cleared.nextBtn = Node<UIButton>("next", stage);
		cleared.closeBtn = Node<UIButton>("exit", stage);
		cleared.grandMother = Sprite("grandmother", stage, "");
		cleared.stageCleared = Label("cleared", stage, "Well done!");
		cleared.stageFailed = Label("failed", stage, "Time is up!");
		level.stageClearedPrefab = Engine.Prefab(stage);
		return level;
	}

	static ItemScript Item(string name, int id, float x, float y)
	{
		GameObject picture = Picture(name, x, y);
		// Every item is tagged gameItem and carries its id and name. Several objects may share an
		// id, as the apples do.
		picture.tag = "gameItem";
		ItemScript item = picture.AddComponent<ItemScript>();
		item.id = id;
		item.itemName = name;
		return item;
	}

	static void Bedroom()
	{
		// 60 seconds, 3 hints, and ids 1, 2 and 3 to find, which are the ball, teddy and book; the
		// lamp, clock and sock are extras.
		Level(1, 60, 3, 1, 2, 3);
		Item("lamp", 4, -4, 2);
		Item("clock", 5, -2, 2).hide = true;
		Item("ball", 1, 0, 2);
		Item("book", 3, 2, 2);
		Item("sock", 6, 4, -1);
		Item("teddy", 2, -3, -2);
	}

	static void LivingRoom()
	{
		LevelScene level = Level(2, 90, 0, 7, 7, 7, 7, 7, 7, 7, 7, 7, 7);
		level.countable = true;
		level.countableSpriteName = "apple";
		// Ten apples, all id 7, run from x −4 to 5, even ones at y 1 and odd ones at y −1.
		for (int i = 1; i <= 10; i++) {
			Item("apple" + i, 7, -5 + i, i % 2 == 0 ? 1 : -1);
		}
		Item("pillow", 8, -4, 3);
		Item("vase", 9, 0, 3);
		Item("cup", 10, 4, 3);
	}

	static void RandomRoom()
	{
		// Ids 2, 4 and 6 are the doll, kite and train; all nine toys start at the origin.
		LevelScene level = Level(3, 60, 2, 2, 4, 6);
		level.levelType = "random";
		level.itemsCountInGrid = 4;
		string[] names = { "car", "doll", "drum", "kite", "robot", "train", "boat", "plane", "bear" };
		for (int i = 0; i < names.Length; i++) {
			Item(names[i], i + 1, 0, 0);
		}
	}

	static void ColorRoom()
	{
		// The list holds just id 1, but itemsCount is then set to 10, the number of red items. Red
		// items get ids 1 to 10 and blue ones 11 to 14, placed from x −6 to 7 with y alternating
		// between 2 and −2.
		LevelScene level = Level(4, 90, 0, 1);
		level.itemColor = "red";
		level.isColorLevel = true;
		level.itemsCount = 10;
		level.countableSpriteName = "red";
		string[] red = { "strawberry", "cherry", "tomato", "heart", "rose", "hat", "ladybird", "lips", "firetruck", "chilli" };
		string[] blue = { "whale", "jeans", "bucket", "umbrella" };
		for (int i = 0; i < red.Length + blue.Length; i++) {
			bool isRed = i < red.Length;
			Item(isRed ? red[i] : blue[i - red.Length], i + 1, -6 + i, i % 2 == 0 ? 2 : -2).color = isRed ? "red" : "blue";
		}
	}

	static void MemoryRoom()
	{
		// No time, hints or ids, so itemsCount is 0 here; the memory game keeps its own counts.
		LevelScene level = Level(5, 0, 0);
		level.levelType = "memory";
		MemoryGame memory = Node<MemoryGame>("MemoryGame", null);
		memory.itemsCount = 3;
		memory.itemsCountInGrid = 3;
		GameObject card = Picture("card", 0, 0);
		card.AddComponent<CardScript>();
		// The collider makes Engine.Tap also send OnMouseDown to the card, and Show marks it
		// tappable.
		card.AddComponent<BoxCollider2D>();
		foreach (string name in new[] { "apple", "ball", "cat", "duck" }) {
			GameObject picture = Picture(name, 0, 0);
			picture.tag = "MemoryGame";
			picture.AddComponent<MemoryItem>();
		}
	}
}
