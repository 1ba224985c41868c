// The host's part: builds in code the scenes a Unity build would load from its scene files.
using System;
using UnityEngine;
using BrivoRix.Unity3d;

/// <summary>
/// Each builder creates one scene's objects and wires their fields in code, and the host calls it
/// by the scene name it was registered under.
/// </summary>
public static class Scenes
{
	public const string first = "First";

	public static void Register()
	{
		// The first scene's builder never calls Begin, so its objects are top-level; SetupScene
		// and TitleScreen share one builder and produce the same title scene.
		Host.RegisterScene(first, BuildFirst);
		Host.RegisterScene("SetupScene", BuildTitle);
		Host.RegisterScene("TitleScreen", BuildTitle);
		Host.RegisterScene("LoadingScreen", BuildLoading);
		Host.RegisterScene("Game", BuildGame);
	}

	/// <summary>
	/// A tap is a drag that ends where it began; Tap(100, 200) sends all three phases at (100,
	/// 200).
	/// </summary>
	public static void Tap(float x, float y)
	{
		Drag(x, y, x, y);
	}

	// A touch on the chapter select's input collector: down, moved, up, a frame each.
	public static void Drag(float x, float y, float toX, float toY)
	{
		// TouchCollector must be active, since GameObject.Find skips inactive objects and
		// BuildChapterSelect creates it inactive.
		GameObject collector = GameObject.Find("TouchCollector");
		Touch touch = new Touch();
		touch.position = new Vector2(x, y);
		touch.phase = TouchPhase.Began;
		Host.SetTouches(touch);
		collector.SendMessage("OnPress", true);
		Host.Frame();
		touch.position = new Vector2(toX, toY);
		touch.phase = TouchPhase.Moved;
		Host.SetTouches(touch);
		Host.Frame();
		touch.phase = TouchPhase.Ended;
		Host.SetTouches(touch);
		collector.SendMessage("OnPress", false);
		Host.Frame();
		// Called with no touches, so later frames see no finger down.
		Host.SetTouches();
	}

	/// <summary>
	/// Root of the scene being built, set by Begin and cleared by End; Obj parents new objects to
	/// it whenever no parent is given.
	/// </summary>
	static GameObject root;

	static GameObject Obj(string name, Transform parent = null, bool active = true)
	{
		GameObject g = new GameObject(name);
		// The parent is the given one, else the scene root, else none, which is what happens
		// outside Begin and End.
		g.transform.parent = parent != null ? parent : root != null ? root.transform : null;
		if(!active) g.SetActive(false);
		return g;
	}

	static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component
	{
		return Obj(name, parent, active).AddComponent<T>();
	}

	static UILabel Label(string name, Transform parent = null)
	{
		return Add<UILabel>(name, parent);
	}

	/// <summary>
	/// Every button gets a 100 by 50 by 1 box collider and a ButtonDown before its own component T,
	/// which is returned.
	/// </summary>
	static T Button<T>(string name, Transform parent = null, bool active = true) where T : Component
	{
		GameObject g = Obj(name, parent, active);
		g.AddComponent<BoxCollider>().size = new Vector3(100, 50, 1);
		g.AddComponent<ButtonDown>();
		return g.AddComponent<T>();
	}

	static Animation Anim(string name, Transform parent, params string[] clips)
	{
		Animation a = Obj(name, parent).AddComponent<Animation>();
		foreach(string c in clips) a.AddClip(c, 0.5f);
		return a;
	}

	static void Begin(string scene)
	{
		// The root starts inactive so nothing under it wakes while references are still being
		// wired; End then activates the whole scene at once.
		root = new GameObject(scene + "Scene");
		root.SetActive(false);
	}

	static void End()
	{
		GameObject r = root;
		// root is cleared before activation, so any Obj call made while the scene wakes creates a
		// top-level object rather than a scene child.
		root = null;
		r.SetActive(true);
	}

	static void BuildFirst()
	{
		// These objects are top-level; IAP.RestorePurchases finds SdkU3dCallbackMessage by this
		// exact name.
		new GameObject("globalData").AddComponent<globalData>();
		new GameObject("SdkU3dCallbackMessage").AddComponent<SdkU3dCallbackMessage>();
		// Audio's Awake keeps this object across scene loads, so these clips stay reachable
		// through Audio.audioIns.
		Audio audio = new GameObject("Audio").AddComponent<Audio>();
		audio.category = new AudioClip("category");
		audio.unequip = new AudioClip("unequip");
		audio.doorExplode = new AudioClip("doorExplode");
		audio.titleScreenIntro = new AudioClip("titleScreenIntro");
		audio.toChapterSelect = new AudioClip("toChapterSelect");
		audio.selectStage = new AudioClip("selectStage");
		audio.win = new AudioClip("win");
	}

	static PopupExtras BuildPopup()
	{
		// The popup starts inactive and sits under the current root, since a null parent falls
		// back to root.
		PopupExtras popup = Button<PopupExtras>("PopupExtras", null, false);
		popup.header = Label("header", popup.transform);
		popup.description = Label("description", popup.transform);
		// Group order fixes the indexes used below and in BuildExtras: 0 resetData, 3 exitGame, 4
		// restore, 5 serverData; reordering the array means changing those indexes too.
		string[] groups = { "resetData", "unlockAllStages", "storeActionFailed", "exitGame", "restore", "serverData", "showMessage" };
		popup.buttonGroups = new GameObject[groups.Length];
		for(int i = 0; i < groups.Length; i++)
		{
			Transform g = Obj(groups[i], popup.transform).transform;
			popup.buttonGroups[i] = g.gameObject;
			// Each group gets its own Close button, and every one of them targets the whole popup
			// object.
			Button<CloseOnClick>("Close", g).popup = popup.gameObject;
		}
		Button<ResetDataButton>("ResetDataButton", popup.buttonGroups[0].transform);
		Button<ExitButton>("ExitButton", popup.buttonGroups[3].transform);
		Button<ServerDataButton>("ServerDataButton", popup.buttonGroups[5].transform);
		return popup;
	}

	static void BuildTitle()
	{
		Begin("TitleScreen");
		Transform ui = root.transform;
		PopupExtras popup = BuildPopup();

		// Wipe lives on the same object as its wipe animation.
		Wipe wipe = Anim("Wipe", ui, "wipe").gameObject.AddComponent<Wipe>();
		// No parent is given, so TitleScreen and the other parentless objects below sit directly
		// under the scene root.
		TitleScreen title = Add<TitleScreen>("TitleScreen");
		title.wipe = wipe;
		title.menuMusic = new AudioClip("menuMusic");
		title.panel = Anim("panel", ui, "ExtraBtn_Anim", "ExtraBtn_Exit");
		title.extrasBtn = Anim("extrasBtn", ui, "ExtraBtn_SelectedState", "Chapter_01_enable_extrasBtn");
		title.googleSignIn = Obj("googleSignIn");
		// tint and both bridges are built with their clips but start inactive.
		title.tint = Anim("tint", ui, "DarkBackTintOut").gameObject;
		title.tint.SetActive(false);
		title.titleScreen_TitleText = Anim("titleText", ui, "title text to extras", "title text intro");
		title.castleCam = Add<Camera>("castleCam");
		title.BG_Mnt_mesh = Anim("BG_Mnt_mesh", ui, "Chapter_01_enable_BGmnt");
		title.Mnt_mesh = Anim("Mnt_mesh", ui, "Chapter_01_enable_mnt");
		title.Moon_Master_jnt = Anim("Moon_Master_jnt", ui, "Chapter_01_enable_moon");
		title.stars_mesh = Anim("stars_mesh", ui, "Chapter_01_enable_stars");
		title.TS_MASTER_jnt = Anim("TS_MASTER_jnt", ui, "Chapter_01_enable_knightPathFire");
		title.text_master_jnt = Anim("text_master_jnt", title.titleScreen_TitleText.transform, "chapter_01_enable_titleText");
		title.titleScreen_chapter_01_castle = Anim("castle", ui, "enable", "idle");
		// No clip names are set, so the defaults enable and idle match the castle's clips.
		title.titleScreen_chapter_01_castle.gameObject.AddComponent<AnimationIntroToLoop>();
		title.StartBtn = Anim("StartBtn", ui, "Chapter_01_enable_startBtn");
		title.bridge = Anim("bridge", ui, "enable");
		title.bridge.gameObject.SetActive(false);
		title.bridge2 = Anim("bridge2", ui, "enable");
		title.bridge2.gameObject.SetActive(false);

		GameObject wy = Button<wyuser>("wyuser").gameObject;
		Obj("exclamation", wy.transform, false);
		// The exclamation is the wyuser button's only child, so GetChild(0) finds it.
		wy.AddComponent<UniSDKManager>().exclamation = wy.transform.GetChild(0).gameObject;
		title.wyuserBtn = wy;

		StartButton start = Button<StartButton>("StartButton", title.StartBtn.transform);
		start.titleScreen = title;
		start.wyuser = wy;
		start.popup = popup;

		// Clicking sends ToExtras to the TitleScreen object; the back button built in BuildExtras
		// sends FromExtras.
		UIButtonMessage toExtras = Button<UIButtonMessage>("ExtrasButton", title.extrasBtn.transform);
		toExtras.target = title.gameObject;
		toExtras.functionName = "ToExtras";
		// BuildExtras has to run before the listener setup below, which finds ExtrasBack under the
		// panel by name.
		BuildExtras(title, popup);
		BuildShop(title, popup);
		BuildChapterSelect(title, popup);

		Add<GameVersion>("GameVersion").gameObject.AddComponent<UILabel>();
		Add<UILabel>("UserNumId").gameObject.AddComponent<UserNumId>();
		AndroidButtonListener keys = Add<AndroidButtonListener>("AndroidButtonListener");
		// The back key goes to the popup and to the extras back button; the menu key goes to the
		// extras button.
		keys.backReceivers = new GameObject[] { popup.gameObject, title.panel.transform.Find("ExtrasBack").gameObject };
		keys.menuReceivers = new GameObject[] { toExtras.gameObject };
		End();
	}

	static void BuildExtras(TitleScreen title, PopupExtras popup)
	{
		// Everything in the extras menu hangs under the title's panel animation object.
		Transform extras = title.panel.transform;
		UIButtonMessage back = Button<UIButtonMessage>("ExtrasBack", extras);
		back.target = title.gameObject;
		back.functionName = "FromExtras";
		string[] shows = { "resetData", "restore" };
		foreach(string s in shows)
		{
			ToPopupExtras t = Button<ToPopupExtras>("To_" + s, extras);
			t.popup = popup;
			// Enum.Parse throws unless each name is a PopupExtras.Show member, so these names must
			// match that enum exactly.
			t.showOn = (PopupExtras.Show)Enum.Parse(typeof(PopupExtras.Show), s);
		}
		// Group index 4 is restore in BuildPopup's order.
		Button<RestorePurchasesButton>("RestorePurchasesButton", popup.buttonGroups[4].transform);
		foreach(string key in new[] { "music", "sound" })
		{
			TogglePrefButton t = Button<TogglePrefButton>(key + "Toggle", extras);
			t.gameObject.AddComponent<UISprite>();
			t.key = key;
			// For the music key this gives music_on and music_off.
			t.onName = key + "_on";
			t.offName = key + "_off";
			t.type = key == "music" ? TogglePrefButton.Type.music : TogglePrefButton.Type.sound;
		}
		// Credits starts hidden, and its close button and CreditsButton both hold this same
		// object.
		GameObject credits = Obj("Credits", extras, false);
		Button<CloseOnClick>("CreditsClose", credits.transform).popup = credits;
		Button<CreditsButton>("CreditsButton", extras).credits = credits;
		Button<ChallengeLeaderboardButton>("ChallengeButton", extras).type = ChallengeLeaderboardButton.Type.challenge;
		Button<ChallengeLeaderboardButton>("LeaderboardButton", extras).type = ChallengeLeaderboardButton.Type.leaderboard;
		Button<LinkButton>("LinkButton", extras).popup = popup;

		// The protocol viewer starts inactive; its left and right ProtoSelect buttons each point
		// back at it with their own style.
		UserProto proto = Add<UserProto>("UserProto", null, false);
		UITextList list = proto.gameObject.AddComponent<UITextList>();
		list.textLabel = Label("text", proto.transform);
		list.textLabel.lineHeight = 30;
		proto.page = Label("page", proto.transform);
		proto.btn_left = Button<ProtoSelect>("ProtoLeft", proto.transform);
		proto.btn_left.style = ProtoSelect.Style.Left;
		proto.btn_right = Button<ProtoSelect>("ProtoRight", proto.transform);
		proto.btn_right.style = ProtoSelect.Style.Right;
		proto.btn_left.userProto = proto;
		proto.btn_right.userProto = proto;
		Button<CloseOnClick>("ProtoClose", proto.transform).popup = proto.gameObject;
		Button<ToProtoButton>("ToProtoButton", extras).proto = proto;
	}

	static void BuildShop(TitleScreen title, PopupExtras popup)
	{
		Transform ui = root.transform;
		// Most panels in this section start inactive, while the SalesIcon, MailIcon and SignInIcon
		// buttons start active.
		GameObject iapLoading = Obj("iapLoading", ui, false);
		Add<Jive>("Jive").iapLoadingV = iapLoading;

		// One confirm dialog, with its title, content label and button, is shared by GiftExchange,
		// packageButton and ToMailConfirmButton.
		GameObject mailConfirm = Obj("MailConfirm", ui, false);
		UILabel confirmTitle = Label("confirmTitle", mailConfirm.transform);
		UILabel confirmContent = Label("confirmContent", mailConfirm.transform);
		MailConfirmButton confirmButton = Button<MailConfirmButton>("MailConfirmButton", mailConfirm.transform);
		confirmButton.popup = mailConfirm;

		GiftCode giftCode = Add<GiftCode>("GiftCode", ui, false);
		giftCode.desc = Label("desc", giftCode.transform);
		giftCode.code = Label("code", giftCode.transform);
		GiftExchange exchange = Button<GiftExchange>("GiftExchange", giftCode.transform);
		exchange.desc = giftCode.desc;
		exchange.codeLabel = giftCode.code;
		exchange.giftCode = giftCode.gameObject;
		exchange.mailConfirm = mailConfirm;
		exchange.confirmButton = confirmButton;
		exchange.confirmTitle = confirmTitle;
		exchange.confirmContent = confirmContent;
		Button<CloseOnClick>("GiftClose", giftCode.transform).popup = giftCode.gameObject;
		Button<ToGiftCodeButton>("ToGiftCodeButton", title.panel.transform).giftCode = giftCode;

		GameObject secondPanel = Obj("SecondConfirmPanel", ui, false);
		SecondConfirm second = Button<SecondConfirm>("SecondConfirm", secondPanel.transform);
		second.popup = secondPanel;

		salesPackage sales = Add<salesPackage>("salesPackage", ui, false);
		sales.salesTick = Add<UISprite>("salesTick", sales.transform).gameObject;
		sales.desc = Label("desc", sales.transform);
		sales.price = Label("price", sales.transform);
		// Five item slots, each with a num label as its only child.
		sales.buttonGroups = new GameObject[5];
		for(int i = 0; i < 5; i++)
		{
			sales.buttonGroups[i] = Obj("item" + i, sales.transform);
			Label("num", sales.buttonGroups[i].transform);
		}
		packageButton pack = Button<packageButton>("Button", sales.transform);
		pack.gameObject.AddComponent<UISprite>();
		sales.button = pack.gameObject;
		pack.secondConfirm = second;
		pack.mailConfirm = mailConfirm;
		pack.salesPackage = sales.gameObject;
		pack.confirmTitle = confirmTitle;
		pack.confirmContent = confirmContent;
		pack.confirmButton = confirmButton;
		pack.iapLoading = iapLoading;
		pack.popup = popup;
		Button<CloseOnClick>("SalesClose", sales.transform).popup = sales.gameObject;
		UIButtonActivate toSales = Button<UIButtonActivate>("SalesIcon");
		toSales.target = sales.gameObject;

		MailBox mailBox = Add<MailBox>("MailBox", ui, false);
		MailContent content = Add<MailContent>("MailContent", ui, false);
		content.title = Label("title", content.transform);
		content.content = Label("content", content.transform);
		ToMailConfirmButton claim = Button<ToMailConfirmButton>("ToMailConfirmButton", content.transform);
		claim.mailConfirm = mailConfirm;
		claim.mailContent = content.gameObject;
		claim.confirmTitle = confirmTitle;
		claim.confirmContent = confirmContent;
		claim.confirmButton = confirmButton;
		UIButtonActivate mailIcon = Button<UIButtonActivate>("MailIcon");
		mailIcon.target = mailBox.gameObject;
		claim.mailIcon = mailIcon.gameObject;
		// Each mail body is a JSON object with sn, title and content plus optional reward fields;
		// MailContent shows the title and content of the one it is given.
		string[] mails = {
			"{\"sn\":\"1\",\"title\":\"欢迎\",\"content\":\"新手礼物\",\"gold\":500,\"soul\":5,\"missile\":1,\"resource\":1,\"shield\":1,\"buff\":1}",
			"{\"sn\":\"2\",\"title\":\"补偿\",\"content\":\"解锁关卡\",\"jump\":5}"
		};
		for(int i = 0; i < mails.Length; i++)
		{
			// Buttons are named Mail1 and Mail2, numbered from 1 while the array is indexed from
			// 0.
			ToMailContentButton m = Button<ToMailContentButton>("Mail" + (i + 1), mailBox.transform);
			m.mailContent = content;
			m.button = claim;
			m.mail = mails[i];
		}
		Button<CloseOnClick>("MailBoxClose", mailBox.transform).popup = mailBox.gameObject;

		SignIn signIn = Add<SignIn>("SignIn", ui, false);
		SignInIcon icon = Button<SignInIcon>("SignInIcon");
		icon.signIn = signIn.gameObject;
		icon.exclamation = Obj("exclamation", icon.transform, false);
		icon.salesPackage = sales.gameObject;
		icon.mailBox = mailBox.gameObject;
		SignInApply apply = Button<SignInApply>("SignInApply", signIn.transform);
		// A single sign-in reward: 200 gold under sn 1.
		apply.gift = "gold";
		apply.num = 200;
		apply.sn = "1";
		apply.canTry = true;
		apply.tick = Obj("tick", apply.transform, false);
		apply.flash = Obj("flash", apply.transform);
		apply.desc = Label("desc", signIn.transform);
		apply.signInIcon = icon.gameObject;
		Button<CloseOnClick>("SignInClose", signIn.transform).popup = signIn.gameObject;
	}

	static void BuildChapterSelect(TitleScreen title, PopupExtras popup)
	{
		Transform ui = root.transform;
		// The chapter select group, the stage group, the icon prototype, ChapterSelect and
		// TouchCollector all start inactive.
		title.chapterSelectGroup = Obj("chapterSelectGroup", ui, false);
		StageSelectGroup stages = Add<StageSelectGroup>("StageSelectGroup", ui, false);
		stages.popup = popup;
		UIButtonMessage dismiss = Button<UIButtonMessage>("StageSelectBack", title.chapterSelectGroup.transform);
		dismiss.target = stages.gameObject;
		dismiss.functionName = "Dismiss";

		// An inactive prototype icon handed to StageSelectGroup; its children are the sprites and
		// labels StageIcon refers to.
		GameObject proto = Obj("StageIcon", ui, false);
		proto.AddComponent<BoxCollider>();
		StageIcon icon = proto.AddComponent<StageIcon>();
		Animation anim = Anim("art", proto.transform, "StageIcon_enable", "StageIcon_idle");
		AnimationIntroToLoop loop = anim.gameObject.AddComponent<AnimationIntroToLoop>();
		// Set explicitly because these clip names differ from AnimationIntroToLoop's defaults.
		loop.intro = "StageIcon_enable";
		loop.loop = "StageIcon_idle";
		icon.backing = Add<UISprite>("backing", proto.transform);
		icon.crownBig = Add<UISprite>("crownBig", proto.transform);
		icon.crownBigExpert = Add<UISprite>("crownBigExpert", proto.transform);
		icon.crownSmall = Add<UISprite>("crownSmall", proto.transform);
		icon.crownsNeededLabel = Label("crownsNeeded", proto.transform);
		icon.crownsNeededDescr = Label("crownsNeededDescr", proto.transform);
		icon.numberLabel = Label("number", proto.transform);
		icon.completed = Obj("completed", proto.transform);
		stages.stageIconProto = proto;

		ChapterSelect chapters = Add<ChapterSelect>("ChapterSelect", ui, false);
		chapters.stageSelectGroup = stages.gameObject;
		title.chapterSelect = chapters.gameObject;
		// Drag and Tap find this object by name once it is active.
		TouchCollector touch = Add<TouchCollector>("TouchCollector", ui, false);
		touch.stageSelectGroup = stages.gameObject;
		title.touchCollector = touch.gameObject;
	}

	static void BuildLoading()
	{
		Begin("LoadingScreen");
		// LoadingScreen starts loading LoadingScreen.targetSceneName as soon as the scene wakes.
		Add<LoadingScreen>("LoadingScreen");
		End();
	}

	static void BuildGame()
	{
		Begin("Game");
		Transform ui = root.transform;
		Add<Game>("Game");
		Protos protos = Add<Protos>("Protos");
		protos.frontDoorV = Obj("frontDoorProto", ui, false).transform;
		protos.shekelV = Obj("shekelProto", ui, false).transform;

		GameObject shelf = Obj("TrapShelf");
		// The upgrade slot is a child of the trap shelf, and Jive publishes the shelf to static
		// code as Jive.trapShelf.
		Add<UISprite>("upgradeSlot", shelf.transform).gameObject.AddComponent<TrapShelfUpgradeButton>();
		Add<Jive>("Jive").trapShelfV = shelf;
		Add<Control>("Control");

		string[] counters = { "shekel", "evilness", "scream" };
		foreach(string c in counters)
		{
			Counter counter = Add<Counter>(c + "Counter");
			counter.gameObject.AddComponent<UILabel>();
			// Each name must be a Counter.Type member or Enum.Parse throws; shekelCounter, for
			// example, gets type shekel.
			counter.type = (Counter.Type)Enum.Parse(typeof(Counter.Type), c);
			counter.bump = Anim("bump", counter.transform, "bump");
		}
		// One notifier each for trap shelf upgrades, upgrades and categories, each with its own
		// sprite and a child widget.
		foreach(CanAffordNotifier.Type t in new[] { CanAffordNotifier.Type.upgradeTrapShelf, CanAffordNotifier.Type.upgrade, CanAffordNotifier.Type.category })
		{
			CanAffordNotifier n = Add<CanAffordNotifier>("CanAfford_" + t);
			n.type = t;
			n.sprite = n.gameObject.AddComponent<UISprite>();
			n.onWidget = Add<UISprite>("widget", n.transform);
		}

		FrontDoor door = Add<FrontDoor>("FrontDoor");
		door.gameObject.AddComponent<Attackable>();
		// A kinematic body without gravity, so physics forces do not move the door.
		Rigidbody body = door.gameObject.AddComponent<Rigidbody>();
		body.isKinematic = true;
		body.useGravity = false;
		Anim("doorArt", door.transform, "frontDoorJostle");
		// doorArt is the door's first child, so GetChild(0) returns it.
		door.sprite = door.transform.GetChild(0);
		door.dust = Add<ParticleSystem>("dust", door.transform);
		door.wood = Add<ParticleSystem>("wood", door.transform);
		door.doorRattle = new AudioClip("doorRattle");
		door.speed = 10;

		SceneMeta meta = Add<SceneMeta>("SceneMeta");
		// Seventy spawn controllers, Night0 to Night69, all inactive and stored in array order.
		meta.spawnControllers = new SpawnController[70];
		for(int i = 0; i < 70; i++)
		{
			meta.spawnControllers[i] = Add<SpawnController>("Night" + i, meta.transform, false);
		}

		Tutorial tutorial = Add<Tutorial>("Tutorial");
		tutorial.dialogues = new GameObject[3];
		for(int i = 0; i < 3; i++)
		{
			// Only dialogue0 starts active.
			tutorial.dialogues[i] = Obj("dialogue" + i, tutorial.transform, i == 0);
		}
		Button<DialogueDismisser>("DialogueDismisser", tutorial.transform).gameObject.AddComponent<GUILockOnPress>();

		Add<Enabler>("Enabler").toEnable = new[] { Obj("hudButtons", ui, false) };
		Animation banner = Anim("stageBanner", ui, "bannerIn");
		banner.gameObject.AddComponent<DisableOnFinish>().finishAnimation = "bannerIn";
		banner.Play("bannerIn");
		Animation fade = Anim("fadeIn", ui, "fadeIn");
		DisableOtherOnFinish fadeDone = fade.gameObject.AddComponent<DisableOtherOnFinish>();
		fadeDone.finishAnimation = "fadeIn";
		fadeDone.gameObject = Obj("fadeCover");
		fade.Play("fadeIn");
		NewsButton news = Add<NewsButton>("NewsButton");
		news.transform.position = new Vector3(0, -3, 0);
		news.b1 = Obj("newsLeft").transform;
		news.b2 = Obj("newsRight").transform;

		// Created inactive and switched on only after its atlas, fonts and items are assigned.
		GUIScaleAdjust scale = Add<GUIScaleAdjust>("GUIScaleAdjust", null, false);
		scale.atlasName = "GUIAtlas";
		scale.atlasDummy = Add<UIAtlas>("atlasDummy");
		scale.fontNames = new[] { "GUIFont" };
		scale.fonts = new[] { Add<UIFont>("fontDummy") };
		scale.itemsToAdjust = new[] { Obj("hud").transform };
		scale.gameObject.SetActive(true);

		// The background's material carries a texture named background, and ResolutionAdjust sits
		// on the same object.
		Renderer bg = Obj("background").AddComponent<Renderer>();
		bg.sharedMaterial = new Material();
		bg.sharedMaterial.mainTexture = new Texture("background");
		bg.gameObject.AddComponent<ResolutionAdjust>();
		End();
	}
}
