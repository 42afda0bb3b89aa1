/*
 * Drives the game scripts through Host.Step at 50 frames a second and checks coins, saved prefs,
 * HUD text, popups, contacts, shots, effects and scene changes. The constructor runs before each
 * test: it destroys the GameManager, which outlives scene loads, then loads an empty scene so
 * every other object goes, then clears PlayerPrefs, which persist in a file. Make puts a component
 * on a new object at a ground position, and Run steps whole frames. Level builds a level whose
 * fields are filled while it is inactive, so Awake already sees them, as in a loaded scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// One class, so the tests run one at a time: they share static state.
public class GameTests {
	public GameTests() {
		// Without this, the previous test's manager, with its instance and coins, would carry into
		// the next test.
		if (GameManager.instance) Object.Destroy(GameManager.instance.gameObject);
		SceneManager.LoadScene("Test");
		PlayerPrefs.DeleteAll();
	}

	static T Make<T>(string name, float x = 0, float z = 0) where T : Component, new() {
		var g = new GameObject(name);
		g.transform.position = new Vector3(x, 0, z);
		return g.AddComponent<T>();
	}

	static void Run(float seconds) {
		// Frames are rounded to whole 20 ms steps: 0.1 s is 5 frames and 2.3 s is 115.
		for (int i = 0; i < (int)(seconds * 50 + 0.5f); i++) Host.Step(0.02f);
	}

	// A level as its scene holds it: the fields are in place before Awake.
	static InGameController Level(int personTotal = 1) {
		new GameObject("GameManager").AddComponent<GameManager>();
		var player = new GameObject("Player") { tag = "Player" };
		// The player starts inactive, and the level is expected to switch it on while it
		// activates.
		player.SetActive(false);
		player.AddComponent<Animator>();
		player.AddComponent<PlayerController>();
		var level = new GameObject("Level");
		level.SetActive(false);
		var game = level.AddComponent<InGameController>();
		game._player = new[] { player };
		game.healthBar = Make<Image>("HealthBar");
		// Every public Text field gets its own Text object named after the field.
		foreach (var f in typeof(InGameController).GetFields())
			if (f.FieldType == typeof(Text)) f.SetValue(game, Make<Text>(f.Name));
		game.LC_PopUP = new GameObject("LC");
		game.LF_PopUp = new GameObject("LF");
		game.LC_PopUP.SetActive(false);
		game.LF_PopUp.SetActive(false);
		game.PersonCountTotal = personTotal;
		game.level_Number = 1;
		game.level_bonus = 200;
		// Activating last runs Awake and OnEnable with every field already set.
		level.SetActive(true);
		return game;
	}

	[Fact]
	public void FirstStartSeedsCoinsAndKeepsOneManager() {
		var first = Make<GameManager>("GameManager");
		Run(0.1f);
		// A first launch with no prefs is expected to seed 1000 coins, own player 1 and save the
		// list as 1#0#0#0#0.
		Assert.Equal(1000, first.totalCoins);
		Assert.Equal(1, PlayerPrefs.GetInt(GameEnums.Player1));
		Assert.Equal("1#0#0#0#0", PlayerPrefs.GetString("PLAYERS"));
		var second = Make<GameManager>("GameManager");
		// A second manager is expected to destroy itself at once, so it tests false.
		Assert.False(second);
		SceneManager.LoadScene("Menu");
		Assert.True(first && GameManager.instance == first);
	}

	[Fact]
	public void LaterStartLoadsTheSavedList() {
		// Saving these before the manager exists makes it load them rather than seed defaults.
		PlayerPrefs.SetInt(GameEnums.TotalCoins, 300);
		PlayerPrefs.SetString("PLAYERS", "1#0#1#0#0");
		var manager = Make<GameManager>("GameManager");
		Run(0.1f);
		Assert.Equal(300, manager.totalCoins);
		Assert.Equal(new[] { "1", "0", "1", "0", "0" }, manager.PLAYERS);
	}

	[Fact]
	public void BuyingSpendsCoinsOrSlidesTheNotEnoughCoinsPanel() {
		var manager = Make<GameManager>("GameManager");
		var nec = new GameObject("NEC");
		nec.transform.position = new Vector3(0, 1300, 0);
		Make<UpgradeHandler>("UpgradeHandler").NEC = nec;
		Run(0.1f);
		// Buying slot 2 for 400 out of 1000 leaves 600 and sets the third entry to 1, and both are
		// saved at once.
		manager.RequestToBuyPlayer(400, 2);
		Assert.Equal(600, PlayerPrefs.GetInt(GameEnums.TotalCoins));
		Assert.Equal("1#0#1#0#0", PlayerPrefs.GetString("PLAYERS"));
		// The price of 601 is one more than the 600 left, so this fails: the coins and slot 3 stay
		// as they were and the panel slides.
		manager.RequestToBuyPlayer(601, 3);
		Assert.Equal(600, manager.totalCoins);
		Assert.Equal("0", manager.PLAYERS[3]);
		// The panel is expected down at y 95 after 2.3 s and back at 1300 after 4.5 s.
		Run(2.3f);
		Assert.Equal(95, nec.transform.position.y);
		Run(2.2f);
		Assert.Equal(1300, nec.transform.position.y);
	}

	[Fact]
	public void HudFollowsCountsAndHealth() {
		// The ads object is made before the level so its instance is set when the level hides the
		// banner.
		var ads = Make<GoogleMobileAdsDemoScript>("Ads");
		var game = Level(2);
		Assert.True(PlayerController.instance.gameObject.activeSelf);
		Run(0.1f);
		Assert.True(ads.bannerView.hidden);
		// The text shows the count over PersonCountTotal, so 0 of 2 reads "0/2"; no cars gives
		// "0/0".
		Assert.Equal("0/2", game.PersonText.text);
		Assert.Equal("0/0", game.CarText.text);
		game.PersonCount = 1;
		PlayerController.instance.health = 40;
		Run(0.1f);
		Assert.Equal("1/2", game.PersonText.text);
		// Health 40 out of 100 is expected to show as a 0.4 fill, compared to 3 decimals.
		Assert.Equal(0.4f, game.healthBar.fillAmount, 3);
	}

	[Theory]
	[InlineData(0, 0, 1, 1)]
	[InlineData(5, 1, 5, 0)]
	public void WinPaysOnceUnlocksAndShowsAnAd(int unlocked, int noAds, int unlockedAfter, int adsShown) {
		// Unlocked 0 is expected to rise to 1 after level 1; unlocked 5 stays 5. The NoAdsDone
		// flag at 1 stops the interstitial.
		PlayerPrefs.SetInt(GameEnums.sTotalUnlockedLevels, unlocked);
		PlayerPrefs.SetInt(GameEnums.NoAdsDone, noAds);
		var ads = Make<GoogleMobileAdsDemoScript>("Ads");
		var game = Level();
		Run(0.1f);
		game.PersonCount = 1;
		game.level_score = 10;
		// The win is met at 0.1 s. The popup is still hidden 1.9 s later and shown 2.1 s later.
		Run(1.9f);
		Assert.False(game.LC_PopUP.activeSelf);
		Run(0.2f);
		Assert.True(game.LC_PopUP.activeSelf);
		// The total is score 10 plus bonus 200, which makes 210, and it is added to the seeded
		// 1000 coins for 1210.
		Assert.Equal("Total Score: 210", game.LC_Total.text);
		Assert.Equal(1210, GameManager.instance.totalCoins);
		Assert.Equal(unlockedAfter, PlayerPrefs.GetInt(GameEnums.sTotalUnlockedLevels));
		// Four more seconds must not pay the win again, so the saved coins stay at 1210.
		Run(4);
		Assert.Equal(adsShown, ads.interstitialsShown);
		Assert.Equal(1210, PlayerPrefs.GetInt(GameEnums.TotalCoins));
	}

	[Fact]
	public void NoHealthFailsTheLevelAndPaysTheScoreAlone() {
		var game = Level();
		Run(0.1f);
		game.level_score = 30;
		PlayerController.instance.health = 0;
		Run(1.9f);
		Assert.False(game.LF_PopUp.activeSelf);
		Run(0.2f);
		Assert.True(game.LF_PopUp.activeSelf);
		Assert.Equal("Total Score: 30", game.LF_Total.text);
		// A fail pays only the score, with no bonus: 1000 plus 30 makes 1030.
		Assert.Equal(1030, GameManager.instance.totalCoins);
	}

	[Fact]
	public void NoFailAfterAWin() {
		// PersonCountTotal 0 means the win holds from the first frame, so dying afterwards must
		// not also show the fail popup.
		var game = Level(0);
		Run(0.1f);
		PlayerController.instance.health = 0;
		Run(3);
		Assert.True(game.LC_PopUP.activeSelf);
		Assert.False(game.LF_PopUp.activeSelf);
	}

	[Theory]
	[InlineData("HOME", "Menu")]
	[InlineData("NEXT", "Upgrade")]
	[InlineData("RETRY", "Level7")]
	public void ButtonsGoThroughTheLoadingScene(string button, string next) {
		// RETRY is expected to target the scene active before the button, Level7. Every button
		// goes to Loading first.
		SceneManager.LoadScene("Level7");
		Level().OnClick(button);
		Assert.Equal(next, GameEnums.sSceneToBeLoaded);
		Assert.Equal("Loading", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void AttackSendsNearPeopleToTheirRescuePoints() {
		var game = Level();
		new GameObject("Dino") { tag = "Dino" };
		var point = Make<Collider>("Point1", 0, 20);
		Make<Collider>("Point2");
		Make<Collider>("Point3");
		var near = Make<Animator>("Near", 0, 5).gameObject.AddComponent<AIRescueManager>();
		var path = near.gameObject.AddComponent<hoMove>();
		near.isMoving = true;
		near._rescuePoint = point.transform;
		var far = Make<Animator>("Far", 40).gameObject.AddComponent<AIRescueManager>();
		// Before Attack nobody flees, so Near stays at z 5, and Far picks one of the three points
		// by itself.
		Run(1);
		Assert.Equal(5, near.transform.position.z);
		Assert.StartsWith("Point", far._rescuePoint.name);
		game.Attack();
		Assert.Contains("Attack", PlayerController.instance.GetComponent<Animator>().triggers);
		// After Attack, Near, 5 from the dinosaur at the origin, runs toward its point at z 20. It
		// should reach about z 8 in 1 s, with its path walker stopped. Far, 40 away, should stay
		// put and idle.
		Run(1);
		Assert.Equal(8, near.transform.position.z, 1);
		Assert.False(path.enabled);
		Assert.Equal(40, far.transform.position.x);
		Assert.Contains("Idle", far._anim.triggers);
	}

	[Fact]
	public void ContactsKillOnceOrHide() {
		var scream = Make<SoundManager>("Sound").screamSound = Make<AudioSource>("Scream");
		var game = Level(5);
		var point = Make<Collider>("Point1");
		Make<Collider>("Point2");
		Make<Collider>("Point3");
		var person = Make<Animator>("Person").gameObject.AddComponent<AIRescueManager>();
		var hider = Make<Animator>("Hider").gameObject.AddComponent<AIRescueManager>();
		Run(0.1f);
		// A hit from anything but the player counts nothing.
		person.gameObject.SendMessage("OnCollisionEnter", new Collision(new GameObject("Car")));
		Assert.Equal(0, game.PersonCount);
		person.gameObject.SendMessage("OnCollisionEnter", new Collision(PlayerController.instance.gameObject));
		// A second player hit on the same person counts nothing more: one kill, 10 points and a
		// scream.
		person.gameObject.SendMessage("OnCollisionEnter", new Collision(PlayerController.instance.gameObject));
		Assert.Equal(1, game.PersonCount);
		Assert.Equal(10, game.level_score);
		Assert.True(scream.isPlaying);
		// The body is expected to remain 2.9 s after the hit and to be gone by 3.1 s.
		Run(2.9f);
		Assert.True(person);
		Run(0.2f);
		Assert.False(person);
		// Only a rescue point makes a person hide; any other collider does not.
		hider.gameObject.SendMessage("OnTriggerEnter", Make<Collider>("Wall"));
		Assert.DoesNotContain("Hide", hider._anim.triggers);
		hider.gameObject.SendMessage("OnTriggerEnter", point);
		Assert.Contains("Hide", hider._anim.triggers);
	}

	// A prefab sits outside the scene, so it is kept inactive.
	static GameObject Effect(string name) {
		var effect = new GameObject(name);
		effect.SetActive(false);
		effect.AddComponent<ParticleSystem>();
		effect.AddComponent<CFX_AutoDestructShuriken>();
		return effect;
	}

	static EnemyBulletScript Shot(string name, float z) {
		var shot = Make<EnemyBulletScript>(name, 0, z);
		// The Rigidbody lets Host.Step move the shot by its velocity.
		shot.gameObject.AddComponent<Rigidbody>();
		shot.damageValue = 10;
		// Each shot gets its own inactive effect prefabs, which are cloned on a hit.
		shot.PlayerHitEffect = Effect("PlayerHit");
		shot.GroundHitEffect = Effect("GroundHit");
		return shot;
	}

	[Fact]
	public void ShotsFlyThenExpire() {
		Level();
		PlayerController.instance.transform.position = new Vector3(10, 0, 0);
		var straight = Shot("Straight", 0);
		var parachute = Shot("Parachute", 0);
		parachute.isParachute = true;
		Run(0.1f);
		// The player moves away after 0.1 s, yet the parachute shot is expected to end near x 10,
		// where the player stood.
		PlayerController.instance.transform.position = new Vector3(-10, 0, 0);
		Assert.True(straight.transform.position.z > 0);
		Run(0.4f);
		Assert.Equal(0.5f, parachute.transform.position.y, 0.01f);
		Run(0.6f);
		// The straight shot is gone by 1.1 s. The parachute shot lives past 2.0 s and is gone by
		// 2.2 s.
		Assert.False(straight);
		Assert.Equal(10, parachute.transform.position.x, 0.3f);
		Run(0.9f);
		Assert.True(parachute);
		Run(0.2f);
		Assert.False(parachute);
	}

	[Fact]
	public void HitsSpawnTheirEffectAndCostHealth() {
		Level();
		var player = PlayerController.instance;
		player.transform.position = new Vector3(3, 0, 0);
		var ground = Make<Collider>("Ground");
		ground.gameObject.tag = "Ground";
		var hit = Shot("Hit", 5);
		var miss = Shot("Miss", 9);
		Run(0.02f);
		// The hit on the player's collider does 10 damage, taking 100 to 90. It destroys the shot
		// and spawns PlayerHit(Clone) at the player.
		hit.gameObject.SendMessage("OnTriggerEnter", player.gameObject.AddComponent<Collider>());
		Assert.Equal(90, player.health);
		Assert.False(hit);
		Assert.Equal(player.transform.position, GameObject.Find("PlayerHit(Clone)").transform.position);
		var at = miss.transform.position;
		// A ground hit costs no health and leaves GroundHit(Clone) where the shot was.
		miss.gameObject.SendMessage("OnTriggerEnter", ground);
		Assert.Equal(90, player.health);
		Assert.False(miss);
		Assert.Equal(at, GameObject.Find("GroundHit(Clone)").transform.position);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void FinishedEffectGoesAway(bool onlyDeactivate) {
		var effect = Effect("Effect");
		effect.GetComponent<CFX_AutoDestructShuriken>().OnlyDeactivate = onlyDeactivate;
		effect.SetActive(true);
		// The particle system lasts 1 s, so the object is still found at 0.9 s and gone by 1.6 s.
		// With OnlyDeactivate it is only switched off and still tests true; otherwise it is
		// destroyed.
		Run(0.9f);
		Assert.NotNull(GameObject.Find("Effect"));
		Run(0.7f);
		Assert.Null(GameObject.Find("Effect"));
		Assert.Equal(onlyDeactivate, (bool)effect);
	}

	[Fact]
	public void BaseSpinsLightFadesAndFpsIsShown() {
		var spin = Make<CenterBaseRotation>("Base");
		var light = Make<Light>("Light");
		light.gameObject.AddComponent<csLightIntancityControl>()._light = light;
		var fps = Make<FPSHUD>("FPSHUD")._fpsText = Make<Text>("FPSText");
		// At 0.4 s the light is still full and no FPS has been written.
		Run(0.4f);
		Assert.Equal(1, light.intensity);
		Assert.Null(fps.text);
		// After 1 s the base has turned 10 degrees and the light is about half. The FPS reads
		// 50.00, for 50 frames of 20 ms.
		Run(0.6f);
		Assert.Equal(10, spin.transform.localEulerAngles.y, 0.01f);
		Assert.Equal(0.5f, light.intensity, 0.05f);
		Assert.Equal("50.00 FPS", fps.text);
		// After 2 s the light is fully out.
		Run(1);
		Assert.Equal(0, light.intensity);
	}
}
