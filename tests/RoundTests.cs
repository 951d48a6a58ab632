/*
 * Tests of a round in play. Play seeds UnityEngine.Random with 7 and launches with the intro and
 * tutorial marked done, so segments and spawns repeat from run to run. It then presses Play and
 * waits out the slow-motion entrance. Tests then step time with wait commands or single
 * Engine.Frame calls. They reach castles and segments through small lookups under gameRoot and the
 * last level tier. They assert on spawners, LevelGenerator, Player, UIManager statics, PlayerPrefs
 * and the log. Hold freezes the hero so that only the hazards move.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class RoundTests
{
	/// <summary>Past the tutorial, Play pressed and the slow-motion entrance over; Random seeded so a run repeats.</summary>
	static Commands Play(params (string, object)[] saved)
	{
		// Seeding before the launch makes segment and spawn choices the same on every run. Tests
		// that count or order spawns depend on this.
		UnityEngine.Random.InitState(7);
		// Appended so every call skips the gender screen and the tutorial, whatever the caller
		// saves.
		Commands game = Fresh.Launch(saved.Concat(new (string, object)[] { ("shownIntro", 1), ("doneTutorial", 1) }).ToArray());
		game.Run("click Play");
		// 3.5 s outlasts the entrance; right after Play, ui.slowMoTime is above 3.
		game.Run("wait 3.5");
		return game;
	}

	/// <summary>Holds the hero still (on the floor the charger cannot catch it).</summary>
	static Player Hold(float height = 0f)
	{
		Player hero = Player.mainPlayer;
		// Stops the hero's own motion, so only forces from the game, or the test itself, move it.
		hero.motionEnabled = false;
		// Only y is changed; x is kept and z is forced to 0.
		hero.transform.position = new Vector3(hero.transform.position.x, height, 0);
		return hero;
	}

	static Spawner Castle(string name)
	{
		// Passing true includes inactive spawners, which some tests switch on. First throws if no
		// spawner has the name.
		return UIManager.main.gameRoot.GetComponentsInChildren<Spawner>(true).First(s => s.name == name);
	}

	static LevelGenerator Level
	{
		get { return UIManager.main.gameRoot.GetComponent<LevelGenerator>(); }
	}

	/// <summary>A copy of the level segment of that name, with its left edge at x.</summary>
	static GameObject Segment(string name, float x)
	{
		// Only the last tier is searched, so the name must exist there.
		LevelSegment prefab = Level.tiers.Last().segments.First(s => s.name == name);
		// The prefab is placed at x + 10, which puts its left edge at x. For example,
		// Segment("PoolKid", 60) puts the pivot at 70.
		return Object.Instantiate(prefab.gameObject, new Vector3(x + 10, 0, 0), Quaternion.identity);
	}

	[Fact]
	public void PlayStartsARoundWithTheHeroSlammingInFromThePreviewSpotAndRecording()
	{
		// Saving 40 coins lets the test show that candy from the round stays apart from them.
		Commands game = Fresh.Launch(("shownIntro", 1), ("doneTutorial", 1), ("numCoins", 40));
		UIManager ui = UIManager.main;
		Vector3 spot = ui.currentCharNode.position;
		Assert.Null(Player.mainPlayer);
		game.Run("click Play");
		Assert.True(ui.maleHeroAppearUI.activeSelf && ui.slowMoTime > 3f);

		Player hero = Player.mainPlayer;
		Assert.Same(ui.gameRoot.transform, hero.transform.parent);
		// The hero starts within 1 unit of the menu preview spot, moving right faster than 15 and
		// rising at bounceSpeed.
		Assert.True(Vector3.Distance(spot, hero.transform.position) < 1f && hero.velocity.x > 15f);
		Assert.Equal(hero.bounceSpeed, hero.velocity.y);
		Assert.True(ui.gameRoot.activeSelf && ui.gameUI.activeSelf && !ui.startUI.activeSelf && !ui.currentCharNode.gameObject.activeSelf);
		Assert.True(Tutorial.finished && !UIManager.isGameOver && UIManager.candyCountLocked);
		Assert.Equal(2, UIManager.state);
		// Play counts toward totalPlays at once, not when the round ends.
		Assert.Equal(1, PlayerPrefs.GetInt("totalPlays"));
		Assert.Equal(Moments.RecorderState.Recording, ui.gifRecorder.rec.State);

		// Candy picked up in the round counts only as session candy.
		ui.AddCoins(2);
		// The saved 40 is untouched, and the 2 go to SessionCoins only.
		Assert.Equal(40, UIManager.Coins);
		Assert.Equal(2, UIManager.SessionCoins);
	}

	[Fact]
	public void ATapSlamsTheHeroOntoKidsWithinReachAndTheTargetsOnItsWay()
	{
		// Quest 2 is saved so that progress from this one tap can be seen.
		Commands game = Play(("CurrentQuest", 2));
		game.Run("wait 1");
		Player hero = Player.mainPlayer;
		// A tutorial segment 40 units ahead supplies a kid, a balloon and candy, which are then
		// moved onto the hero.
		GameObject seg = Object.Instantiate(Level.tutorialSegment2.gameObject, hero.transform.position + Vector3.right * 40, Quaternion.identity);
		game.Run("wait 0.1");
		Player kid = seg.GetComponentInChildren<Player>();
		Transform balloon = seg.transform.Find("Balloon"), candy = seg.transform.Find("Candy");
		Vector3 at = hero.transform.position;
		// The kid stands on the floor 0.5 to the right, within reach; the balloon and candy sit
		// right on the hero.
		kid.transform.position = new Vector3(at.x + 0.5f, 0, 0);
		balloon.position = candy.position = at;
		// A copy of the kid is thrown into the air before the tap. Being airborne, it must survive
		// the slam that destroys the kid on the floor.
		Player thrown = Object.Instantiate(kid, kid.transform.position, Quaternion.identity);
		thrown.BouncePlayer(null, 1f, false, 0);
		int bounces = UIManager.SessionBounces, coins = UIManager.SessionCoins;
		game.Run("tap 400 300");
		Assert.True(hero.velocity.x > 3f);
		game.Run("wait 0.3");

		Assert.True(kid == null && balloon == null && candy == null && thrown != null);
		Assert.True(UIManager.SessionBounces > bounces && UIManager.SessionCoins > coins);
		Assert.NotEmpty(Object.FindObjectsOfType<DeathEffect>());
		Assert.Contains(Object.FindObjectsOfType<ParticleSystem>(), p => p.name == "BalloonPop(Clone)");
		Assert.True(Quest.CurrentProgress >= 1);
		// Progress gained in the round is not saved yet, so QuestProgress stays 0.
		Assert.Equal(0, PlayerPrefs.GetInt("QuestProgress"));
		Assert.Equal((1, 1), (UIManager.main.gameOverStats.taps, UIManager.main.gameOverStats.region2Taps));
	}

	[Fact]
	public void SegmentsAreLaidEndToEndAheadOfTheHeroByTierWithRewardsAndRetiredBehind()
	{
		Commands game = Play();
		Player hero = Player.mainPlayer;
		// Starts from the segments laid at launch, then records every new last segment over 240
		// frames.
		List<LevelSegment> made = new List<LevelSegment>(Level.currentSegments);
		var names = made.Select(s => s.name.Replace("(Clone)", "")).ToList();
		for (int i = 0; i < 240; i++)
		{
			if (i == 30)
			{
				// At frame 30 the hero and its targetX jump 500 to the right together. This forces
				// many segments to be laid and those behind to be retired.
				hero.transform.position += Vector3.right * 500;
				hero.targetX += 500;
			}
			Engine.Frame();
			LevelSegment last = Level.currentSegments.Last();
			if (!made.Contains(last))
			{
				made.Add(last);
				names.Add(last.name.Replace("(Clone)", ""));
			}
		}

		float x = hero.transform.position.x;
		// The first segment starts at x 0, and the last reaches more than 20 past the hero.
		Assert.Equal(0f, made[0].bounds.min.x, 3);
		Assert.True(made.Last().bounds.max.x > x + 20);
		for (int i = 1; i < made.Count; i++)
		{
			// Each segment starts where the previous one ends, to 3 decimals, so there are no gaps
			// or overlaps.
			Assert.Equal(made[i - 1].bounds.max.x, made[i].bounds.min.x, 3);
		}
		foreach (LevelSegment s in made)
		{
			// A segment is destroyed exactly when its right edge is 20 or more behind the hero,
			// and every live one is still in currentSegments.
			Assert.Equal(x < s.bounds.max.x + 20, s != null);
			Assert.Equal(s != null, Level.currentSegments.Contains(s));
		}
		// Names are matched by index because they were recorded as segments appeared; a destroyed
		// segment's name can no longer be read.
		var rewards = made.Where((s, i) => names[i].StartsWith("Reward")).Select(s => s.bounds.min.x).ToList();
		// In the seeded run exactly two reward segments appear, starting near 200 and near 400.
		Assert.Equal(2, rewards.Count);
		Assert.InRange(rewards[0], 200, 220);
		Assert.InRange(rewards[1], 400, 420);
		var plain = names.Where(n => !n.StartsWith("Reward")).ToList();
		// The first plain segments are easy ones. PoolKid and Charger never come among the first
		// five, and they do appear from the eighth on. From index 8, no name repeats its
		// neighbour.
		Assert.All(plain.Take(2), n => Assert.Contains(n, new[] { "Balloons", "CandyArc", "Kids" }));
		Assert.DoesNotContain(plain.Take(5), n => n == "PoolKid" || n == "Charger");
		Assert.Contains(plain.Skip(7), n => n == "PoolKid" || n == "Charger");
		for (int i = 8; i < names.Count; i++)
		{
			Assert.NotEqual(names[i - 1], names[i]);
		}
	}

	[Fact]
	public void SpawnersGoInOrderUpToTheirLimitWithEffectsAndAttachmentsFromRoundTwo()
	{
		Commands game = Play();
		Spawner ordered = Castle("KidSpawnerOrdered");
		// The single & runs all three Spawn calls even if one fails. A fourth call fails because
		// the limit is reached.
		Assert.True(ordered.Spawn() & ordered.Spawn() & ordered.Spawn());
		Assert.False(ordered.Spawn());
		Assert.Equal(new[] { "Kid(Clone)", "KidBig(Clone)", "Kid(Clone)" }, ordered.spawnedObjects.Select(g => g.name));
		Assert.True(ordered.customSpawnEffects[0].activeSelf);
		// A spawn appears at the spawner's position and switches on the first custom effect.
		Assert.Equal(ordered.transform.position, ordered.spawnedObjects[0].transform.position);
		// After the three are destroyed, the next two spawns continue with KidBig rather than
		// restarting. The order index outlives the objects, while their destroyed slots free room
		// under the limit.
		ordered.spawnedObjects.ForEach(g => Object.Destroy(g));
		game.Run("wait 0.1");
		ordered.Spawn();
		ordered.Spawn();
		Assert.Equal(new[] { "KidBig(Clone)", "Kid(Clone)" }, ordered.spawnedObjects.Where(g => g != null).Select(g => g.name));

		// Without the tutorial the front spawner's bigger group is unlocked at once.
		Spawner front = Castle("KidSpawnerFront");
		Assert.Empty(front.additionalPrefabs);
		// The front spawner allows three kids and has KidBig as its second prefab.
		Assert.Equal((3, "KidBig"), (front.maxEntities, front.prefabs[1].name));

		// Attachments come from round 2, one at a time, tied to the kid.
		front.attachmentChance = 1f;
		// In round 1, no balloon attaches even with chance 1.
		front.Spawn();
		Assert.DoesNotContain(Object.FindObjectsOfType<SideSlamTarget>(), t => t.name == "FloatingBalloon(Clone)");
		UIManager.SetRoundNumber(2);
		// From round 2, two spawns at chance 1 still give a single balloon.
		front.Spawn();
		front.Spawn();
		game.Run("wait 0.1");
		var balloons = Object.FindObjectsOfType<SideSlamTarget>().Where(t => t.name == "FloatingBalloon(Clone)").ToArray();
		Assert.Single(balloons);
		// Moving the second kid moves the balloon with it, to one decimal, so the balloon belongs
		// to that kid.
		front.spawnedObjects[1].transform.position += Vector3.right * 3;
		Assert.Equal(front.spawnedObjects[1].transform.position.x, balloons[0].transform.position.x, 1);
	}

	[Fact]
	public void SpawnManagersTakeTurnsAndWaitWhileTheGroundWaveIsOut()
	{
		Commands game = Play();
		Hold();
		Spawner ordered = Castle("KidSpawnerOrdered"), back = Castle("KidSpawnerBack");
		// The ordered spawner's parent is switched on so it competes with back.
		ordered.transform.parent.gameObject.SetActive(true);
		string turns = "";
		// Runs up to 40 s of 60 frames each and stops after four turns, recording which spawner
		// gained an object in each frame.
		for (int i = 0; i < 60 * 40 && turns.Length < 4; i++)
		{
			int count = ordered.SpawnedObjectCount, backCount = back.SpawnedObjectCount;
			Engine.Frame();
			turns += ordered.SpawnedObjectCount > count ? "o" : back.SpawnedObjectCount > backCount ? "b" : "";
			// back stays enabled only for the first two turns. "booo" means back spawns first,
			// ordered next, and ordered takes every turn once back is off.
			back.gameObject.SetActive(turns.Length < 2);
		}
		Assert.Equal("booo", turns);

		// No random spawn while a ground wave is out; a balloon double-up comes 0.35 s on.
		Spawner front = Castle("KidSpawnerFront"), walkOn = Castle("KidSpawnerWalkOn"), balloons = Castle("BalloonSpawner");
		balloons.gameObject.SetActive(true);
		// Objects already out are marked seen, so only new spawns count.
		HashSet<GameObject> seen = new HashSet<GameObject>(front.spawnedObjects.Concat(walkOn.spawnedObjects));
		List<float> times = new List<float>();
		int spawns = 0, waveSeen = 0;
		for (int i = 0; i < 60 * 40; i++)
		{
			// The wave is checked before the frame, so a spawn in that frame is judged against the
			// state it started in.
			bool waveOut = Castle("GroundWaveSpawner").spawnedObjects.Any(g => g != null);
			waveSeen += waveOut ? 1 : 0;
			Engine.Frame();
			int made = front.spawnedObjects.Concat(walkOn.spawnedObjects).Count(g => g != null && seen.Add(g));
			Assert.False(waveOut && made > 0);
			spawns += made;
			times.AddRange(balloons.spawnedObjects.Where(g => g != null && seen.Add(g)).Select(g => Time.time));
		}
		// At least three kid spawns and over 60 frames with a wave out mean that both sides of the
		// rule were exercised.
		Assert.True(spawns >= 3 && waveSeen > 60);
		float[] gaps = times.Zip(times.Skip(1), (a, b) => b - a).ToArray();
		Assert.Contains(gaps, g => g < 0.4f);
		// Every gap between balloon spawns is over 0.35 s, and either under 1 s (a double-up) or
		// over 3 s. At least one gap is under 0.4 s.
		Assert.All(gaps, g => Assert.True(g > 0.35f && (g < 1f || g > 3f)));
	}

	[Fact]
	public void WalkOnPooledAndEnergyDrinkSpawnersFollowTheirRules()
	{
		Commands game = Play();
		Spawner walkOn = Castle("KidSpawnerWalkOn");
		float x = walkOn.transform.position.x;
		Assert.True(walkOn.Spawn());
		Player kid = walkOn.spawnedObjects[0].GetComponent<Player>();
		// A walk-on kid starts with its Player disabled and a Walker attached. By 2.5 s the Walker
		// is gone, the Player is on, and the kid stands at the spawner's x.
		Assert.False(kid.enabled || kid.GetComponent<Walker>() == null);
		game.Run("wait 2.5");
		Assert.True(kid.enabled && kid.GetComponent<Walker>() == null);
		Assert.True(Vector3.Distance(kid.transform.position, new Vector3(x, kid.transform.position.y, 0)) < 0.01f);

		// A pooled kid given back (deactivated) is taken by the next pooled spawn.
		GameObject pool1 = Segment("PoolKid", 60);
		game.Run("wait 0.1");
		Player pooled = pool1.GetComponentInChildren<Player>();
		// Marked dead and deactivated, as when given back. The next PoolKid spawn reuses this same
		// object and clears dead.
		pooled.dead = true;
		pooled.gameObject.SetActive(false);
		GameObject pool2 = Segment("PoolKid", 80);
		game.Run("wait 0.1");
		Assert.Same(pooled, pool2.GetComponentInChildren<Player>());
		Assert.False(pooled.dead);

		// Drinks keep 40 apart, and none comes during energy mode; the first may stand anywhere.
		Spawner[] drinks = new[] { Segment("EnergyDrink", -10), Segment("EnergyDrink", 100), Segment("EnergyDrink", 120), Segment("EnergyDrink", 150) }.Select(s => s.GetComponentInChildren<Spawner>(true)).ToArray();
		game.Run("wait 0.1");
		Assert.Equal(new[] { true, true, false, true }, drinks.Select(d => d.gameObject.activeSelf));
		Assert.Equal(1, drinks[1].SpawnedObjectCount);
		// energyMode above 0 is energy mode, so a drink even far ahead stays off.
		Player.mainPlayer.energyMode = 5f;
		Spawner late = Segment("EnergyDrink", 300).GetComponentInChildren<Spawner>();
		game.Run("wait 0.1");
		Assert.False(late.gameObject.activeSelf);
	}

	[Fact]
	public void WavesNumberTheRoundsFillTheRoundBarAndMarkEveryThirdRound()
	{
		Commands game = Play();
		Hold();
		UIManager ui = UIManager.main;
		// Works out when round 1 began from the elapsed SessionTime.
		float start = Time.time - UIManager.SessionTime;
		Assert.Equal(1, UIManager.RoundNumber);
		Assert.Equal(0f, ui.roundProgressUI.fillAmount);
		Assert.True(Castle("KidSpawnerFront").isActiveAndEnabled && Castle("GroundWaveSpawner").isActiveAndEnabled);
		Assert.False(Castle("BalloonSpawner").isActiveAndEnabled);
		game.Run("wait 12.5");
		// Here the fill is SessionTime / 23 - 2/25. For example, a SessionTime of 12.5 gives
		// 0.5435 - 0.08 ≈ 0.46.
		Assert.Equal(UIManager.SessionTime / 23f - 2f / 25f, ui.roundProgressUI.fillAmount, 2);
		var starts = new List<(int round, float time, float fillBefore, bool checkpoint)>();
		while (UIManager.RoundNumber < 4)
		{
			float fill = ui.roundProgressUI.fillAmount;
			int round = UIManager.RoundNumber;
			Engine.Frame();
			if (UIManager.RoundNumber != round)
			{
				// At each round change, records the time, the fill just before it and whether the
				// checkpoint shows.
				starts.Add((UIManager.RoundNumber, Time.time, fill, ui.checkpointUI.activeSelf));
				Assert.Equal(round.ToString(), ui.lastRoundText.text);
				Assert.Equal(UIManager.RoundNumber.ToString(), ui.roundNumberText.text);
				Assert.Equal(0f, ui.roundProgressUI.fillAmount);
			}
		}
		// Of rounds 2, 3 and 4, only round 3 shows the checkpoint, and each round ends with the
		// bar full.
		Assert.Equal(new[] { false, true, false }, starts.Select(s => s.checkpoint));
		Assert.All(starts, s => Assert.Equal(1f, s.fillBefore));
		// Rounds 1 and 2 last 25 s, and round 3 lasts 30 s.
		Assert.Equal(25f, starts[0].time - start, 1);
		Assert.Equal(25f, starts[1].time - starts[0].time, 1);
		Assert.Equal(30f, starts[2].time - starts[1].time, 1);
		// By round 4 the balloon and back spawners are on, though they were off in round 1.
		Assert.True(Castle("BalloonSpawner").isActiveAndEnabled && Castle("KidSpawnerBack").isActiveAndEnabled);
	}

	[Fact]
	public void TheComboCountsBouncesPaysCandyOnEachNewTierAndClearsAfterFourSeconds()
	{
		Commands game = Play();
		ComboEffect combo = UIManager.main.comboEffect;
		int coins = UIManager.SessionCoins;
		// One score shows no combo. The second shows "2" and pays 1 candy, the third and fourth
		// pay nothing, and the fifth pays 3 more.
		UIManager.AddToScore(1);
		Assert.False(combo.countText.gameObject.activeSelf);
		UIManager.AddToScore(1);
		Assert.True(combo.countText.gameObject.activeSelf);
		Assert.Equal(("2", coins + 1), (combo.countText.text, UIManager.SessionCoins));
		UIManager.AddToScore(1);
		UIManager.AddToScore(1);
		Assert.Equal(coins + 1, UIManager.SessionCoins);
		UIManager.AddToScore(1);
		Assert.Equal(("5", coins + 4), (combo.countText.text, UIManager.SessionCoins));
		// After 4 s without scoring the combo clears, so the next pair again pays 1.
		game.Run("wait 4.1");
		Assert.False(combo.countText.gameObject.activeSelf);
		UIManager.AddToScore(1);
		UIManager.AddToScore(1);
		Assert.Equal(("2", coins + 5), (combo.countText.text, UIManager.SessionCoins));
	}

	[Fact]
	public void ThreeEnergyDrinksStartEnergyModeWhichEndsAfterItsDuration()
	{
		Commands game = Play();
		UIManager ui = UIManager.main;
		Player hero = Player.mainPlayer;
		GameObject drink = Level.tiers.Last().segments.First(s => s.name == "EnergyDrink").GetComponentInChildren<Spawner>(true).prefabs[0];
		// Triggering a copy of the drink prefab counts it without the hero touching it.
		Action drinkOne = () => Object.Instantiate(drink).GetComponent<SideSlamTarget>().Trigger();
		drinkOne();
		drinkOne();
		Assert.Equal(0f, hero.energyMode);
		drinkOne();
		// The third drink starts 10 s of energy mode.
		Assert.Equal(10f, hero.energyMode);
		GameObject effect = hero.energyDrinkEffect;
		Assert.True(effect.transform.parent == hero.transform && effect.GetComponent<ParticleSystem>().isPlaying);
		Assert.True(ui.energyDrinkActivationObjects[0].activeSelf);
		// The effect lasts past 9.8 s and is gone by 10.2 s.
		game.Run("wait 9.8");
		Assert.True(effect.activeSelf && ui.energyDrinkActivationObjects[0].activeSelf);
		game.Run("wait 0.4");
		Assert.False(effect.activeSelf || ui.energyDrinkActivationObjects[0].activeSelf);
		drinkOne();
		drinkOne();
		drinkOne();
		game.Run("wait 0.1");
		// A second energy mode reuses the same effect object rather than making a new one.
		Assert.Same(effect, hero.energyDrinkEffect);
		Assert.True(effect.activeSelf);
	}

	[Fact]
	public void TheBossTimerBringsTheBossWithARedReversedBarUntilTheBossLeaves()
	{
		Commands game = Play();
		Hold();
		UIManager ui = UIManager.main;
		UnityEngine.UI.Image bar = ui.levelProgress.GetComponent<UnityEngine.UI.Image>();
		GameObject timer = ui.gameRoot.transform.Find("BossTimer").gameObject;
		// Enabling BossTimer brings the boss at about 8 s: none at 7.9, one at 8.1, and the timer
		// object destroyed.
		timer.SetActive(true);
		game.Run("wait 7.9");
		Assert.Null(Player.boss);
		game.Run("wait 0.2");
		Assert.True(timer == null && UIManager.InBossBattle);
		Assert.Equal("Boss(Clone)", Player.boss.name);
		Assert.Equal(BouncyCastle.main.transform.position.x + 5, Player.boss.transform.position.x, 1);
		// During the fight the bar's maxValue is 5, red and full. Once the boss leaves it goes
		// back to 10, blue and empty.
		Assert.Equal((5f, new Color(0.85f, 0.1f, 0.1f), 1f), (ui.levelProgress.maxValue, bar.color, bar.fillAmount));
		game.Run("wait 20");
		Assert.True(Player.boss == null && !UIManager.InBossBattle);
		Assert.Equal((10f, new Color(0.5f, 0.5f, 0.95f), 0f), (ui.levelProgress.maxValue, bar.color, bar.fillAmount));
	}

	[Fact]
	public void TheChargerCatchesTheHeroInTheAirNamesItsKillerAndEndsTheRound()
	{
		Commands game = Play();
		game.Run("wait 1");
		// Held at height 2, in the air, where the charger can catch it.
		Player hero = Hold(2f);
		// A charger given a start delay waits it out where it stands.
		Level.tiers.Last().segments.First(s => s.name == "Charger").GetComponentInChildren<Shockwave>().initialDelay = 1f;
		GameObject seg = Segment("Charger", hero.transform.position.x + 4);
		Vector3 start = seg.transform.Find("Charger").position;
		game.Run("wait 1");
		// For the first second, the charger holds its start position.
		Assert.Equal(start, seg.transform.Find("Charger").position);
		game.Run("wait 7");
		Assert.True(hero.dead && UIManager.isGameOver && UIManager.main.continueUI.activeSelf);
		// The caught hero is parented to the charger's TackleNode.
		Assert.Same(seg.transform.Find("Charger/TackleNode"), hero.transform.parent);
		// The killer is logged as the segment object's name, a dot, then the killer's own name.
		Assert.Equal("Killed by: Charger(Clone).Charger", Debug.Lines.Last(l => l.StartsWith("Killed")));
	}

	[Fact]
	public void ALungeThatMissesIsACloseCallAndGroundWavesBounceWhoIsOnTheFloor()
	{
		// With quest 4 saved, the close call adds one to Quest.CurrentProgress.
		Commands game = Play(("CurrentQuest", 4));
		game.Run("wait 1");
		Player hero = Hold();
		Transform charger = Segment("Charger", hero.transform.position.x + 4).transform.Find("Charger");
		game.Run("wait 7");
		Assert.False(hero.dead || UIManager.isGameOver);
		// The lunge stops 0.7 past the castle's widthLimit.x.
		float wall = BouncyCastle.main.widthLimit.x + 0.7f;
		Assert.Equal(wall, charger.position.x, 3);
		Assert.True(UIManager.main.closeCallUI.gameObject.activeSelf);
		Assert.Contains(UIManager.main.closeCallUI.GetComponentInChildren<TextMesh>().text, UIManager.main.closeCallStrings);
		Assert.Equal(1, Quest.CurrentProgress);

		game.Run("wait 4");
		Assert.True(charger.position.x > wall + 5 && !UIManager.main.closeCallUI.gameObject.activeSelf);
		int bounces = UIManager.SessionBounces;
		// With the hero's velocity zeroed, a later ground wave throws it up at throwSpeed without
		// adding to SessionBounces.
		hero.velocity = Vector3.zero;
		game.Run("wait 12");
		Assert.Equal(hero.throwSpeed, hero.velocity.y);
		Assert.Equal(bounces, UIManager.SessionBounces);

		// A wave sweeps the same span for every player on the floor, not only the first it checks.
		Vector3 at = hero.transform.position + Vector3.right * 20;
		// A held kid stands 1.4 right of a fresh wave. One frame later it too has throwSpeed.
		Player kid = Object.Instantiate(Castle("KidSpawnerBack").prefabs[0], at + Vector3.right * 1.4f, Quaternion.identity).GetComponent<Player>();
		kid.motionEnabled = false;
		Object.Instantiate(Castle("GroundWaveSpawner").prefabs[0], at, Quaternion.identity);
		Engine.Frame();
		Assert.Equal(kid.throwSpeed, kid.velocity.y);
	}

	[Fact]
	public void TheCastleDeflatesDuringTheRoundAndEndsItWhenFlat()
	{
		Commands game = Play();
		game.Run("wait 10");
		UIManager ui = UIManager.main;
		// After 10 s of the round, about 10% of the air is gone, and the meter shows what remains.
		Assert.InRange(BouncyCastle.main.deflationAmt, 0.09f, 0.11f);
		Assert.Equal((1 - BouncyCastle.main.deflationAmt) * ui.inflationMeter.maxValue, ui.inflationMeter.Value, 3);
		// Forced almost flat, the castle reaches exactly 1 within 1.1 s, and the round ends.
		BouncyCastle.main.deflationAmt = 0.99f;
		game.Run("wait 1.1");
		Assert.Equal((1f, 0f), (BouncyCastle.main.deflationAmt, ui.inflationMeter.Value));
		Assert.True(UIManager.isGameOver && ui.continueUI.activeSelf);
		// Spawners refuse to spawn once the game is over.
		Assert.False(Castle("KidSpawnerFront").Spawn());
		game.Run("click NoThanks");
		game.Run("wait 3");
		// After NoThanks and 3 s, the hero has come to a stop.
		Assert.True(GameOverScreen.playerHasStopped && Player.mainPlayer.velocity.x == 0f);
	}

	[Fact]
	public void QuestsCountTheirEventSaveMultiPlayProgressAndCoolDownForAnHourWhenDone()
	{
		// Cleared so only this test's notification is checked.
		Assets.SimpleAndroidNotifications.NotificationManager.Scheduled.Clear();
		// Quest 3 with 7 saved, and notifications allowed by SettingNotificationsDisabled 0.
		Commands game = Play(("CurrentQuest", 3), ("QuestProgress", 7), ("SettingNotificationsDisabled", 0));
		Quest quest = Quest.main;
		Assert.Equal("Steal 20 candy", quest.text.text);
		Assert.Equal("7/20", quest.countText.text);
		// A balloon pop does not count for this quest. A candy steal is saved at once, taking
		// progress from 7 to 8.
		Quest.CheckQuest(Quest.QuestEvent.PopBalloon);
		Quest.CheckQuest(Quest.QuestEvent.StealCandy);
		Assert.Equal(8, PlayerPrefs.GetInt("QuestProgress"));
		// Fourteen more steals go past the 20 needed, which completes the quest.
		for (int i = 0; i < 14; i++)
		{
			Quest.CheckQuest(Quest.QuestEvent.StealCandy);
		}
		Assert.True(Quest.CompletedQuest);
		// Completion pays 50 and moves to quest 4 with progress 0. It also saves nextQuestTime, an
		// hour on, as a DateTime.ToBinary value in a string, and schedules notification 1 an hour
		// out.
		Assert.Equal(50, quest.lastQuestReward);
		Assert.Equal((4, 0), (PlayerPrefs.GetInt("CurrentQuest"), PlayerPrefs.GetInt("QuestProgress")));
		DateTime next = DateTime.FromBinary(long.Parse(PlayerPrefs.GetString("nextQuestTime")));
		Assert.InRange((next - DateTime.Now).TotalMinutes, 59, 60);
		Assert.Contains(Assets.SimpleAndroidNotifications.NotificationManager.Scheduled, n => n.Id == 1 && n.Delay == TimeSpan.FromHours(1));

		// Within the hour the next quest stays hidden.
		Play(("CurrentQuest", 4), ("nextQuestTime", next.ToBinary().ToString()));
		Assert.False(UIManager.main.questUI.gameObject.activeSelf);
	}

	[Fact]
	public void TheTutorialStepsOnWithEachSlammedKidThenStartsTheRoundWithItsQuest()
	{
		Commands game = Fresh.Launch(("shownIntro", 1));
		UIManager ui = UIManager.main;
		game.Run("click Play");
		Assert.Null(Player.mainPlayer);
		game.Run("wait 3.5");
		Player hero = Player.mainPlayer;
		Assert.True(ui.gameRoot.GetComponent<Tutorial>().enabled && !Tutorial.finished);
		Assert.False(ui.questUI.gameObject.activeSelf || ui.bestDistanceLine.activeSelf || !ui.tapUI.gameObject.activeSelf);
		// The tutorial lays only its start and kids segments.
		Assert.Equal(new[] { "TutorialStart(Clone)", "TutorialKids(Clone)" }, Level.currentSegments.Select(s => s.name));
		Func<Player[]> kids = () => Player.all.Where(p => !p.isPlayer).ToArray();
		foreach (Player kid in kids())
		{
			kid.BouncePlayer(hero, 1f, true, 1);
		}
		Assert.Equal(3, Tutorial.State);
		game.Run("wait 8");
		// Until the tutorial ends, RoundNumber is -1 and the castle does not deflate.
		Assert.Equal((-1, 0f), (UIManager.RoundNumber, BouncyCastle.main.deflationAmt));
		Assert.Contains(Level.currentSegments, s => s.name == "TutorialEnd(Clone)");
		// One more slammed kid at the end finishes the tutorial and starts round 1.
		kids().First().BouncePlayer(hero, 1f, true, 1);

		Assert.True(Tutorial.finished && !ui.tapUI.gameObject.activeSelf);
		// Distance is measured from the hero's x at this moment.
		Assert.Equal(hero.transform.position.x, ui.referenceDistance);
		Assert.True(ui.questUI.gameObject.activeSelf && ui.questUI.transform.Find("Backing").gameObject.activeSelf);
		game.Run("wait 0.1");
		Assert.Equal("0/3", ui.questUI.countText.text);
		Assert.Equal(1, UIManager.RoundNumber);
		// Unlike a round started without the tutorial, the front spawner has one additional prefab
		// here.
		Assert.Single(Castle("KidSpawnerFront").additionalPrefabs);
		game.Run("wait 1");
		Assert.True(BouncyCastle.main.deflationAmt > 0f);
	}

	[Fact]
	public void PauseStopsTheRoundUntilResumedAndSlowMotionEasesBack()
	{
		Commands game = Play();
		game.Run("wait 1");
		UIManager ui = UIManager.main;
		Player hero = Player.mainPlayer;
		// While playing, the Pause toggle is on. Turning it off pauses: timeScale goes to 0, the
		// menu shows and the GIF recorder pauses.
		game.Run("toggle Pause off");
		Assert.True(Time.timeScale == 0f && ui.pauseMenu.activeSelf);
		Assert.Equal(Moments.RecorderState.Paused, ui.gifRecorder.rec.State);
		Vector3 at = hero.transform.position;
		// Taps while paused neither move the hero nor count as taps.
		game.Run("tap 400 300");
		game.Run("wait 1");
		Assert.Equal(at, hero.transform.position);
		Assert.Equal(0, ui.gameOverStats.taps);
		game.Run("click Resume");
		Assert.True(Time.timeScale == 1f && ui.pauseButton.isOn && !ui.pauseMenu.activeSelf);
		Assert.Equal(Moments.RecorderState.Recording, ui.gifRecorder.rec.State);
		// Turning the toggle back on resumes, just as Resume does.
		game.Run("toggle Pause off");
		game.Run("toggle Pause on");
		Assert.Equal(1f, Time.timeScale);

		// Back to the menu: the scene opens in slow motion that eases back.
		game.Run("toggle Pause off");
		game.Run("click Menu");
		game.Run("wait 0.4");
		// Going back to the menu starts at 0.15 to 0.2 speed at 0.4 s, and is back to 1 by 1.1 s.
		Assert.InRange(Time.timeScale, 0.15f, 0.2f);
		game.Run("wait 0.7");
		Assert.Equal(1f, Time.timeScale);

		// The slow-motion setting: a quarter speed is the normal speed.
		game = Play(("slowMoMode", 1));
		game.Run("wait 2");
		Assert.Equal(0.25f, Time.timeScale);
	}

	[Fact]
	public void DistanceFpsAndTheLogShowOnScreenAndTheLogIsKeptInItsFile()
	{
		Commands game = Play();
		game.Run("wait 3");
		UIManager ui = UIManager.main;
		// Distance is the hero's x minus referenceDistance. It is shown as whole metres with a
		// smaller "m" and may lag up to 2 behind.
		int dist = (int)(Player.mainPlayer.transform.position.x - ui.referenceDistance);
		Assert.Matches(@"^\d+<size=20>m</size>$", ui.gameOverScore.text);
		Assert.InRange(int.Parse(ui.gameOverScore.text.Split('<')[0]), dist - 2, dist);
		// The FPS label reads 60.00 while targetFrameRate is set to 250.
		Assert.Equal("60.00", Commands.Find<UnityEngine.UI.Text>("FPS").text);
		Assert.Equal(250, Application.targetFrameRate);

		// SetKiller on the first child of the first segment writes one line to the on-screen Log
		// and to log.txt. That file starts with Init, and each line ends with "\n".
		UIManager.SetKiller(Level.currentSegments[0].transform.GetChild(0).gameObject);
		string line = "Killed by: " + Level.currentSegments[0].name + ".Floor";
		Assert.EndsWith("\n" + line, Commands.Find<UnityEngine.UI.Text>("Log").text);
		string file = File.ReadAllText(Path.Combine(Application.persistentDataPath, "log.txt"));
		Assert.StartsWith("Init\n", file);
		Assert.EndsWith(line + "\n", file);
	}
}
