// The host's scene: what a Unity scene file and its prefabs would hold, built in code with blank art.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class SceneBuilder
{
	// Where the level message and reward label rest, off the screen, until they slide in.
	internal const float offScreen = 5f;

	/// <summary>A fresh scene over the given save folder; each root is built inactive, wired, then activated.</summary>
	public static void Build(string saveFolder, int? seed)
	{
		Engine.Reset(saveFolder);
		if (seed.HasValue) UnityEngine.Random.InitState(seed.Value);
		// Unity starts a play session with fresh statics.
		FlyScores.Instance = null;
		GGPlayGamesWrapper.IsActivate = GGPlayGamesWrapper.IsSignIn = false;

		GameObject camera = Make("Main Camera", null);
		camera.AddComponent<Camera>();
		GameObject eventSystem = Make("EventSystem", null);
		eventSystem.AddComponent<EventSystem>();
		GameObject effectLayer = Make("EffectLayer", null);

		GameObject managers = Make("Managers", null);
		managers.AddComponent<Managers>();
		UIManager uiManager = managers.AddComponent<UIManager>();
		managers.AddComponent<GameManager>().starEffectPrefab = GameObject.Prefab(() => Effect("StarEffect"));
		managers.AddComponent<StateManager>();
		managers.AddComponent<DataManager>();
		managers.AddComponent<SkillManager>();
		// Each sprite is only a name, one per emStarColor in enum order, so starsImage[color]
		// lines up with the colour; a scene would hold the imported art.
		managers.AddComponent<ResourceManager>().starsImage = Enum.GetNames(typeof(emStarColor)).Select(n => new Sprite { name = n }).ToArray();
		managers.AddComponent<InputManager>();
		for (int i = 0; i < 4; i++) managers.AddComponent<AudioSource>();
		managers.AddComponent<AudioManager>();
		managers.AddComponent<Purchaser>();
		managers.AddComponent<AdverManager>();
		managers.AddComponent<DataAnalysisManager>();

		GameObject pool = Make("StarsPool", null);
		pool.AddComponent<StarsPool>().starPrefab = GameObject.Prefab(Piece);

		GameObject canvas = Make("Canvas", null);
		uiManager.mainMenuUI = Make("MainMenuUI", canvas.transform).AddComponent<MainMenuUI>();
		uiManager.inGameUI = InGame(canvas.transform);
		FlyScores flyScores = Make("FlyScores", canvas.transform).AddComponent<FlyScores>();
		flyScores.flyScore = GameObject.Prefab(() => Make("FlyScore", null).AddComponent<Text>().gameObject);

		// These prefabs are kept in memory, and Resources.Load serves them before it looks for any
		// file, so the game loads them by path without asset files.
		Resources.Register("Prefabs/PauseUI", PauseMenu);
		Resources.Register("Prefabs/StorePanel", StorePanel);
		Resources.Register("Prefabs/ShowSkuPanel", SkuPanel);
		Resources.Register("Prefabs/Lihua", () => Effect("Lihua"));

		foreach (GameObject root in new[] { camera, eventSystem, effectLayer, managers, pool, canvas }) root.SetActive(true);
	}

	// A root is made inactive so that nothing runs before it is wired; a child takes its parent's state.
	static GameObject Make(string name, Transform parent, float x = 0f, float y = 0f)
	{
		var g = new GameObject(name);
		if (parent == null) g.SetActive(false);
		else g.transform.SetParent(parent, false);
		g.transform.localPosition = new Vector3(x, y, 0f);
		return g;
	}

	static GameObject Hidden(string name, Transform parent)
	{
		GameObject g = Make(name, parent);
		g.SetActive(false);
		return g;
	}

	static Text Label(string name, Transform parent) => Make(name, parent).AddComponent<Text>();

	static GameObject Effect(string name)
	{
		GameObject g = Make(name, null);
		g.AddComponent<ParticleSystem>();
		g.AddComponent<AutoDestroyParticle>();
		return g;
	}

	static GameObject Piece()
	{
		GameObject g = Make("Star", null);
		g.AddComponent<SpriteRenderer>();
		g.AddComponent<BoxCollider2D>().size = new Vector2(0.48f, 0.48f);
		g.AddComponent<Star>().selectedTag = Hidden("SelectedTag", g.transform);
		return g;
	}

	static InGameUI InGame(Transform canvas)
	{
		GameObject g = Hidden("InGameUI", canvas);
		Transform t = g.transform;
		InGameUI ui = g.AddComponent<InGameUI>();
		ui.currentScoreText = Label("Score", t);
		ui.topLevelLabel = Label("Level", t);
		ui.topTargetLabel = Label("Target", t);
		ui.levelMessageLabel = Make("LevelMessage", t, offScreen);
		ui.midLevelText = Label("MidLevel", ui.levelMessageLabel.transform);
		ui.midTargetText = Label("MidTarget", ui.levelMessageLabel.transform);
		ui.rewardLabel = Make("RewardLabel", t, offScreen);
		ui.leaveStarCountText = Label("LeaveStarCount", ui.rewardLabel.transform);
		ui.rewardNumText = Label("RewardNum", ui.rewardLabel.transform);
		ui.passImage = Make("PassImage", t, 0f, 2f);
		ui.completeTag = Make("CompleteTag", t, 1.8f, 3.4f);
		ui.tipsLabel = Make("TipsLabel", t, 0f, 1f);
		ui.getScoreTotal = Label("ScoreTotal", ui.tipsLabel.transform);
		ui.tipsText = Label("Tips", ui.tipsLabel.transform);
		ui.hammerCountText = Label("HammerCount", t);
		ui.brushCountText = Label("BrushCount", t);
		ui.exchangeCountText = Label("ExchangeCount", t);
		ui.tornado = Hidden("Tornado", t);
		Make("ClickMode", t).AddComponent<Toggle>();

		GameObject brush = Hidden("Brush", t);
		ui.brush = brush.AddComponent<Brush>();
		ui.brush.brush = Make("BrushIcon", brush.transform);
		ui.brush.selectPanel = Make("ColourPanel", brush.transform);
		ui.brush.blocks = Enum.GetNames(typeof(emStarColor)).Select(n => Make(n, ui.brush.selectPanel.transform)).ToArray();

		GameObject hammer = Hidden("Hammer", t);
		ui.hammer = hammer.AddComponent<Hammer>();
		ui.hammer.hammer = Make("HammerIcon", hammer.transform);
		return ui;
	}

	static GameObject PauseMenu()
	{
		GameObject g = Make("PauseUI", null);
		PauseUI pause = g.AddComponent<PauseUI>();
		pause.panel = Make("Panel", g.transform, 0f, 8f);
		pause.audioSprite = new[] { new Sprite { name = "audio_on" }, new Sprite { name = "audio_off" } };
		return g;
	}

	static GameObject StorePanel()
	{
		GameObject g = Make("StorePanel", null);
		StoreUI store = g.AddComponent<StoreUI>();
		store.panel = Make("Panel", g.transform, 0f, 8f);
		store.watchVideoBtn = Make("WatchVideo", store.panel.transform);
		return g;
	}

	static GameObject SkuPanel()
	{
		GameObject g = Make("ShowSkuPanel", null);
		ShowSkuPanel sku = g.AddComponent<ShowSkuPanel>();
		Transform t = g.transform;
		sku.gift = Make("Gift", t);
		sku.light = Make("Light", t);
		sku.hammer = Make("HammerReward", t);
		sku.brush = Make("BrushReward", t);
		sku.exchange = Make("ExchangeReward", t);
		sku.hammerCountText = Label("Count", sku.hammer.transform);
		sku.brushCountText = Label("Count", sku.brush.transform);
		sku.exchangeCountText = Label("Count", sku.exchange.transform);
		return g;
	}
}
