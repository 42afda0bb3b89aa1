// Does what Unity and a level scene would do: it builds the scene's objects in code, runs frames
// with Host.Step, delivers contacts and clicks, and prints the HUD.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Loading first clears Host's object list and names the active scene Level1, the scene that RETRY
// would reload.
SceneManager.LoadScene("Level1");
var manager = new GameObject("GameManager");
manager.AddComponent<GameManager>();
// The ads script sits on the manager object, and its interstitial count is printed after the win.
manager.AddComponent<GoogleMobileAdsDemoScript>();
var sound = Make<SoundManager>("SoundManager");
// The scream is played when a person is run over.
sound.screamSound = sound.gameObject.AddComponent<AudioSource>();

var players = new GameObject[2];
for (int i = 0; i < players.Length; i++) {
	// Both players start inactive, as a level's player choices do. The level is expected to switch
	// on the one it plays with, and that player's Awake makes it PlayerController.instance.
	players[i] = new GameObject("Player") { tag = "Player" };
	players[i].SetActive(false);
	players[i].AddComponent<Animator>();
	players[i].AddComponent<Collider>();
	players[i].AddComponent<PlayerController>();
}
// Run moves the dinosaur onto the player before every frame.
var dino = new GameObject("Dino") { tag = "Dino" };
// These are the three rescue points a person can be sent to, named Point1 to Point3.
Make<Collider>("Point1", new Vector3(20, 0, 25));
Make<Collider>("Point2", new Vector3(-20, 0, 25));
Make<Collider>("Point3", new Vector3(0, 0, 30));
// Person1 stands still. Person2 has a path walker (hoMove) and counts as moving until the hunt
// stops it.
var runner = Person("Person1", new Vector3(5, 0, 5), false);
var walker = Person("Person2", new Vector3(-8, 0, 10), true);

// Built inactive so that its fields are in place before Awake, as a scene loads them.
var level = new GameObject("InGameController");
level.SetActive(false);
var game = level.AddComponent<InGameController>();
game._player = players;
game.healthBar = Make<Image>("HealthBar");
game.CarText = Make<Text>("CarText");
game.PersonText = Make<Text>("PersonText");
game.BusText = Make<Text>("BusText");
game.PoliceText = Make<Text>("PoliceText");
game.LC_PopUP = new GameObject("LevelComplete");
game.LF_PopUp = new GameObject("LevelFail");
game.LC_PopUP.SetActive(false);
game.LF_PopUp.SetActive(false);
game.LC_Total = Make<Text>("LC_Total");
game.LC_Score = Make<Text>("LC_Score");
game.LC_Bonus = Make<Text>("LC_Bonus");
game.LF_Total = Make<Text>("LF_Total");
game.LF_Score = Make<Text>("LF_Score");
game.LF_Bonus = Make<Text>("LF_Bonus");
game.PersonCountTotal = 1;
game.level_Number = 1;
game.level_bonus = 200;
level.SetActive(true);

// The assignment chain yields the Text, so fps is the HUD's text and not the FPSHUD component.
var fps = Make<FPSHUD>("FPSHUD")._fpsText = Make<Text>("FPSText");
Make<CenterBaseRotation>("Base");
var light = Make<Light>("Light");
light.gameObject.AddComponent<csLightIntancityControl>()._light = light;
var playerHit = Effect("PlayerHitEffect");
var groundHit = Effect("GroundHitEffect");
// This is read after the level has woken and activated a player.
var player = PlayerController.instance;
int frames = 0;

Run(1);
Console.WriteLine("Attack!");
// Attack sets the player's Attack trigger and starts the people fleeing from the dinosaur.
game.Attack();
Run(2);
Console.WriteLine($"People ran: {runner.name} at {runner.transform.position}, {walker.name} at {walker.transform.position}");
// The enemies fire now: a shot lives 1 to 2 s.
var shot = Bullet("StraightShot", false);
// The parachute shot has no Rigidbody, so its own script moves it.
Bullet("ParachuteShot", true);
Run(0.1f);
Console.WriteLine($"Straight shot at {shot.transform.position} hits the player");
// Contacts are delivered by hand. Here 10 damage takes health from 100 to 90.
shot.gameObject.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
Console.WriteLine($"Health {player.health}");
// Being run over by the player counts one person and 10 points toward the score.
runner.gameObject.SendMessage("OnCollisionEnter", new Collision(player.gameObject));
Console.WriteLine($"{runner.name} run over: people {game.PersonCount}, score {game.level_score}");
// The walker is placed on its rescue point and told that it entered it, so its last trigger should
// show it hiding.
walker.transform.position = walker._rescuePoint.position;
walker.gameObject.SendMessage("OnTriggerEnter", walker._rescuePoint.GetComponent<Collider>());
Console.WriteLine($"{walker.name} reached {walker._rescuePoint.name}: {walker._anim.triggers[^1]}");
// With PersonCountTotal 1 already met, four more seconds give the win popup time to appear.
Run(4);
Console.WriteLine($"Win popup: {game.LC_Total.text}, {game.LC_Score.text}, {game.LC_Bonus.text}");
Console.WriteLine($"Coins {GameManager.instance.totalCoins}, unlocked levels {PlayerPrefs.GetInt(GameEnums.sTotalUnlockedLevels)}, interstitials {GoogleMobileAdsDemoScript.instance.interstitialsShown}");
// NEXT loads the Loading scene and leaves Upgrade in sSceneToBeLoaded.
game.OnClick("NEXT");
Console.WriteLine($"NEXT: loading {SceneManager.GetActiveScene().name}, then {GameEnums.sSceneToBeLoaded}");

// Loading the target destroys every object not kept across loads; the GameManager stays.
SceneManager.LoadScene(GameEnums.sSceneToBeLoaded);
var nec = new GameObject("NEC");
// The not-enough-coins panel starts off screen at y 1300.
nec.transform.position = new Vector3(0, 1300, 0);
Make<UpgradeHandler>("UpgradeHandler").NEC = nec;
// The first buy is meant to be affordable; 100000 is meant to fail and slide the panel in and back
// out.
Buy(500, 1);
Buy(100000, 2);
// Ten half-second steps cover 5 s, enough to see the panel go down and return.
for (int i = 0; i < 10; i++) {
	Run(0.5f);
	Console.WriteLine($"NEC panel y {nec.transform.position.y:F0}");
}

// With no position given, the object sits at the origin.
T Make<T>(string name, Vector3 position = default) where T : Component, new() {
	var g = new GameObject(name);
	g.transform.position = position;
	return g.AddComponent<T>();
}

AIRescueManager Person(string name, Vector3 position, bool walking) {
	var g = Make<Animator>(name, position).gameObject;
	if (walking) g.AddComponent<hoMove>();
	var person = g.AddComponent<AIRescueManager>();
	person.isMoving = walking;
	return person;
}

// A prefab sits outside the scene, so it is kept inactive.
GameObject Effect(string name) {
	var g = new GameObject(name);
	g.SetActive(false);
	g.AddComponent<ParticleSystem>();
	g.AddComponent<CFX_AutoDestructShuriken>();
	return g;
}

EnemyBulletScript Bullet(string name, bool parachute) {
	// Shots start 2 up and 10 behind the origin.
	var bullet = Make<EnemyBulletScript>(name, new Vector3(0, 2, -10));
	if (!parachute) bullet.gameObject.AddComponent<Rigidbody>();
	bullet.isParachute = parachute;
	bullet.damageValue = 10;
	bullet.PlayerHitEffect = playerHit;
	bullet.GroundHitEffect = groundHit;
	return bullet;
}

void Buy(int cost, int slot) {
	GameManager.instance.RequestToBuyPlayer(cost, slot);
	Console.WriteLine($"Buy slot {slot} for {cost}: coins {GameManager.instance.totalCoins}, PLAYERS {string.Join("#", GameManager.instance.PLAYERS)}");
}

// Steps frames at 50 a second; once a second of game time, prints the level's HUD.
void Run(float seconds) {
	// The count rounds to whole 20 ms frames, so Run(0.1f) is 5 frames and Run(1) is 50.
	for (int i = 0; i < (int)(seconds * 50 + 0.5f); i++) {
		if (player) dino.transform.position = player.transform.position;
		Host.Step(0.02f);
		// frames counts across all Run calls, so the HUD prints at every 50th frame overall, not
		// per call. It stops once the level object is destroyed and game tests false.
		if (++frames % 50 == 0 && game)
			Console.WriteLine($"[{frames / 50} s] cars {game.CarText.text} people {game.PersonText.text} buses {game.BusText.text} police {game.PoliceText.text} health {game.healthBar.fillAmount:F2} {fps.text}");
	}
}
