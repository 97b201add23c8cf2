/*
 * Builds the whole GamePlay object tree each time the engine loads that scene: Register hands
 * Build to Engine.RegisterScene, and Build creates objects, attaches components and wires their
 * fields and button callbacks. Small helpers each create one object or component and return it, so
 * calls nest and later lines can parent to or reference what earlier lines made. Objects that
 * scripts instantiate later (particles, ragdoll, enemy kinds) are passed to Engine.Asset as
 * factory lambdas instead of being built in place. Order matters where wiring reads earlier
 * results: the hearts and game-over panel exist before Fighter uses them, and the prize icon
 * exists before the wheel takes it.
 */
using System;
using System.Reflection;
using LormeTix;
using LormeTix.CrossPromotion;
using LormeTix.Services;
using LormeTix.Services.AdNetwork;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Video;

/// <summary>
/// The GamePlay scene as the Unity editor would have saved it: every object, name, tag, child
/// layout and Inspector value the scripts use, built from the project's own classes.
/// </summary>
public static class GamePlayScene
{
	public static void Register()
	{
		Engine.RegisterScene("GamePlay", Build);
	}

	/// <summary>
	/// SetParent with false keeps the new object's local zero transform under the parent rather
	/// than its world placement; objects are active unless asked otherwise.
	/// </summary>
	static GameObject Go(string name, GameObject parent = null, bool active = true)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent.transform, false);
		if (!active) go.SetActive(false);
		return go;
	}

	/// <summary>
	/// The optional setter runs right after AddComponent, so field values are in place before Add
	/// returns.
	/// </summary>
	static T Add<T>(GameObject go, Action<T> set = null) where T : Component, new()
	{
		var c = go.AddComponent<T>();
		set?.Invoke(c);
		return c;
	}

	/// <summary>
	/// Label text defaults to empty, and Program.Look skips labels with empty text, so such labels
	/// stay out of the screen dump until a script fills them.
	/// </summary>
	static UILabel Label(string name, GameObject parent, string text = "", bool active = true)
	{
		return Add<UILabel>(Go(name, parent, active), l => l.text = text);
	}

	/// <summary>
	/// Returns the object rather than the button so the caller can parent children to it, as the
	/// VIP ultimate fills do.
	/// </summary>
	static GameObject Button(GameObject go, EventDelegate onClick)
	{
		Add<UIButton>(go).onClick.Add(onClick);
		return go;
	}

	/// <summary>
	/// The delegate names the method as a string on target, so a renamed handler is only caught
	/// when the button is clicked.
	/// </summary>
	static GameObject Button(string name, GameObject parent, MonoBehaviour target, string method)
	{
		return Button(Go(name, parent), new EventDelegate(target, method));
	}

	/// <summary>
	/// Looks the field up on the runtime type, public or not; a name that doesn't exist makes
	/// GetField return null and SetValue throw.
	/// </summary>
	static void SetField(object target, string field, object value)
	{
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
	}

	/// <summary>
	/// Used for the train and the three scenery layers, all placed at the origin with a 0.15 s
	/// position tween.
	/// </summary>
	static TweenPosition Tweened(string name, GameObject parent, float x, float y)
	{
		var go = Go(name, parent);
		go.transform.position = new Vector3(x, y, 0);
		return Add<TweenPosition>(go, t => t.duration = 0.15f);
	}

	/// <summary>
	/// ControlVideo and LormeTixServices keep only their first instance through their own Awake, so
	/// on a reload their new copies here are destroyed.
	/// </summary>
	static void Build()
	{
		// Services and managers that live outside the panels.
		Add<MultiLanguage>(Go("MultiLanguage"));
		var sound = Add<Sound>(Go("Sound"), s => { s.Click = new AudioClip(); s.Chonvukhi = new AudioClip(); });
		sound.Audio = Add<AudioSource>(sound.gameObject);
		Add<ControlVideo>(Go("ControlVideo"));
		var hud = Go("HUD");
		var coinManager = Add<CoinManager>(Go("CoinManager"));
		// The coin label lives on the HUD; CoinManager.Start fills it from the saved balance and
		// the Coin setter rewrites it on every change.
		coinManager.LabelCoin = Label("LabelCoin", hud, "0");

		var services = Go("LormeTixServices");
		var ads = Add<AdsController>(services);
		// All four network controllers sit on the same object as AdsController and are written
		// into its fields by name.
		SetField(ads, "Admob", Add<AdmobController>(services));
		SetField(ads, "FacebookAudienceNetwork", Add<AudienceNetworkController>(services));
		SetField(ads, "UnityAds", Add<UnityAdsController>(services));
		SetField(ads, "VungleAds", Add<VungleController>(services));
		// On a reload, LormeTixServices.Awake destroys this whole object, the ad controllers and
		// IAPController included, when an earlier instance survives.
		Add<LormeTixServices>(services, s => { s.ads = ads; s.iap = Add<IAPController>(services); });
		Add<FacebookController>(Go("FacebookController"));
		var promotion = Go("CrossPromotion");
		Add<Loader>(promotion);
		Add<Controller>(promotion);

		// The world: the train with its coin, the scenery layers and the two fighters.
		var gc = Add<GameControl>(Go("GameControl"));
		gc.Camera = Add<Camera>(Go("Main Camera"));
		gc.Train = Tweened("Train", null, 0, 0).gameObject;
		gc.Bg1 = Tweened("Bg1", null, 0, 0).gameObject;
		gc.Bg2 = Tweened("Bg2", null, 0, 0).gameObject;
		gc.Bg3 = Tweened("Bg3", null, 0, 0).gameObject;
		// The single coin rides as an inactive child of the train; ControlCoin measures its x
		// against the fighter's, so the scenery tween brings it in.
		gc.PrefabCoin = Go("Coin", gc.Train, false);
		Add<ControlCoin>(gc.PrefabCoin, c => c.ParticleSuperCoin = Go("ParticleSuperCoin", gc.PrefabCoin, false));
		gc.Particle = Engine.Asset(() => { var p = Go("Impact"); Add<Animator>(p); return p; });
		gc.prefabKiemKhi = Engine.Asset(() => { var k = Go("KiemKhi"); Add<Rigidbody2D>(k); return k; });

		// Only the two in-game fighters share these seven hearts; the shop previews get an empty
		// array.
		var hearts = new GameObject[7];
		var heartBar = Go("Hearts", hud);
		for (int i = 0; i < hearts.Length; i++) hearts[i] = Go("Heart" + (i + 1), heartBar);
		// Starts hidden, and every fighter gets the same panel and score label.
		var panelGameOver = Go("PanelGameOver", null, false);
		var labelPointGameOver = Label("LabelPointGameOver", panelGameOver, "0");

		// In-game fighters are tagged Player and stand at y = -2.373; shop previews stay at their
		// parent's origin untagged.
		PlayerControl Fighter(string name, bool vip, GameObject parent, bool inGame)
		{
			var go = Go(name, parent);
			if (inGame)
			{
				go.tag = "Player";
				go.transform.position = new Vector3(0, -2.373f, 0);
			}
			return Add<PlayerControl>(go, p =>
			{
				p.PlayerVip = vip;
				p.anim = Add<SkeletonAnimation>(go);
				p.Hearts = inGame ? hearts : new GameObject[0];
				p.PanelGameOver = panelGameOver;
				p.LabelPointGameOver = labelPointGameOver;
			});
		}
		// Index 0 is the normal fighter and index 1 the VIP one.
		gc.Player = new[] { Fighter("Player", false, null, true), Fighter("PlayerVip", true, null, true) };

		// The heads-up display.
		gc.textPointingame = Label("LabelPoint", hud, "0");
		// Starts hidden; AIControl shows the tap prompt only while this label's activeSelf is
		// false.
		gc.LabelTutorial = Label("LabelTutorial", hud, "", false);
		gc.TxtComboCoin = Label("TxtComboCoin", hud, "", false);
		gc.LabelBonusPoint = Label("LabelBonusPoint", hud, "x1");
		gc.txtShieldCountShop = Label("TxtShieldCountShop", hud, "0");
		gc.UltimateBar = Go("UltimateBar", hud);
		gc.RageBar = Add<UI2DSprite>(Go("RageBar", gc.UltimateBar));
		gc.TweenRageBar = Add<TweenPosition>(gc.UltimateBar, t => t.duration = 0.2f);
		gc.ParticleRageBar = Go("ParticleRageBar", gc.UltimateBar, false);
		Button("BtnUltimate", gc.UltimateBar, gc, "Ultimate");
		gc.BtnUltimateVIP = Go("BtnUltimateVIP", hud);
		var fills = new GameObject[3];
		// Each pass makes BtnUltimateN calling UltimateN with a Fill child whose fillAmount starts
		// at 0, so BtnUltimate2 calls Ultimate2.
		for (int i = 0; i < 3; i++)
		{
			var btn = Button("BtnUltimate" + (i + 1), gc.BtnUltimateVIP, gc, "Ultimate" + (i + 1));
			fills[i] = Go("Fill" + (i + 1), btn);
			Add<UISprite>(fills[i], s => s.fillAmount = 0);
		}
		gc.Fill1 = fills[0]; gc.Fill2 = fills[1]; gc.Fill3 = fills[2];
		gc.TimeUltimate = 10; gc.TimeUltimate2 = 15; gc.TimeUltimate3 = 20;
		gc.LabelTimeAuto = Label("LabelTimeAuto", hud);
		gc.LabelControlTimeAuto = Label("LabelControlTimeAuto", hud);
		// The auto-time label itself is clickable and calls GameControl.ControlAuto.
		Button(gc.LabelControlTimeAuto.gameObject, new EventDelegate(gc, "ControlAuto"));
		gc.Blood = new GameObject[2];
		gc.PosBlood = new TweenPosition[2];
		gc.AlphaBlood = new TweenAlpha[2];
		gc.ScaleBlood = new TweenScale[2];
		// The four blood arrays line up by index: Blood[i] carries PosBlood[i], AlphaBlood[i] and
		// ScaleBlood[i].
		for (int i = 0; i < 2; i++)
		{
			gc.Blood[i] = Go("Blood" + (i + 1), hud, false);
			gc.PosBlood[i] = Add<TweenPosition>(gc.Blood[i]);
			gc.AlphaBlood[i] = Add<TweenAlpha>(gc.Blood[i]);
			gc.ScaleBlood[i] = Add<TweenScale>(gc.Blood[i]);
		}
		gc.baseDistance = 3;
		gc.timeauto = 1800;
		// xCoin multiplies each taken coin's value; at 1 MenuControl.Play spends no double-coin
		// use, since it only does so when xCoin is 2.
		gc.xCoin = 1;

		// Missions.
		var mm = Add<MissionManager>(Go("MissionManager"));
		mm.MissionIngameTop = Go("MissionIngameTop", hud);
		Add<TweenAlpha>(mm.MissionIngameTop);
		mm.LabelBossBattle = Label("LabelBossBattle", hud, "BOSS BATTLE", false);
		mm.nhiemvu = new[] { new Nhiemvu(), new Nhiemvu(), new Nhiemvu() };
		mm.mission = new Mission[3];
		for (int i = 0; i < 3; i++)
		{
			var slot = Go("Mission" + (i + 1), mm.MissionIngameTop);
			// The lambda captures the shared loop variable i, but Add runs it during this pass, so
			// ids come out 1, 2 and 3.
			mm.mission[i] = Add<Mission>(slot, m => { m.id = i + 1; m.TextNhiemvu = Label("TextMission" + (i + 1), slot); });
		}

		// The spawners and the enemy prefabs: AI[i] is the kind (AIControl.Type)i.
		var ragdoll = Engine.Asset(() =>
		{
			// One ragdoll asset serves every enemy kind; AIControl.Die instantiates it at the body
			// and calls BreakJoint on it.
			var r = Add<RagDollPart>(Go("Ragdoll"));
			r.Audio = Add<AudioSource>(r.gameObject);
			r.DeathBody = new AudioClip(); r.Death = new AudioClip();
			r.Lung = Go("Lung", r.gameObject);
			Add<Rigidbody>(r.Lung); Add<Collider>(r.Lung);
			var mong = Go("Mong", r.gameObject);
			r.Mong = Add<HingeJoint>(mong); Add<Rigidbody>(mong); Add<Collider>(mong);
			var weapon = Go("Weapon", r.gameObject);
			r.Weapon = Add<HingeJoint>(weapon); Add<Collider>(weapon);
			r.PrefabEFX = Go("EFX", r.gameObject, false);
			r.PrefabEFXfly = Go("EFXfly", r.gameObject, false);
			return r;
		});
		// Indexed by AIControl.Type: Normal 1, Shield 2, Brawler 2, Trickster 2, Meatball 3.
		int[] hpOfKind = { 1, 2, 2, 2, 3 };
		var ai = new AIControl[5];
		for (int i = 0; i < 5; i++)
		{
			// Copied per pass because the factory is handed to Engine.Asset; a lambda reading i
			// itself would see 5 if run after the loop, past the end of hpOfKind.
			int kind = i;
			ai[i] = Engine.Asset(() =>
			{
				// The name comes from the enum, such as "AI_Shield" for kind 1.
				var go = Go("AI_" + (AIControl.Type)kind);
				return Add<AIControl>(go, a => { a.AIType = (AIControl.Type)kind; a.HP = hpOfKind[kind]; a.anim = Add<SkeletonAnimation>(go); a.PrefabRagdoll = ragdoll; });
			});
		}
		// Both waves draw from the same five kinds.
		Add<LeftWave>(Go("LeftWave"), w => w.AI = ai);
		Add<RightWave>(Go("RightWave"), w => w.AI = ai);

		// The menu: play, reset, the shop (helmets, weapons, packs) with its fighter previews.
		var menu = Add<MenuControl>(Go("MenuControl"));
		menu.PanelMenu = Go("PanelMenu");
		Button("BtnPlay", menu.PanelMenu, menu, "Play");
		// The reset button sits on the menu but calls GameControl.ResetData.
		Button("BtnResetData", menu.PanelMenu, gc, "ResetData");
		var levelMenu = Label("LabelLevelMenu", menu.PanelMenu);
		// Both level labels, the menu's and the HUD's, go to MissionManager.
		mm._levelMission = new[] { levelMenu, Label("LabelLevel", hud) };
		gc.PlayerInShop = new[] { Fighter("PlayerInShop", false, menu.PanelMenu, false), Fighter("PlayerVipInShop", true, menu.PanelMenu, false) };

		// The out parameters return Lock, Unlock and Unlock's Equip (hidden) and NotEquip
		// children; the Icon sprite takes the item's own name, such as "Helmet3".
		GameObject ShopItem(string name, GameObject grid, out GameObject lockGo, out GameObject unlock, out GameObject equip, out GameObject notEquip)
		{
			var item = Go(name, grid);
			lockGo = Go("Lock", item);
			unlock = Go("Unlock", item);
			equip = Go("Equip", unlock, false);
			notEquip = Go("NotEquip", unlock);
			Add<UISprite>(Go("Icon", unlock), s => s.spriteName = name);
			return item;
		}
		var gridHelmet = Go("GridHelmet", menu.PanelMenu);
		for (int i = 0; i < 5; i++)
		{
			var item = ShopItem("Helmet" + i, gridHelmet, out var l, out var u, out var e, out var n);
			int id = i;
			// Helmet i gets IDHelmet 42 + i and price 500 * i, so Helmet0 is 42 and free and
			// Helmet4 is 46 at 2000 coins.
			var h = Add<HelmetChoose>(item, c => { c.ID = id; c.IDHelmet = 42 + id; c.UnlockPrice = 500 * id; c.Lock = l; c.Unlock = u; c.Equip = e; c.NotEquip = n; });
			h.TextPriceCoin = Label("TextPriceCoin", l, (500 * id).ToString());
			h.TextVideoWatch = Label("TextVideoWatch", l, "WATCH");
			Button(item, new EventDelegate(h, "ChooseItem"));
		}
		var gridWeapon = Go("GridWeapon", menu.PanelMenu);
		menu.GridWeapon = gridWeapon.transform;
		// Six weapons; the last two share IDtype 4.
		int[] weaponKinds = { 0, 1, 2, 3, 4, 4 };
		for (int i = 0; i < weaponKinds.Length; i++)
		{
			var item = ShopItem("Weapon" + i, gridWeapon, out var l, out var u, out var e, out var n);
			int id = i;
			var w = Add<WeaponChoose>(item, c => { c.ID = id; c.IDtype = weaponKinds[id]; c.Lock = l; c.Unlock = u; c.Equip = e; c.NotEquip = n; });
			Button(item, new EventDelegate(w, "ChooseItem"));
		}
		menu.GridPack = Add<UIGrid>(Go("GridPack", menu.PanelMenu));
		// IDcoin runs 0 to 7 and indexes CoinManager.coinPack, so packs 0 to 2 grant nothing and
		// pack 7 grants 16000.
		for (int i = 0; i < 8; i++)
		{
			var pack = Go("Pack" + i, menu.GridPack.gameObject);
			int id = i;
			var p = Add<AddCoin>(pack, a => { a.IDcoin = id; a.LabelSL = Label("LabelSL", pack); });
			Button(pack, new EventDelegate(p, "Addcoin"));
		}

		// The prize panel that the wheel and the daily calendar open.
		menu.PanelTraThuong = Go("PanelTraThuong", null, false);
		Add<TweenScale>(menu.PanelTraThuong, t => t.duration = 0.3f);
		menu.LabelTrathuong = Label("LabelTrathuong", menu.PanelTraThuong);
		// Made here so the wheel can reuse it as spin.sprIcon below.
		var iconTrathuong = Add<UISprite>(Go("IconTrathuong", menu.PanelTraThuong));

		// The daily calendar.
		var data = Add<DataManager>(Go("DataManager"));
		data.PanelDailyBonus = Go("PanelDailyBonus");
		data.GroupDailyBonus = Go("GroupDailyBonus", data.PanelDailyBonus);
		Button("BtnClaimDaily", data.GroupDailyBonus, data, "ClaimDaily");
		Button("BtnClaimDailyX2", data.GroupDailyBonus, data, "ClaimDailyX2");
		// Indexed by day, ten entries; days 4, 7 and 10 give 0 coins.
		data.coinDaily = new[] { 100, 150, 200, 0, 300, 350, 0, 400, 500, 0 };
		data.listDailyItem = new DailyBonus[10];
		for (int i = 0; i < 10; i++)
		{
			var day = Go("Day" + (i + 1), data.PanelDailyBonus);
			int id = i + 1;
			// The claimed mark starts hidden; DailyBonus.Start shows it for days found in
			// DataManager.Data.ClaimDailyBonus.
			data.listDailyItem[i] = Add<DailyBonus>(day, d => { d.idDaily = id; d.LabelDay = Label("LabelDay", day, "DAY " + id); d.ClaimedMark = Label("Claimed", day, "CLAIMED", false).gameObject; });
		}

		// The lucky wheel: eight slots, their rates adding up to 100.
		var spin = Add<LuckySpinUI>(Go("LuckySpin"));
		spin.panel = Go("PanelLuckySpin", null, false);
		// This button opens the wheel through a lambda delegate, not a method name.
		Button(Go("BtnLuckySpin", menu.PanelMenu), new EventDelegate(() => spin.panel.SetActive(true)));
		spin.wheel = Go("Wheel", spin.panel).transform;
		spin.groupFreeSpin = Go("GroupFreeSpin", spin.panel);
		Button("BtnStartSpin", spin.groupFreeSpin, spin, "StartSpin");
		Button("BtnSpinWithCoin", spin.panel, spin, "SpinWithCoin");
		Button("BtnCloseLuckySpin", spin.panel, spin, "HideLuckySpin");
		// The prize panel's button calls back into the wheel, not the menu.
		Button("BtnReward", menu.PanelTraThuong, spin, "BtnReward");
		spin.lbName = Label("LabelName", spin.panel);
		spin.sprIcon = iconTrathuong;
		// The three arrays are read by the same index: index 6 is 1000 coins at rate 5.
		var slotTypes = new[] { SLOT_TYPE.COIN, SLOT_TYPE.WEAPON, SLOT_TYPE.COIN, SLOT_TYPE.PROTECTCHARM, SLOT_TYPE.COIN, SLOT_TYPE.HAT, SLOT_TYPE.COIN, SLOT_TYPE.PROTECTCHARM };
		int[] slotNums = { 100, 0, 200, 1, 500, 0, 1000, 2 };
		float[] slotRates = { 25, 10, 20, 10, 15, 10, 5, 5 };
		spin.slots = new SpinSlot[8];
		for (int i = 0; i < 8; i++)
		{
			var slot = Go("Slot" + (i + 1), spin.wheel.gameObject);
			// Slots step 45 degrees clockwise from the top on a circle of radius 2, using sin for
			// x and cos for y: Slot1 at (0, 2), Slot3 at (2, 0).
			double angle = i * Math.PI / 4;
			slot.transform.localPosition = new Vector3((float)Math.Sin(angle) * 2, (float)Math.Cos(angle) * 2, 0);
			spin.slots[i] = new SpinSlot { sType = slotTypes[i], num = slotNums[i], winrate = slotRates[i], transfrom = slot.transform, lightUp = Go("LightUp", slot, false) };
		}

		// After a round.
		Button("BtnReplay", panelGameOver, menu, "Replay");

		// The cross-promotion panel.
		var video = Add<VideoControl>(Go("VideoControl"));
		// The promotion panel starts hidden; its buttons call VideoControl by name.
		video.PanelVideo = Go("PanelVideo", null, false);
		video.sprIcon = Add<UI2DSprite>(Go("IconPromotion", video.PanelVideo));
		video.sprBanner = Add<UI2DSprite>(Go("BannerPromotion", video.PanelVideo));
		video.videoPlayer = Add<VideoPlayer>(Go("VideoPlayer", video.PanelVideo));
		Button("BtnCrossPromotion", video.PanelVideo, video, "clickCrossPromotionGame");
		Button("BtnHideVideo", video.PanelVideo, video, "HideVideo");

		// The touch area: NGUI sends it OnPress and OnDrag.
		Add<Control>(Go("Control"));
	}
}
