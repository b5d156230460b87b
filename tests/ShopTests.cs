// The plugins screen, the purchase screens, achievements and the developer panel (jobs 22-25),
// then the rules they rest on: plugin levels and slots, achievements' thresholds.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Prime31;
using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
	public ShopTests()
	{
		// The sign-in service of this device: the player accepts, nothing sent yet.
		PlayGameServices.SignInAnswer = true;
		PlayGameServices.SignedIn = false;
		PlayGameServices.UnlockedAchievements.Clear();
		PlayGameServices.SubmittedScores.Clear();
	}

	// A button as the scenes hold them: with the GUITexture it gives itself in the editor, its
	// caption's font, and the FontSelector that scales it.
	static new Button MakeButton(string name, int row, GameObject parent = null)
	{
		Button button = GameTest.MakeButton(name, row, parent);
		button.gameObject.AddComponent<GUITexture>();
		button.Font = (Font)Resources.Load("Fonts/Font32", typeof(Font));
		if (UnityEngine.Object.FindObjectOfType(typeof(FontSelector)) == null) Make<FontSelector>("FontSelector");
		return button;
	}

	// Each public Button field of the menu gets a button of its own row, as the scene sets them.
	static void MakeButtons(Component menu, int row = 0)
	{
		foreach (FieldInfo field in menu.GetType().GetFields())
			if (field.FieldType == typeof(Button))
				field.SetValue(menu, MakeButton(field.Name, row++, menu.gameObject));
	}

	// The frame a menu slides out before it leaves.
	static FrameSlider MakeFrame()
	{
		FrameSlider frame = Make<FrameSlider>("Frame");
		frame.Slider = frame.gameObject.AddComponent<MenuSlider>();
		return frame;
	}

	// The persistent Achievements object, each type set up under its own name as the service's id.
	static Achievements MakeAchievements()
	{
		Achievements achievements = Make<Achievements>("Achievements");
		foreach (FieldInfo field in typeof(Achievements).GetFields())
			if (field.FieldType == typeof(AchievementID[])) field.SetValue(achievements, new AchievementID[0]);
		achievements.Levels = Enum.GetValues(typeof(AchievementTypes)).Cast<AchievementTypes>().Skip(1)
			.Select(type => new AchievementID { Type = type, AndroidID = type.ToString() }).ToArray();
		achievements.AndroidLeaderBoardID = "Points";
		return achievements;
	}

	// What the achievements service was sent by the action.
	static List<string> Sent(Action action)
	{
		int before = PlayGameServices.UnlockedAchievements.Count;
		action();
		return PlayGameServices.UnlockedAchievements.Skip(before).ToList();
	}

	// The scene's PluginLookup: Brakes (electric), Jump (force) and Steering (control), three levels
	// at 10, 20 and 30 coins.
	static PluginLookup MakePluginLookup()
	{
		PluginLookup lookup = Make<PluginLookup>("PluginLookup");
		lookup.PluginInfos = new[] { (PluginKind.Brakes, PluginClass.Electric), (PluginKind.Jump, PluginClass.Force),
			(PluginKind.Steering, PluginClass.Control) }.Select(p => new PluginInfo {
				Kind = p.Item1, Class = p.Item2, Cost = new[] { 10, 20, 30 }, ButtonImages = new Texture2D[6] }).ToArray();
		return lookup;
	}

	static Button MakeButton(string name, int row, float x, GameObject parent)
	{
		Button button = MakeButton(name, row, parent);
		button.Location.x = x;
		return button;
	}

	static ShopSlotMenu MakeShopSlot(string name, int row, float x, GameObject parent)
	{
		ShopSlotMenu slot = Make<ShopSlotMenu>(name, parent);
		slot.PluginButton = MakeButton(name + "Plugin", row, x, slot.gameObject);
		slot.PluginFrameButton = MakeButton(name + "Frame", row, x + 200, slot.gameObject);
		slot.TextTitle = Make<GUIText>(name + "Title", slot.gameObject);
		slot.TextCost = Make<GUIText>(name + "Cost", slot.gameObject);
		slot.CoinImage = Make<GUITexture>(name + "Coin", slot.gameObject);
		return slot;
	}

	static GameObject[] MakeImages(string name, GameObject parent)
	{
		return Enumerable.Range(0, 3).Select(i => Make<GUITexture>(name + i, parent).gameObject).ToArray();
	}

	PluginsMainMenu _plugins;
	Button _equipTab, _shopTab;
	BotPluginSlot[] _botSlots;
	GameObject[] _icons;
	PluginEquipMenu _equip;
	ShopShelfMenu _shop;

	// The Plugins scene (with the Achievements object kept from the start): its menu; the equip tab (the bot's three slots beside an icon a plugin) on
	// top, the shop tab (shelf, buy dialog, tech tree) behind it.
	void BuildPluginsScreen()
	{
		MakeInput();
		MakeAchievements();
		MakePluginLookup();
		_plugins = Make<PluginsMainMenu>("PluginsMainMenu");
		MakeButtons(_plugins);
		_plugins.FrameSlider = MakeFrame();

		TabItems equipTab = Make<TabItems>("EquipTab");
		PluginEquipMenu equip = _equip = Make<PluginEquipMenu>("Equip", equipTab.gameObject);
		equip.InfoText = Make<GUIText>("Info", equip.gameObject);
		_botSlots = equip.BotPluginSlots = Enumerable.Range(0, 3).Select(i => Make<BotPluginSlot>("BotSlot" + i, equip.gameObject)).ToArray();
		_icons = equip.PluginIconSlots = Enumerable.Range(0, 3).Select(i => Make<PluginTag>("Icon" + i, equip.gameObject).gameObject).ToArray();
		for (int i = 0; i < 3; i++)
		{
			_botSlots[i].transform.position = new Vector3(0.7f, 0.3f - i * 0.1f, 0f);
			_botSlots[i].transform.localScale = new Vector3(0.1f, 0.1f, 1f);
			_icons[i].transform.position = new Vector3(0.1f, 0.3f - i * 0.1f, 0f);
			_icons[i].transform.localScale = new Vector3(0.08f, 0.08f, 1f);
			_icons[i].AddComponent<GUITexture>();
			_icons[i].AddComponent<Draggable>();
		}
		equipTab.HideOrShow = new[] { equip.gameObject };
		equipTab.HideWhenShown = new GameObject[0];

		TabItems shopTab = Make<TabItemsShop>("ShopTab");
		_shop = Make<ShopShelfMenu>("Shop", shopTab.gameObject);
		GameObject shop = _shop.gameObject;
		_shop.CoinCountText = Make<GUIText>("Coins", shop);
		_shop.ClassButtons = Enumerable.Range(0, 4).Select(i => MakeButton("Class" + i, i, 12, shop)).ToArray();
		_shop.ShopSlots = new[] { MakeShopSlot("Slot0", 5, 212, shop), MakeShopSlot("Slot1", 6, 212, shop) };
		_shop.BuyDialog = Make<ModalDialog>("BuyDialog", shop);
		GameObject dialog = _shop.BuyDialog.gameObject;
		_shop.BuyDialog.ButtonOk = MakeButton("Ok", 0, 812, dialog);
		_shop.BuyDialog.ButtonCancel = MakeButton("Cancel", 1, 812, dialog);
		_shop.DialogInfoSlot = MakeShopSlot("InfoSlot", 2, 612, dialog);
		_shop.DialogInfoDescription = Make<GUIText>("Description", dialog);
		TechTree tree = _shop.TheTechTree = Make<TechTree>("TechTree", shop);
		tree.Caption = Make<GUIText>("Caption", tree.gameObject);
		tree.MainIcon = Make<GUITexture>("MainIcon", tree.gameObject);
		tree.HorizontalBar = Make<GUITexture>("Bar", tree.gameObject);
		tree.PluginClassInfos = new[] { PluginClass.Electric, PluginClass.Force, PluginClass.Control, PluginClass.Game }
			.Select(c => new PluginClassInfo { PluginClass = c, Title = c.ToString() }).ToArray();
		tree.TreeBranchTemplate = Make<TechTreeBranch>("Branch", tree.gameObject);
		tree.TreeBranchTemplate.Icons = MakeImages("Level", tree.TreeBranchTemplate.gameObject);
		tree.TreeBranchTemplate.Connectors = MakeImages("Connector", tree.TreeBranchTemplate.gameObject);
		tree.TreeBranchTemplate.Locks = MakeImages("Lock", tree.TreeBranchTemplate.gameObject);
		shopTab.HideOrShow = new[] { shop };
		shopTab.HideWhenShown = new[] { dialog };

		Make<TabController>("Tabs").Tabs = new[] {
			new TabSpec { Button = _equipTab = MakeButton("EquipTab", 3), Tab = equipTab, IsTop = true },
			new TabSpec { Button = _shopTab = MakeButton("ShopTab", 4), Tab = shopTab } };
	}

	static void Drag(GameObject from, Vector3 to)
	{
		EngineHost.MouseAt(from.transform.position.x * Screen.width, from.transform.position.y * Screen.height);
		EngineHost.MouseButton(0, true);
		EngineHost.Frame();
		EngineHost.MouseAt(to.x * Screen.width, to.y * Screen.height);
		EngineHost.Frame();
		EngineHost.MouseButton(0, false);
		EngineHost.Frame();
	}

	[Fact]
	public void PluginsScreenEquipsByDragAndDoneReturns()
	{
		Scene("Plugins", BuildPluginsScreen);
		PluginLookup.SetPluginAvailLevelP(PluginKind.Brakes, 1);
		PluginsMainMenu.ReturnLevelS = EngineHost.BuildList.IndexOf("ChooseStage");
		EngineHost.Load("Plugins");
		EngineHost.Frame();
		// Orbit has two slots, its Jump in the first; Steering isn't bought.
		Assert.Null(_botSlots[2]);
		Assert.Equal(_botSlots[0].transform, _icons[1].transform.parent);
		Assert.False(_icons[2].active);

		Drag(_icons[0], _botSlots[1].transform.position);
		Assert.Equal(_botSlots[1].transform, _icons[0].transform.parent);
		Assert.Equal(1, PluginLookup.GetPluginActiveLevelP(PluginKind.Brakes));
		Assert.Equal(1, PluginLookup.GetPluginSlotP(PluginKind.Brakes));
		Assert.Equal("Brakes", _equip.InfoText.text);

		Drag(_icons[1], new Vector3(0.3f, 0.5f, 0f));
		EngineHost.RunFor(1f);
		Assert.Equal(0, PluginLookup.GetPluginActiveLevelP(PluginKind.Jump));
		Assert.Equal(_equip.transform, _icons[1].transform.parent);

		Press(_plugins.BtnDone);
		EngineHost.RunFor(0.4f);
		Assert.Equal("ChooseStage", Application.loadedLevelName);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void PluginsShopBuysALevelWithCoins()
	{
		Scene("Plugins", BuildPluginsScreen);
		PluginLookup.SetPluginAvailLevelP(PluginKind.Brakes, 1);
		PluginLookup.SetPluginActiveLevelP(PluginKind.Brakes, 1);
		PluginLookup.SetPluginSlotP(PluginKind.Brakes, 1);
		GameStats.CoinsP = 25;
		EngineHost.Load("Plugins");
		EngineHost.Frame();
		Press(_shopTab);
		Assert.Equal("25", _shop.CoinCountText.text);
		Assert.Equal("Brakes 2", _shop.ShopSlots[0].TextTitle.text);
		Assert.Equal("20", _shop.ShopSlots[0].TextCost.text);

		Press(_shop.ShopSlots[0].PluginButton);
		EngineHost.RunFor(0.4f);
		Assert.True(_shop.BuyDialog.gameObject.active);
		Press(_shop.BuyDialog.ButtonOk);
		EngineHost.RunFor(0.5f);
		Assert.Equal(5, GameStats.CoinsP);
		Assert.Equal(2, PluginLookup.GetPluginAvailLevelP(PluginKind.Brakes));
		Assert.Equal(2, PluginLookup.GetPluginActiveLevelP(PluginKind.Brakes));
		Assert.Equal("5", _shop.CoinCountText.text);
		Assert.Equal("Brakes 3", _shop.ShopSlots[0].TextTitle.text);
		Assert.Equal(1, UnityEngine.Object.FindObjectsOfType(typeof(TechTreeBranch)).Cast<TechTreeBranch>().Single().Locks.Count(l => l != null));
		Assert.Contains("Plugin_Acquired_L2", PlayGameServices.UnlockedAchievements);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void PurchaseShowsCoinsAndTorkStateGrantsNothingUnpaidAndBackReturns()
	{
		PluginsMainMenu plugins = null;
		PurchaseMenu purchase = null;
		Button tork = null, coins = null;
		Scene("Plugins", () => {
			MakeInput();
			plugins = Make<PluginsMainMenu>("PluginsMainMenu");
			MakeButtons(plugins);
			plugins.FrameSlider = MakeFrame();
		});
		Scene("Purchase", () => {
			MakeInput();
			purchase = Make<PurchaseMenu>("PurchaseMenu");
			MakeButtons(purchase);
			purchase.FrameSlider = MakeFrame();
			purchase.ThingsToDisable = new GameObject[0];
			purchase.CoinsCurrentText = Make<GUIText>("Coins");
			purchase.BotPurchasedText = Make<GUIText>("BotPurchased");
			purchase.PurchaseItems = new[] {
				new Purchase { Item = PurchaseItem.Tork, ProductButton = tork = MakeButton("Tork", 1) },
				new Purchase { Item = PurchaseItem.Coin, Amount = 500, ProductButton = coins = MakeButton("Coins", 2) } };
		});
		GameStats.CoinsP = 250;
		EngineHost.Load("Plugins");
		EngineHost.Frame();
		Press(plugins.BtnPurchase);
		EngineHost.RunFor(0.4f);
		Assert.Equal("Purchase", Application.loadedLevelName);
		EngineHost.Frame();
		Assert.Equal("250", purchase.CoinsCurrentText.text);
		Assert.False(purchase.BotPurchasedText.enabled);
		Assert.True(tork.ButtonEnabled);
		Press(tork);
		Press(coins);
		Assert.False(GameStats.GetHasBotIdP(BotId.Tork));
		Assert.Equal(250, GameStats.CoinsP);
		Press(purchase.BtnBack);
		EngineHost.RunFor(0.4f);
		Assert.Equal("Plugins", Application.loadedLevelName);

		// Tork bought before: shown as owned, its button off.
		GameStats.SetHasBotIdP(BotId.Tork, true);
		EngineHost.Load("Purchase");
		EngineHost.Frame();
		Assert.True(purchase.BotPurchasedText.enabled);
		Assert.False(tork.ButtonEnabled);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void PurchaseGameBuyOpensStorePageAndBackGoesMain()
	{
		PurchaseGameMenu menu = null;
		Scene("PurchaseGame", () => {
			MakeInput();
			menu = Make<PurchaseGameMenu>("PurchaseGameMenu");
			MakeButtons(menu);
			menu.FrameSlider = MakeFrame();
			menu.GooglePlayURL = "market://details?id=game";
		});
		EngineHost.Load("PurchaseGame");
		EngineHost.Frame();
		Press(menu.ButtonBuy);
		Assert.Equal(new[] { "market://details?id=game" }, EngineHost.OpenedUrls);
		Assert.Equal("PurchaseGame", Application.loadedLevelName);
		Press(menu.ButtonBack);
		EngineHost.RunFor(0.4f);
		Assert.Equal("Main", Application.loadedLevelName);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void AchievementsSignInAtStartUnlockEachOnceAndPostPoints()
	{
		Scene("Main", () => MakeAchievements());
		EngineHost.Load("Main");
		EngineHost.Frame();
		Assert.True(PlayGameServices.isSignedIn());
		Assert.Equal(new[] { "Points_20k", "Points_40k" }, Sent(() => Achievements.TheAchievements.RecordPoints(45000)));
		Assert.Empty(Sent(() => Achievements.TheAchievements.RecordPoints(45000)));
		Assert.Equal(new long[] { 45000, 45000 }, PlayGameServices.SubmittedScores.Select(s => s.score));
		Assert.All(PlayGameServices.SubmittedScores, s => Assert.Equal("Points", s.board));

		// The player refuses to sign in: the next start doesn't ask again.
		PlayGameServices.SignInAnswer = false;
		PlayGameServices.signOut();
		Restart();
		EngineHost.Load("Main");
		EngineHost.Frame();
		PlayGameServices.SignInAnswer = true;
		Restart();
		EngineHost.Load("Main");
		EngineHost.Frame();
		Assert.False(PlayGameServices.isSignedIn());
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void DevPanelUnlocksAndResetsProgressAndBackGoesMain()
	{
		DevPanel dev = null;
		Scene("Dev", () => {
			MakeInput();
			MakeAchievements();
			dev = Make<DevPanel>("DevPanel");
			MakeButtons(dev);
		});
		EngineHost.Load("Dev");
		EngineHost.Frame();
		Press(dev.UnlockScore);
		Press(dev.UnlockCoins);
		Press(dev.UnlockLevels);
		Press(dev.UnlockBots);
		Press(dev.UnlockAchievements);
		Assert.Equal(1000, GameStats.UserTotalPointsP);
		Assert.Equal(100, GameStats.CoinsP);
		Assert.True(LockSettings.IsStageUnlocked(4));
		Assert.True(LockSettings.IsLevelModeUnlocked(35, ScoreMode.TimeAttack));
		Assert.True(GameStats.GetHasBotIdP(BotId.Tess));
		Assert.Contains("Completed_Bonus_Levels", PlayGameServices.UnlockedAchievements);
		Press(dev.ResetLevels);
		Assert.False(LockSettings.IsStageUnlocked(4));
		Assert.False(LockSettings.IsLevelModeUnlocked(35, ScoreMode.StrokesPar));
		GameStats.CurrentBotIdP = 3;
		Press(dev.ResetBots);
		Assert.False(GameStats.GetHasBotIdP(BotId.Tess));
		Assert.Equal(1, GameStats.CurrentBotIdP);
		Press(dev.ResetAll);
		Assert.Equal(0, GameStats.CoinsP);
		Assert.Equal(0, GameStats.UserTotalPointsP);
		Press(dev.Back);
		Assert.Equal("Main", Application.loadedLevelName);
		Assert.Empty(EngineHost.Errors);
	}
}
