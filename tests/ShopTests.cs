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
	/// <summary>
	/// xUnit builds a new instance for each test, so this resets the static sign-in fake before
	/// every test. Without it, one test's unlocked achievements and scores would leak into the
	/// next. Each test starts with the player accepting sign-in and empty lists.
	/// </summary>
	public ShopTests()
	{
		// The sign-in service of this device: the player accepts, nothing sent yet.
		PlayGameServices.SignInAnswer = true;
		// Starting signed out means a signed-in state can only come from the game's own start,
		// which is what the first achievements test checks after loading Main.
		PlayGameServices.SignedIn = false;
		// Sent counts from the list's current length, but several asserts read the whole lists,
		// such as the single score at the end. So both lists must start empty.
		PlayGameServices.UnlockedAchievements.Clear();
		PlayGameServices.SubmittedScores.Clear();
	}

	// Each public Button field of the menu gets a button of its own row, as the scene sets them.
	static void MakeButtons(Component menu)
	{
		// The row goes up by one for each Button field filled, so no two generated buttons of one
		// menu share a row.
		int row = 0;
		// GetFields() without flags returns public fields only. The match is on the exact type, so
		// Button[] fields and fields of other types are left untouched.
		foreach (FieldInfo field in menu.GetType().GetFields())
			if (field.FieldType == typeof(Button))
				field.SetValue(menu, MakeButton(field.Name, row++, menu.gameObject));
	}

	// The frame a menu slides out before it leaves.
	static FrameSlider MakeFrame()
	{
		// The slider sits on the frame's own object. Tests that press a menu's back or done button
		// run about 0.4 s before checking the loaded scene.
		FrameSlider frame = Make<FrameSlider>("Frame");
		frame.Slider = frame.gameObject.AddComponent<MenuSlider>();
		return frame;
	}

	// The persistent Achievements object, each type set up under its own name as the service's id.
	static Achievements MakeAchievements()
	{
		Achievements achievements = Make<Achievements>("Achievements");
		// Every AchievementID[] field is first set to an empty array, so Levels, filled next, is
		// the only array holding ids.
		foreach (FieldInfo field in typeof(Achievements).GetFields())
			if (field.FieldType == typeof(AchievementID[])) field.SetValue(achievements, new AchievementID[0]);
		// Skip(1) drops the first value Enum.GetValues returns, the lowest. Every other type gets
		// its own name as its id. That is why the service's list holds plain names such as
		// "Points_20k".
		achievements.Levels = Enum.GetValues(typeof(AchievementTypes)).Cast<AchievementTypes>().Skip(1)
			.Select(type => new AchievementID { Type = type, AndroidID = type.ToString() }).ToArray();
		// The board every submitted score is expected to name.
		achievements.AndroidLeaderBoardID = "Points";
		return achievements;
	}

	// What the achievements service was sent by the action.
	static List<string> Sent(Action action)
	{
		// Only ids added during the action are returned, in the order they were sent. An action
		// that sends nothing gives an empty list.
		int before = PlayGameServices.UnlockedAchievements.Count;
		action();
		return PlayGameServices.UnlockedAchievements.Skip(before).ToList();
	}

	// The scene's PluginLookup: Brakes (electric), Jump (force) and Steering (control), three levels
	// at 10, 20 and 30 coins.
	static PluginLookup MakePluginLookup()
	{
		// Cost is read per level: with level 1 owned, the next level is 20, and level 3 is 30. The
		// six button images are all null. The three plugins fall into three different classes, so
		// each class shows at most one of them.
		PluginLookup lookup = Make<PluginLookup>("PluginLookup");
		lookup.PluginInfos = new[] { (PluginKind.Brakes, PluginClass.Electric), (PluginKind.Jump, PluginClass.Force),
			(PluginKind.Steering, PluginClass.Control) }.Select(p => new PluginInfo {
				Kind = p.Item1, Class = p.Item2, Cost = new[] { 10, 20, 30 }, ButtonImages = new Texture2D[6] }).ToArray();
		return lookup;
	}

	// A button of the row at x pixels from the left.
	static Button MakeButton(string name, int row, float x, GameObject parent)
	{
		// Keeps the row placement of the other overload and replaces only its x.
		Button button = MakeButton(name, row, parent);
		button.Location.x = x;
		return button;
	}

	/// <summary>
	/// A slot's frame button lies 200 pixels right of its plugin button on the same row. The name
	/// prefix keeps each slot's children distinct.
	/// </summary>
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

	// The three images of a tech tree branch's row: one a level.
	static GameObject[] MakeImages(string name, GameObject parent)
	{
		// Names run name0 to name2, one per plugin level. After Brakes reaches level 2 of 3, the
		// buy test expects exactly one of the Electric branch's locks to remain.
		return Enumerable.Range(0, 3).Select(i => Make<GUITexture>(name + i, parent).gameObject).ToArray();
	}

	/// <summary>
	/// Kept after the scene builder runs so the tests can reach the built objects.
	/// </summary>
	PluginsMainMenu _plugins;
	/// <summary>
	/// The buttons the tests press to switch tabs.
	/// </summary>
	Button _equipTab, _shopTab;
	BotPluginSlot[] _botSlots;
	GameObject[] _icons;
	PluginEquipMenu _equip;
	ShopShelfMenu _shop;

	// The Plugins scene, with the Achievements object kept from the start: its menu; on top the equip
	// tab (the bot's three slots beside an icon per plugin), behind it the shop tab (the shelf, its
	// buy dialog and tech tree).
	void BuildPluginsScreen()
	{
		MakeInput();
		// The buy flow reports an achievement, so the Achievements object is built into this
		// scene.
		MakeAchievements();
		MakePluginLookup();
		_plugins = Make<PluginsMainMenu>("PluginsMainMenu");
		MakeButtons(_plugins);
		_plugins.FrameSlider = MakeFrame();

		TabItems equipTab = Make<TabItems>("EquipTab");
		// The chained assignment keeps the menu both in the field and in the local used below.
		PluginEquipMenu equip = _equip = Make<PluginEquipMenu>("Equip", equipTab.gameObject);
		equip.InfoText = Make<GUIText>("Info", equip.gameObject);
		// Three bot slots are built, although the bot may use fewer. With Orbit, the first test
		// expects the third to be gone after loading.
		_botSlots = equip.BotPluginSlots = Enumerable.Range(0, 3).Select(i => Make<BotPluginSlot>("BotSlot" + i, equip.gameObject)).ToArray();
		_icons = equip.PluginIconSlots = Enumerable.Range(0, 3).Select(i => Make<PluginTag>("Icon" + i, equip.gameObject).gameObject).ToArray();
		for (int i = 0; i < 3; i++)
		{
			// Positions are screen fractions, as Drag expects. Bot slots sit at x 0.7 and icons at
			// x 0.1, on rows y 0.3, 0.2 and 0.1. For example, icon 1 starts at (0.1, 0.2), the
			// home the swap test expects Jump to fly back to.
			_botSlots[i].transform.position = new Vector3(0.7f, 0.3f - i * 0.1f, 0f);
			_botSlots[i].transform.localScale = new Vector3(0.1f, 0.1f, 1f);
			_icons[i].transform.position = new Vector3(0.1f, 0.3f - i * 0.1f, 0f);
			_icons[i].transform.localScale = new Vector3(0.08f, 0.08f, 1f);
			// Each icon needs a texture to show and a Draggable so the mouse can move it.
			_icons[i].AddComponent<GUITexture>();
			_icons[i].AddComponent<Draggable>();
		}
		// Showing the equip tab shows the equip menu and hides nothing else.
		equipTab.HideOrShow = new[] { equip.gameObject };
		equipTab.HideWhenShown = new GameObject[0];

		// Only the shop tab uses the TabItemsShop type.
		TabItems shopTab = Make<TabItemsShop>("ShopTab");
		_shop = Make<ShopShelfMenu>("Shop", shopTab.gameObject);
		GameObject shop = _shop.gameObject;
		_shop.CoinCountText = Make<GUIText>("Coins", shop);
		// Class buttons fill rows 0 to 3 at x 12. Their index follows the tree's class list set
		// below, so button 1 selects Force.
		_shop.ClassButtons = Enumerable.Range(0, 4).Select(i => MakeButton("Class" + i, i, 12, shop)).ToArray();
		// The two shelf slots take rows 5 and 6, below the class buttons. Their frame buttons fall
		// at x 412.
		_shop.ShopSlots = new[] { MakeShopSlot("Slot0", 5, 212, shop), MakeShopSlot("Slot1", 6, 212, shop) };
		_shop.BuyDialog = Make<ModalDialog>("BuyDialog", shop);
		GameObject dialog = _shop.BuyDialog.gameObject;
		// The dialog's OK and Cancel take rows 0 and 1 at x 812. Its info slot is on row 2 at x
		// 612, with its frame at 812, so nothing in the dialog overlaps.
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
		// The template branch carries three icons, three connectors and three locks, one of each
		// per level.
		tree.TreeBranchTemplate = Make<TechTreeBranch>("Branch", tree.gameObject);
		tree.TreeBranchTemplate.Icons = MakeImages("Level", tree.TreeBranchTemplate.gameObject);
		tree.TreeBranchTemplate.Connectors = MakeImages("Connector", tree.TreeBranchTemplate.gameObject);
		tree.TreeBranchTemplate.Locks = MakeImages("Lock", tree.TreeBranchTemplate.gameObject);
		shopTab.HideOrShow = new[] { shop };
		// Showing the shop tab hides the buy dialog, so the dialog starts closed each time the
		// shop opens.
		shopTab.HideWhenShown = new[] { dialog };

		// Equip is the top tab, so it shows first. The tab buttons take rows 3 and 4 with no
		// parent.
		Make<TabController>("Tabs").Tabs = new[] {
			new TabSpec { Button = _equipTab = MakeButton("EquipTab", 3), Tab = equipTab, IsTop = true },
			new TabSpec { Button = _shopTab = MakeButton("ShopTab", 4), Tab = shopTab } };
	}

	// A drag with the mouse from the object's place to a place on screen (as fractions of it).
	static void Drag(GameObject from, Vector3 to)
	{
		// Fractions become pixels through the current screen size. Press, move and release each
		// get their own frame, so the drag is read over three separate updates.
		EngineHost.MouseAt(from.transform.position.x * Screen.width, from.transform.position.y * Screen.height);
		EngineHost.MouseButton(0, true);
		// The frame after pressing lets the press register before the mouse moves.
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
		// Brakes is bought before the load, but not equipped.
		PluginLookup.SetPluginAvailLevelP(PluginKind.Brakes, 1);
		// ReturnLevelS takes a build index, so Done leads to ChooseStage.
		PluginsMainMenu.ReturnLevelS = EngineHost.BuildList.IndexOf("ChooseStage");
		EngineHost.Load("Plugins");
		EngineHost.Frame();
		// Orbit has two slots, its Jump in the first; Steering isn't bought.
		Assert.Null(_botSlots[2]);
		Assert.Equal(_botSlots[0].transform, _icons[1].transform.parent);
		Assert.False(_icons[2].active);

		// Icons follow the lookup's order: icon 0 is Brakes, icon 1 Jump, icon 2 Steering.
		Drag(_icons[0], _botSlots[1].transform.position);
		Assert.Equal(_botSlots[1].transform, _icons[0].transform.parent);
		Assert.Equal(1, PluginLookup.GetPluginActiveLevelP(PluginKind.Brakes));
		Assert.Equal(1, PluginLookup.GetPluginSlotP(PluginKind.Brakes));
		Assert.Equal("Brakes", _equip.InfoText.text);

		// Jump dragged out of the bot: switched off, home again.
		Drag(_icons[1], new Vector3(0.3f, 0.5f, 0f));
		EngineHost.RunFor(1f);
		Assert.Equal(0, PluginLookup.GetPluginActiveLevelP(PluginKind.Jump));
		Assert.Equal(_equip.transform, _icons[1].transform.parent);

		// The frame slides out for about 0.4 s before the next scene loads.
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
		// 25 coins covers the 20 for level 2 and leaves 5.
		GameStats.CoinsP = 25;
		EngineHost.Load("Plugins");
		EngineHost.Frame();
		Press(_shopTab);
		Assert.Equal("25", _shop.CoinCountText.text);
		Assert.Equal("Brakes 2", _shop.ShopSlots[0].TextTitle.text);
		Assert.Equal("20", _shop.ShopSlots[0].TextCost.text);
		// Force lists Jump alone, so the second shelf slot has an empty title.
		Press(_shop.ClassButtons[1]);
		Assert.Equal("Force", _shop.TheTechTree.Caption.text);
		Assert.Equal("Jump 2", _shop.ShopSlots[0].TextTitle.text);
		Assert.Equal("", _shop.ShopSlots[1].TextTitle.text);
		// The shop goes back to the Electric class before buying, so slot 0 is Brakes again.
		Press(_shop.ClassButtons[0]);

		// The dialog opens after a short slide, hence the 0.4 s.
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
		// Three locks with two levels owned leaves one lock.
		Assert.Equal(1, UnityEngine.Object.FindObjectsOfType(typeof(TechTreeBranch)).Cast<TechTreeBranch>().Single().Locks.Count(l => l != null));
		Assert.Contains("Plugin_Acquired_L2", PlayGameServices.UnlockedAchievements);
		Assert.Empty(EngineHost.Errors);
	}

	PluginsMenu _menu;

	// The plugins menu of a level: the bot's two 3-D slots, a button for Jump, Brakes and Steering.
	void BuildPluginsMenu()
	{
		MakeInput();
		MakePluginLookup();
		// PluginsMenu is an in-level menu; no Achievements object is needed here.
		_menu = Make<PluginsMenu>("PluginsMenu");
		MakeButtons(_menu);
		_menu.ThingsToDisable = new GameObject[0];
		// The scene that both OK and Cancel lead to.
		_menu.ReturnToScene = "Level2";
		_menu.PluginDescription = Make<GUIText>("Description");
		Camera camera = Make<Camera>("Camera");
		// Two 3-D slots, each with its own camera and a TextMesh. The tests read each slot's Text
		// to see what it holds.
		_menu.ColliderButtons = Enumerable.Range(0, 2).Select(i => {
			ColliderButton slot = Make<ColliderButton>("Slot" + i);
			slot.ViewCamera = camera;
			Make<TextMesh>("Text", slot.gameObject).gameObject.AddComponent<MeshRenderer>();
			return slot; }).ToArray();
		// Spec order is Jump, Brakes, Steering, so PluginSpecs[1] is Brakes.
		_menu.PluginSpecs = new[] { PluginKind.Jump, PluginKind.Brakes, PluginKind.Steering }.Select((kind, i) =>
			new PluginSpecifier { PluginKind = kind, Button = MakeButton(kind.ToString(), 3 + i) }).ToArray();
		// As checkboxes the buttons keep an on state, which the slot tests read through ButtonOn.
		foreach (PluginSpecifier spec in _menu.PluginSpecs) spec.Button.IsCheckbox = true;
	}

	[Fact]
	public void PluginsMenuOkSavesLevelAndSlotForTheNextLevelsHud()
	{
		// Captured from the Level2 builder so its icons can be read after the scene changes.
		PluginHud hud = null;
		Scene("Plugins", BuildPluginsMenu);
		Scene("Level2", () => {
			MakeInput();
			MakePluginLookup();
			hud = Make<PluginHud>("PluginHud");
			hud.Icons = new Button[3];
			hud.Spacers = new GameObject[3];
			for (int i = 0; i < 3; i++)
			{
				// Each icon is parented to its own frame object under the hud.
				GameObject frame = new GameObject("IconFrame" + i);
				frame.transform.parent = hud.transform;
				hud.Icons[i] = MakeButton("Icon" + i, i, frame);
				hud.Spacers[i] = new GameObject("Spacer" + i);
			}
		});
		// Only Brakes is bought. Jump shows at level 1 anyway as the bot's default.
		PluginLookup.SetPluginAvailLevelP(PluginKind.Brakes, 1);
		EngineHost.Load("Plugins");
		EngineHost.Frame();
		Assert.Equal("Jump 1", _menu.ColliderButtons[0].Text);
		Press(_menu.PluginSpecs[1].Button);
		Assert.Equal("Brakes 1", _menu.ColliderButtons[1].Text);
		// OK loads Level2 at once, with no slide to wait for.
		Press(_menu.OkButton);
		Assert.Equal("Level2", Application.loadedLevelName);
		// One frame in Level2 lets the hud read the saved plugins.
		EngineHost.Frame();
		Assert.Equal(PluginKind.Jump, hud.Icons[0].Memo);
		Assert.Equal(PluginKind.Brakes, hud.Icons[1].Memo);
		Assert.True(hud.Icons[1].ButtonEnabled);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void PlugInMenuPausesWhileOpenAndAcceptClosesIt()
	{
		PlugInMenu menu = null;
		GameObject hud = null;
		Scene("Plugins", () => {
			MakeInput();
			hud = new GameObject("Hud");
			Button menuButton = MakeButton("Menu", 0);
			menu = Make<PlugInMenu>("PlugInMenu");
			menu.MenuButton = menuButton;
			menu.ThingsToDisable = new[] { hud };
		});
		EngineHost.Load("Plugins");
		EngineHost.Frame();
		// The menu pauses the game on load by setting the time scale to 0 and hides the hud.
		Assert.Equal(0f, Time.timeScale);
		Assert.False(hud.active);
		Assert.False(menu.MenuButton.ButtonEnabled);
		// Accept, at (870, 680, 80, 30) on the 1024 x 768 GUI from the top.
		EngineHost.Click(900, 768 - 695);
		Assert.False(menu.gameObject.active);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(hud.active);
		Assert.True(menu.MenuButton.ButtonEnabled);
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
		// 250 coins, the amount expected on the coin text.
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
		// Pressing both products completes no purchase: no bot is granted and the coins are
		// unchanged.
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
		// Buying only opens the store page; the scene stays.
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
		// 45000 passes the 20k and 40k thresholds, so both are sent in rising order.
		Assert.Equal(new[] { "Points_20k", "Points_40k" }, Sent(() => Achievements.TheAchievements.RecordPoints(45000)));
		// The same total again sends nothing, since both are already unlocked. It still submits
		// its score.
		Assert.Empty(Sent(() => Achievements.TheAchievements.RecordPoints(45000)));
		Assert.Equal(new long[] { 45000, 45000 }, PlayGameServices.SubmittedScores.Select(s => s.score));
		Assert.All(PlayGameServices.SubmittedScores, s => Assert.Equal("Points", s.board));

		// Signed out, the player refuses the sign-in at the next start: the start after doesn't ask.
		PlayGameServices.signOut();
		PlayGameServices.SignInAnswer = false;
		Restart();
		EngineHost.Load("Main");
		EngineHost.Frame();
		PlayGameServices.SignInAnswer = true;
		// The answer is now yes, but the game must not ask, so the player stays signed out.
		Restart();
		EngineHost.Load("Main");
		EngineHost.Frame();
		Assert.False(PlayGameServices.isSignedIn());
		// What is reached signed out is sent once the player signs in.
		Assert.Empty(Sent(() => Achievements.TheAchievements.RecordPoints(90000)));
		PlayGameServices.authenticate();
		// Only 80k is sent: 20k and 40k were sent while signed in earlier.
		Assert.Equal(new[] { "Points_80k" }, Sent(() => Achievements.TheAchievements.RecordPoints(90000)));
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
		// All five unlocks are pressed before any check.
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
		// The unlock is also kept in PlayerPrefs under "Achieved_" plus its id. ResetAchievments
		// deletes that key.
		Assert.NotEqual(0, PlayerPrefs.GetInt("Achieved_Completed_Bonus_Levels"));
		Press(dev.ResetAchievments);
		Assert.False(PlayerPrefs.HasKey("Achieved_Completed_Bonus_Levels"));
		Press(dev.ResetScore);
		Press(dev.ResetCoins);
		Press(dev.ResetLevels);
		Assert.Equal(0, GameStats.UserTotalPointsP);
		Assert.Equal(0, GameStats.CoinsP);
		Assert.False(LockSettings.IsStageUnlocked(4));
		Assert.False(LockSettings.IsLevelModeUnlocked(35, ScoreMode.StrokesPar));
		// Bot 3 is current before the reset; ResetBots sets it back to 1.
		GameStats.CurrentBotIdP = 3;
		Press(dev.ResetBots);
		Assert.False(GameStats.GetHasBotIdP(BotId.Tess));
		Assert.Equal(1, GameStats.CurrentBotIdP);
		// Coins and levels are unlocked again so ResetAll has something to clear.
		Press(dev.UnlockCoins);
		Press(dev.UnlockLevels);
		Press(dev.ResetAll);
		Assert.Equal(0, GameStats.CoinsP);
		Assert.False(LockSettings.IsStageUnlocked(4));
		Press(dev.Back);
		Assert.Equal("Main", Application.loadedLevelName);
		Assert.Empty(EngineHost.Errors);
	}

	// The rules: plugin levels and slots.

	[Fact]
	public void PluginLookupGivesTheBotItsDefaultPluginsButKeepsWhatWasBought()
	{
		Scene("Plugins", () => MakePluginLookup());
		// Tork is made the current bot before the load, so its defaults apply.
		GameStats.CurrentBotIdP = (int)BotId.Tork;
		// Shields is bought at level 2 before the load, with no active level or slot.
		PluginLookup.SetPluginAvailLevelP(PluginKind.Shields, 2);
		// No frame follows: the defaults are expected to be set by the load alone.
		EngineHost.Load("Plugins");
		// Tork's defaults are Shields and DeadEye; Shields, bought and left off, stays so.
		Assert.Equal(2, PluginLookup.GetPluginAvailLevelP(PluginKind.Shields));
		Assert.Equal(0, PluginLookup.GetPluginActiveLevelP(PluginKind.Shields));
		Assert.Equal(-1, PluginLookup.GetPluginSlotP(PluginKind.Shields));
		Assert.Equal(1, PluginLookup.GetPluginAvailLevelP(PluginKind.DeadEye));
		Assert.Equal(1, PluginLookup.GetPluginActiveLevelP(PluginKind.DeadEye));
		Assert.Equal(0, PluginLookup.GetPluginSlotP(PluginKind.DeadEye));
		Assert.Equal(0, PluginLookup.GetPluginAvailLevelP(PluginKind.Jump));
		Assert.Equal("Slows the rolling ball.\nHigher levels stop faster.", PluginLookup.ThePluginLookup.GetInfo(PluginKind.Brakes).Description);
	}

	[Fact]
	public void PluginDatasPowerFollowsTheActiveLevelUntilSpentInTheLevel()
	{
		// PowerLevels is read by active level, so Jump at 2 gives index 2 of {0, 5, 8}, which is
		// 8.
		Scene("Level2", () => Make<PluginDatas>("PluginDatas").Datas = new[] {
			new PluginData { Kind = PluginKind.Jump, PowerLevels = new[] { 0f, 5f, 8f } } });
		PluginLookup.SetPluginActiveLevelP(PluginKind.Jump, 2);
		PluginLookup.SetPluginActiveLevelP(PluginKind.Brakes, 3);
		PluginLookup.SetPluginActiveLevelP(PluginKind.Mulligan, 1);
		EngineHost.Load("Level2");
		// The power of the active level; with no data, level 1 is worth 1; past the data, nothing.
		Assert.Equal(8f, PluginDatas.GetPower(PluginKind.Jump));
		Assert.True(PluginDatas.IsActive(PluginKind.Jump));
		Assert.Equal(0f, PluginDatas.GetPower(PluginKind.Brakes));
		Assert.Equal(1f, PluginDatas.GetPower(PluginKind.Mulligan));
		Assert.False(PluginDatas.IsActive(PluginKind.Steering));
		Assert.Equal(0f, PluginDatas.GetPower(PluginKind.Steering));
		// A mulligan spent lasts for the level.
		PluginDatas.SetPower(PluginKind.Mulligan, 0f);
		Assert.Equal(0f, PluginDatas.GetPower(PluginKind.Mulligan));
		// Loading the level again restores the mulligan's power.
		EngineHost.Load("Level2");
		Assert.Equal(1f, PluginDatas.GetPower(PluginKind.Mulligan));
	}

	[Fact]
	public void PluginsMenuStepsALevelUpThenOffAndTakesNoMoreThanTheSlots()
	{
		Scene("Plugins", BuildPluginsMenu);
		// Brakes is owned to level 2 and Steering to 1. Jump takes the bot's first slot by
		// default.
		PluginLookup.SetPluginAvailLevelP(PluginKind.Brakes, 2);
		PluginLookup.SetPluginAvailLevelP(PluginKind.Steering, 1);
		EngineHost.Load("Plugins");
		EngineHost.Frame();
		Button brakes = _menu.PluginSpecs[1].Button, steering = _menu.PluginSpecs[2].Button;
		// Jump and Brakes fill both slots, so the Steering press is refused and its button stays
		// off.
		Press(brakes);
		Press(steering);
		Assert.False(steering.ButtonOn);
		Assert.Equal("Brakes 1", _menu.ColliderButtons[1].Text);
		// A second press steps Brakes up a level, to its owned maximum of 2.
		Press(brakes);
		Assert.Equal("Brakes 2", _menu.ColliderButtons[1].Text);
		Assert.True(brakes.ButtonOn);
		// A press at the owned maximum switches Brakes off and empties its slot.
		Press(brakes);
		Assert.Equal("<empty>", _menu.ColliderButtons[1].Text);
		Assert.False(brakes.ButtonOn);
		// Steering takes the freed slot 1.
		Press(steering);
		Assert.Equal("Steering 1", _menu.ColliderButtons[1].Text);
		// Cancel keeps nothing.
		Press(_menu.CancelButton);
		Assert.Equal("Level2", Application.loadedLevelName);
		Assert.Equal(0, PluginLookup.GetPluginActiveLevelP(PluginKind.Steering));
		Assert.Equal(-1, PluginLookup.GetPluginSlotP(PluginKind.Steering));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void PluginEquipSwapsAnOccupiedSlotKeepsANudgeAndReturnsADropAwayFromTheSlots()
	{
		Scene("Plugins", BuildPluginsScreen);
		PluginLookup.SetPluginAvailLevelP(PluginKind.Brakes, 2);
		EngineHost.Load("Plugins");
		EngineHost.Frame();
		// Brakes onto Jump's slot: Jump flies home, switched off.
		Drag(_icons[0], _botSlots[0].transform.position);
		EngineHost.RunFor(1f);
		Assert.Equal(2, PluginLookup.GetPluginActiveLevelP(PluginKind.Brakes));
		Assert.Equal(0, PluginLookup.GetPluginSlotP(PluginKind.Brakes));
		Assert.Equal(0, PluginLookup.GetPluginActiveLevelP(PluginKind.Jump));
		Assert.Equal(_equip.transform, _icons[1].transform.parent);

		// Jump dropped on the bot's side but away from its slots: home again.
		Drag(_icons[1], new Vector3(0.9f, 0.6f, 0f));
		EngineHost.RunFor(1f);
		Assert.Equal(0, PluginLookup.GetPluginActiveLevelP(PluginKind.Jump));
		// Icon 1's home is (0.1, 0.2), as placed when the screen was built.
		Assert.InRange(Vector2.Distance(new Vector2(0.1f, 0.2f), _icons[1].transform.position), 0f, 0.001f);

		// Brakes nudged within its slot: it stays in.
		Vector3 installed = _icons[0].transform.localPosition;
		// A 0.05 nudge stays within the slot, so neither the icon's place nor Brakes's level
		// changes.
		Drag(_icons[0], _botSlots[0].transform.position + new Vector3(0.05f, 0f, 0f));
		Assert.Equal(installed, _icons[0].transform.localPosition);
		Assert.Equal(2, PluginLookup.GetPluginActiveLevelP(PluginKind.Brakes));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void PluginsShopRefusesWhatTheCoinsDontPayAndStopsAtTheMaxLevel()
	{
		Scene("Plugins", BuildPluginsScreen);
		PluginLookup.SetPluginAvailLevelP(PluginKind.Brakes, 2);
		// 29 coins is one short of the 30 for level 3.
		GameStats.CoinsP = 29;
		EngineHost.Load("Plugins");
		EngineHost.Frame();
		Press(_shopTab);
		Press(_shop.ShopSlots[0].PluginButton);
		EngineHost.RunFor(0.4f);
		// 30 coins for level 3: OK is off, pressing it does nothing.
		Assert.False(_shop.BuyDialog.ButtonOk.ButtonEnabled);
		Press(_shop.BuyDialog.ButtonOk);
		Press(_shop.BuyDialog.ButtonCancel);
		EngineHost.RunFor(0.4f);
		Assert.False(_shop.BuyDialog.gameObject.active);
		Assert.Equal(29, GameStats.CoinsP);
		Assert.Equal(2, PluginLookup.GetPluginAvailLevelP(PluginKind.Brakes));

		// With the coins for it, the last level; a plugin switched off stays off.
		GameStats.CoinsP = 30;
		EngineHost.Load("Plugins");
		EngineHost.Frame();
		Press(_shopTab);
		Press(_shop.ShopSlots[0].PluginButton);
		EngineHost.RunFor(0.4f);
		Press(_shop.BuyDialog.ButtonOk);
		EngineHost.RunFor(0.4f);
		Assert.Equal(0, GameStats.CoinsP);
		Assert.Equal(3, PluginLookup.GetPluginAvailLevelP(PluginKind.Brakes));
		// Brakes was never switched on, so buying level 3 leaves its active level at 0.
		Assert.Equal(0, PluginLookup.GetPluginActiveLevelP(PluginKind.Brakes));
		Assert.Equal("Max Level", _shop.ShopSlots[0].TextCost.text);
		Assert.False(_shop.ShopSlots[0].PluginButton.ButtonEnabled);
		Assert.Empty(EngineHost.Errors);
	}

	// The rules: achievements' thresholds.

	[Fact]
	public void AchievementsUnlockAtTheirThresholds()
	{
		Scene("Main", () => MakeAchievements());
		EngineHost.Load("Main");
		EngineHost.Frame();
		Achievements a = Achievements.TheAchievements;
		// 49 hours passes all three hour thresholds.
		Assert.Equal(new[] { "Played_Hours_5", "Played_Hours_10", "Played_Hours_24" }, Sent(() => a.RecordHours(49)));
		// 99 strokes passes 30 and 50 but no higher threshold.
		Assert.Equal(new[] { "Strokes_30", "Strokes_50" }, Sent(() => a.RecordStrokes(99)));
		// Nine holes in one sends HoleInOne_5 before HoleInOne_1.
		Assert.Equal(new[] { "HoleInOne_5", "HoleInOne_1" }, Sent(() => a.CheckHolesInOne(9)));
		Assert.Equal(new[] { "Complete_Level_10", "Complete_Level_20", "Complete_Level_30" }, Sent(() => a.RecordLevelCompleted(34)));
		// 49 passes no threshold above 30; 50 is the next.
		Assert.Empty(Sent(() => a.RecordLevelCompleted(49)));
		Assert.Equal(new[] { "Completed_Bonus_Levels" }, Sent(() => a.RecordLevelCompleted(50)));
		Assert.Equal(new[] { "Plugin_Acquired_L2" }, Sent(() => a.RecordPluginAcquired(2)));
		// Bronze unlocks nothing; Silver is the first medal that does.
		Assert.Empty(Sent(() => a.RecordMedals(MedalLevel.Bronze)));
		Assert.Equal(new[] { "First_Silver_Medal" }, Sent(() => a.RecordMedals(MedalLevel.Silver)));
		Assert.Empty(Sent(() => a.RecordGameMode(ScoreMode.TimePar)));
		Assert.Equal(new[] { "Played_StrokesAttack" }, Sent(() => a.RecordGameMode(ScoreMode.StrokesAttack)));
		Assert.Equal(new[] { "Hidden_Level_Unlock_5", "Hidden_Level_Unlock_10" }, Sent(() => a.RecordHiddenLevelsUnlocked(14)));
		// Orbit unlocks nothing; Tork does.
		Assert.Empty(Sent(() => a.RecordUnlockBot(BotId.Orbit)));
		Assert.Equal(new[] { "Unlock_Tork" }, Sent(() => a.RecordUnlockBot(BotId.Tork)));
		// 19999 is one short of 20k, so nothing is sent, but the score is still submitted.
		Assert.Empty(Sent(() => a.RecordPoints(19999)));
		Assert.Equal(19999, PlayGameServices.SubmittedScores.Single().score);
		Assert.Empty(EngineHost.Errors);
	}
}
