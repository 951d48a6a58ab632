// The world part of the game scene: the game root (tutorial, level, castle, waves, spawners), the
// level segments and what is in them (balloons, candy, kids, the charging creature, energy drinks),
// the castle themes, the camera target, the input handler and the game manager with its boss.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public static partial class MainScene
{
	/// <summary>
	/// BuildWorld reads ui.mainCamera, so that must be set before this runs.
	/// </summary>
	static void BuildWorld(UIManager ui)
	{
		// The game root, off until UIManager.StartGame turns it on. The castle is its own child:
		// it follows the hero, who is a child of the root.
		GameObject root = Kit.Obj("GameRoot", null, false);
		ui.gameRoot = root;
		// The Tutorial component is added disabled, on a root that is itself inactive.
		root.Add<Tutorial>().enabled = false;
		LevelGenerator level = root.Add<LevelGenerator>();
		WaveSpawner waves = root.Add<WaveSpawner>();
		GameObject castle = Kit.Obj("BouncyCastle", root.transform);
		castle.Add<BouncyCastle>();

		// Castle themes, one for each character; the castle's look follows the castle along.
		GameObject themes = Kit.Obj("Castle");
		// The themes live at the scene root, not under GameRoot. LockToTransform with axis (1, 0,
		// 0) ties them to the castle's x.
		ui.castleMaster = themes.Add<CastleMaster>();
		LockToTransform themesLock = themes.Add<LockToTransform>();
		themesLock.target = castle.transform;
		themesLock.lockAxis = new Vector3(1, 0, 0);
		// Seven theme children: a default and one per character name in the roster.
		foreach (string theme in new[] { "Default", "Jack", "Jill", "Cactus", "Pirate", "Astronaut", "Robot" })
		{
			Kit.Obj(theme, themes.transform).Add<MeshRenderer>();
		}

		// The camera follows this target, which follows the hero.
		GameObject cameraTarget = Kit.Obj("CameraTarget");
		cameraTarget.Add<TranslationTargetSimple>();
		ui.mainCamera.target = cameraTarget.transform;

		GameObject enviro = Kit.Obj("Environment");
		// The environment follows the camera target along x only, with the same axis mask as the
		// themes.
		LockToTransform enviroLock = enviro.Add<LockToTransform>();
		enviroLock.target = cameraTarget.transform;
		enviroLock.lockAxis = new Vector3(1, 0, 0);
		ui.enviroNode = enviro.transform;
		// The splat target is 1.5 units ahead along the camera's local z.
		ui.splatTarget = Kit.Obj("SplatTarget", ui.mainCamera.transform, new Vector3(0, 0, 1.5f)).transform;
		// The current character node sits at x = -6.
		ui.currentCharNode = Kit.Obj("CurrentCharNode", null, new Vector3(-6, 0, 0)).transform;
		ui.bestDistanceLine = Kit.Obj("BestDistanceLine");
		ui.bestDistanceLine.Add<TextMesh>().text = "Best";

		Kit.Obj("InputHandler").Add<InputHandler>();

		GameObject popEffect, candyShower, energyDrink, floatingBalloon, groundWave;
		GameObject kid, kidBig, kidPooled, kidTutorial, boss;
		// These are declared outside the using block so they stay in scope for the level wiring
		// after the prefab scope closes.
		GameObject blank, tutStart, tutKids, tutEnd, segBalloons, segCandy, segKids, segPlayground, segPool, segDrink, segCharger, rewardRow, rewardArch;
		using (Engine.MakingPrefabs())
		{
			popEffect = WorldEffect("BalloonPop", 0.5f);
			popEffect.Add<ParticleSystemAutoDestroy>();

			// A candy shower that follows the hero; each candy particle that ends is candy.
			candyShower = WorldEffect("CandyShower", 1f);
			// Each candy particle adds 1. The shower is destroyed after 2 seconds, and its
			// children go with it because unParentChildren is false.
			candyShower.Add<AddCoins>().amt = 1;
			candyShower.Add<TranslationTargetSimple>();
			Destroyer showerEnd = candyShower.Add<Destroyer>();
			showerEnd.lifetime = 2f;
			showerEnd.unParentChildren = false;

			energyDrink = Kit.Obj("EnergyDrink");
			energyDrink.Add<MeshRenderer>();
			FaceCamera drinkFace = energyDrink.Add<FaceCamera>();
			drinkFace.randomRotation = false;
			drinkFace.randomScale = false;
			drinkFace.pulseSpeed = 4f;
			drinkFace.pulseAmt = 0.1f;
			// The drink has no destruction effect. Its trigger calls "AddEnergy" with 1 by name.
			WorldTarget(energyDrink, null).triggerCallback.AddPersistentListener(ui, "AddEnergy", 1);

			floatingBalloon = WorldBalloon(null, Vector3.zero, popEffect);
			// WorldBalloon names it "Balloon", so it is renamed here. With a null parent it is a
			// root prefab.
			floatingBalloon.name = "FloatingBalloon";
			floatingBalloon.Add<Lifetime>().lifetime = 10f;
			// Spawned with a kid, it goes along with that kid.
			floatingBalloon.Add<Attachment>();

			// A ground wave rolls across the castle and bounces everyone on the floor in its way.
			groundWave = Kit.Obj("GroundWave");
			Kit.Obj("Ripple", groundWave.transform).Add<MeshRenderer>();
			// A splash mark stays where the wave rose, fades and goes when its animation ends.
			GameObject splash = Kit.Obj("Splash", groundWave.transform);
			// DetachTransform, Fader and LayerAnimation work on the same object, and the names
			// given to LayerAnimation match the two clips registered just above it.
			splash.Add<DetachTransform>();
			splash.Add<Projector>().farClipPlane = 3f;
			splash.Add<Fader>().fadeSpeed = 2.5f;
			Kit.Clips(splash, "Splash1:1.5", "Splash2:1.5").playAutomatically = false;
			splash.Add<LayerAnimation>().animationNames = new[] { "Splash1", "Splash2" };
			Shockwave wave = groundWave.Add<Shockwave>();
			// The ground wave moves in negative x for 3 seconds, is destroyed when done, and
			// bounces AIs; the charger's Shockwave does the opposite on each of these settings.
			wave.type = 1;
			wave.velocity = new Vector3(-10, 0, 0);
			wave.duration = 3f;
			wave.destroyOnCompletion = true;
			wave.bounceAIs = true;

			// The normal kid leaves when bounced and lasts 12 seconds. The big one stays when
			// bounced, is scaled 1.3 and also lasts 12. A lifetime of 0 adds no Lifetime.
			kid = WorldKid("Kid", true, 12f);
			kidBig = WorldKid("KidBig", false, 12f);
			kidBig.transform.localScale = Vector3.one * 1.3f;
			kidPooled = WorldKid("KidPooled", false, 0f);
			kidTutorial = WorldKid("KidTutorial", true, 0f);

			// The boss rides the castle for a while; when it goes, the boss status toggles back.
			boss = WorldKid("Boss", false, 0f);
			boss.transform.localScale = Vector3.one * 1.8f;
			// A bounce speed of 6 replaces WorldKid's 8. The Lifetime of 20 seconds, with
			// progressLevelOnDeath set, ends the boss's ride.
			boss.GetComponent<Player>().bounceSpeed = 6f;
			Lifetime bossTime = boss.Add<Lifetime>();
			bossTime.lifetime = 20f;
			bossTime.progressLevelOnDeath = true;
			LockToTransform bossLock = boss.Add<LockToTransform>();
			bossLock.target = castle.transform;
			bossLock.lockAxis = new Vector3(1, 0, 0);

			// Level segments: 20 wide, built from x -10 to 10.
			blank = WorldSegment("Blank");

			tutStart = WorldSegment("TutorialStart");
			// The first tutorial segment has a single kid at x = -2.
			WorldTutorialKid(tutStart.transform, new Vector3(-2, 0, 0), kidTutorial);

			tutKids = WorldSegment("TutorialKids");
			WorldTutorialKid(tutKids.transform, new Vector3(-5, 0, 0), kidTutorial);
			WorldTutorialKid(tutKids.transform, new Vector3(5, 0, 0), kidTutorial);

			tutEnd = WorldSegment("TutorialEnd");
			WorldTutorialKid(tutEnd.transform, new Vector3(-6, 0, 0), kidTutorial);
			WorldBalloon(tutEnd.transform, new Vector3(0, 1.8f, 0), popEffect);
			for (int i = 0; i < 4; i++)
			{
				// The candies fall at x = 3, 4.5, 6 and 7.5, at a height of 0.5.
				WorldCandy(tutEnd.transform, new Vector3(3 + i * 1.5f, 0.5f, 0), ui);
			}

			segBalloons = WorldSegment("Balloons");
			WorldBalloon(segBalloons.transform, new Vector3(-6, 1.6f, 0), popEffect);
			WorldBalloon(segBalloons.transform, new Vector3(0, 2.2f, 0), popEffect);
			WorldBalloon(segBalloons.transform, new Vector3(6, 1.8f, 0), popEffect);
			WorldCandy(segBalloons.transform, new Vector3(-3, 0.5f, 0), ui);
			WorldCandy(segBalloons.transform, new Vector3(3, 0.5f, 0), ui);

			segCandy = WorldSegment("CandyArc");
			for (int i = 0; i < 6; i++)
			{
				// The x values run from -7.5 to 7.5 in steps of 3. The height is 0.5 +
				// 1.5·sin(0.6i): i = 0 gives 0.5, and i = 2 gives about 1.9.
				WorldCandy(segCandy.transform, new Vector3(-7.5f + i * 3f, 0.5f + Mathf.Sin(i * 0.6f) * 1.5f, 0), ui);
			}

			segKids = WorldSegment("Kids");
			Spawner kids = WorldSpawner("KidSpawner", segKids.transform, new Vector3(0, 0, 0), kid, kidBig);
			kids.spawnOnStartOnly = true;
			kids.posVariation = new Vector3(5, 0, 0.5f);
			kids.initialTutorialSpawn = kidTutorial;
			// "Wave" matches the clip WorldKid registers on every kid.
			kids.spawnAnimation = "Wave";

			segPlayground = WorldSegment("Playground");
			Spawner playground = WorldSpawner("KidSpawner", segPlayground.transform, new Vector3(2, 0, 0), kid);
			playground.checkInterval = 2.5f;
			playground.doubleUpChance = 0.3f;
			playground.posVariation = new Vector3(4, 0, 0.5f);
			playground.animationSpeed = 1.5f;
			playground.rewardObject = candyShower;
			// The puff spawner keeps at most one entity at a time and shows its own puff at each
			// spawn.
			Spawner puffs = WorldSpawner("PuffSpawner", segPlayground.transform, new Vector3(-6, 0, 0), kid);
			puffs.maxEntities = 1;
			puffs.spawnEffect = WorldPuff(puffs.transform);

			segPool = WorldSegment("PoolKid");
			Spawner pool = WorldSpawner("KidSpawner", segPool.transform, new Vector3(0, 0, 0), kidPooled);
			pool.spawnOnStartOnly = true;
			pool.maxEntities = 1;
			// This segment spawns one pooled kid once, at start.
			pool.usePool = true;
			WorldCandy(segPool.transform, new Vector3(-5, 0.5f, 0), ui);
			WorldCandy(segPool.transform, new Vector3(5, 0.5f, 0), ui);

			segDrink = WorldSegment("EnergyDrink");
			// The drink floats 1 unit up, with one drink spawned once.
			Spawner drinks = WorldSpawner("EnergyDrinkSpawner", segDrink.transform, new Vector3(0, 1f, 0), energyDrink);
			drinks.spawnOnStartOnly = true;
			drinks.maxEntities = 1;
			drinks.energyDrink = true;
			WorldBalloon(segDrink.transform, new Vector3(-6, 1.8f, 0), popEffect);
			WorldBalloon(segDrink.transform, new Vector3(6, 1.8f, 0), popEffect);

			segCharger = WorldSegment("Charger");
			WorldCharger(segCharger.transform, new Vector3(-8, 0, 0));
			WorldCandy(segCharger.transform, new Vector3(4, 0.5f, 0), ui);

			rewardRow = WorldSegment("RewardCandyRow");
			for (int i = 0; i < 12; i++)
			{
				// x = -8.25 + 1.5i for i from 0 to 11 gives -8.25 to 8.25, centred in the 20-wide
				// segment.
				WorldCandy(rewardRow.transform, new Vector3(-8.25f + i * 1.5f, 0.5f, 0), ui);
			}
			rewardArch = WorldSegment("RewardBalloonArch");
			for (int i = 0; i < 5; i++)
			{
				float x = -8 + i * 4f;
				// x runs -8, -4, 0, 4 and 8, and the height is 2.4 - 0.015x². So x = ±8 gives
				// 1.44, ±4 gives 2.16 and 0 gives 2.4. Each candy sits 2 to the right, the last at
				// the segment edge, x = 10.
				WorldBalloon(rewardArch.transform, new Vector3(x, 2.4f - x * x * 0.015f, 0), popEffect);
				WorldCandy(rewardArch.transform, new Vector3(x + 2, 0.5f, 0), ui);
			}
		}

		// The blank segment is passed as a GameObject, while the other fields take the
		// LevelSegment component.
		level.blankSegment = blank;
		level.tutorialSegment1 = tutStart.GetComponent<LevelSegment>();
		level.tutorialSegment2 = tutEnd.GetComponent<LevelSegment>();
		level.tutorialSegments = Segments(tutKids);
		level.rewardSegments = Segments(rewardRow, rewardArch);
		level.rewardInterval = 200;
		level.tiers = new List<LevelGenerator.LevelTier>
		{
			new LevelGenerator.LevelTier { countMin = 2, countMax = 4, segments = Segments(segBalloons, segCandy, segKids) },
			new LevelGenerator.LevelTier { countMin = 3, countMax = 5, segments = Segments(segKids, segPlayground, segBalloons, segDrink) },
			new LevelGenerator.LevelTier { segments = Segments(segBalloons, segCandy, segKids, segPlayground, segPool, segDrink, segCharger) }
		};

		// On the castle, switched on wave by wave. What they spawn stays in the world (subObject off).
		Spawner groundWaves = WorldSpawner("GroundWaveSpawner", castle.transform, new Vector3(9, 0, 0), groundWave);
		groundWaves.maxEntities = 1;
		groundWaves.checkInterval = 7f;
		groundWaves.checkVariation = 1f;
		groundWaves.subObject = false;
		groundWaves.gameObject.SetActive(false);

		SpawnManager kidManager = Kit.Obj("KidSpawnManager", castle.transform, false).Add<SpawnManager>();
		kidManager.random = true;
		kidManager.spawnInterval = 2.5f;
		kidManager.doubleChance = 0.2f;
		// Both this manager and the walk-on spawner name the ground-wave spawner as their
		// preventionSpawner.
		kidManager.preventionSpawner = groundWaves;
		Spawner front = WorldSpawner("KidSpawnerFront", kidManager.transform, new Vector3(8, 0, 0), kid);
		front.posVariation = new Vector3(1, 0, 0.5f);
		// Big kids join this spawner's group after an unlockTime of 20, at most 3 of them.
		front.additionalPrefabs.Add(new Spawner.SpawnGroup { prefabs = new List<GameObject> { kidBig }, unlockTime = 20f, maxEntities = 3, doubleUpChance = 0.25f });
		// From round 2 a kid now and then comes with a balloon.
		front.attachments.Add(floatingBalloon);
		Spawner walkOn = WorldSpawner("KidSpawnerWalkOn", kidManager.transform, new Vector3(6, 0, 4), kid);
		walkOn.maxEntities = 1;
		walkOn.walkOn = true;
		walkOn.adjustWalkerTarget = true;
		walkOn.preventionSpawner = groundWaves;
		kidManager.spawners = new[] { front, walkOn };
		// The loop runs after both spawners are set up, so its values are the final ones for these
		// fields.
		foreach (Spawner s in kidManager.spawners)
		{
			s.checkInterval = 30f;
			s.subObject = false;
		}

		SpawnManager kidManager2 = Kit.Obj("KidSpawnManager2", castle.transform, false).Add<SpawnManager>();
		kidManager2.spawnInterval = 4f;
		// The order list is kid, kidBig, kid, and loopStart 1 points at kidBig, its second entry.
		Spawner ordered = WorldSpawner("KidSpawnerOrdered", kidManager2.transform, new Vector3(9, 0, -0.5f), kid, kidBig, kid);
		ordered.spawnInOrder = true;
		ordered.loopStart = 1;
		ordered.maxEntities = 3;
		// The arrival effect is a child of this spawner and starts inactive.
		ordered.customSpawnEffects.Add(WorldArrival(ordered.transform));
		Spawner back = WorldSpawner("KidSpawnerBack", kidManager2.transform, new Vector3(7, 0, 0.8f), kidBig);
		kidManager2.spawners = new[] { ordered, back };
		foreach (Spawner s in kidManager2.spawners)
		{
			s.checkInterval = 30f;
			s.subObject = false;
		}

		Spawner balloons = WorldSpawner("BalloonSpawner", castle.transform, new Vector3(9, 1.8f, 0), floatingBalloon);
		balloons.maxEntities = 3;
		balloons.checkInterval = 3f;
		balloons.doubleUpChance = 0.3f;
		balloons.posVariation = new Vector3(1, 0.5f, 0);
		balloons.subObject = false;
		// Balloons spawn only with requiresPlayer set, up to 3 at once, and the spawner starts
		// inactive.
		balloons.requiresPlayer = true;
		balloons.gameObject.SetActive(false);

		GameObject bossTimer = Kit.Obj("BossTimer", root.transform, false);
		Lifetime bossCountdown = bossTimer.Add<Lifetime>();
		// Under GameRoot and inactive, the timer has an 8-second Lifetime with
		// progressLevelOnDeath set.
		bossCountdown.lifetime = 8f;
		bossCountdown.progressLevelOnDeath = true;

		// The waves last 25, 25, 30 and 30 seconds, 110 in all. Every object they list was built
		// inactive.
		waves.waves = new List<WaveSpawner.Wave>
		{
			new WaveSpawner.Wave { duration = 25f, objects = new List<GameObject> { kidManager.gameObject, groundWaves.gameObject } },
			new WaveSpawner.Wave { duration = 25f, objects = new List<GameObject> { balloons.gameObject } },
			new WaveSpawner.Wave { duration = 30f, objects = new List<GameObject> { bossTimer } },
			new WaveSpawner.Wave { duration = 30f, objects = new List<GameObject> { kidManager2.gameObject } }
		};

		// Sound and the boss. Live from the start: the settings screen uses it in the menu.
		GameObject manager = Kit.Obj("GameManager");
		manager.Add<AudioSource>();
		GameManager gm = manager.Add<GameManager>();
		// The clips are 44100 Hz mono: 2205 samples last 0.05 seconds, 22050 last 0.5, and 4410
		// last 0.1.
		gm.clips = new[]
		{
			AudioClip.Create("uiCandyTick", 2205, 1, 44100, false),
			AudioClip.Create("uiCandyAwarded", 22050, 1, 44100, false),
			AudioClip.Create("uiPause", 4410, 1, 44100, false),
			AudioClip.Create("uiResume", 4410, 1, 44100, false)
		};
		gm.music = Kit.Obj("Music", manager.transform).Add<AudioSource>();
		gm.music.gameObject.Add<AudioConfig>();
		// 44100 × 90 samples in stereo gives a 90-second streamed clip. It is looped and starts
		// playing as soon as the scene is built.
		gm.music.clip = AudioClip.Create("Music", 44100 * 90, 2, 44100, true);
		gm.music.loop = true;
		gm.music.Play();
		gm.bossPrefab = boss;
	}

	/// <summary>
	/// Order is kept, one LevelSegment per object given.
	/// </summary>
	static List<LevelSegment> Segments(params GameObject[] segments)
	{
		List<LevelSegment> list = new List<LevelSegment>();
		foreach (GameObject s in segments)
		{
			list.Add(s.GetComponent<LevelSegment>());
		}
		return list;
	}

	static GameObject WorldSegment(string name)
	{
		GameObject segment = Kit.Obj(name);
		segment.Add<LevelSegment>();
		BoxCollider box = segment.Add<BoxCollider>();
		// The box spans x from -10 to 10, y from 0 to 10 and z from -2 to 2.
		box.center = new Vector3(0, 5, 0);
		box.size = new Vector3(20, 10, 4);
		Kit.Obj("Floor", segment.transform).Add<MeshRenderer>();
		// The segment's name, for the level designer only.
		GameObject label = Kit.Obj("Label", segment.transform);
		label.Add<TextMesh>().text = name;
		// The label carries EditorOnly.
		label.Add<EditorOnly>();
		return segment;
	}

	static Spawner WorldSpawner(string name, Transform parent, Vector3 position, params GameObject[] prefabs)
	{
		Spawner s = Kit.Obj(name, parent, position).Add<Spawner>();
		// The params array is copied into a new list. The two empty lists are created here, so
		// callers can Add to them, as the front spawner and the ordered spawner do.
		s.prefabs = new List<GameObject>(prefabs);
		s.additionalPrefabs = new List<Spawner.SpawnGroup>();
		s.customSpawnEffects = new List<GameObject>();
		return s;
	}

	/// <summary>A tutorial kid, waiting at its place in the segment.</summary>
	static void WorldTutorialKid(Transform segment, Vector3 position, GameObject kid)
	{
		Spawner s = WorldSpawner("KidSpawner", segment, position, kid);
		s.spawnOnStartOnly = true;
		// Each tutorial kid spawns once, at start, with at most one.
		s.maxEntities = 1;
	}

	/// <summary>A kid: pivot, body, a head that looks at the hero, a shadow on the floor.</summary>
	static GameObject WorldKid(string name, bool destroyOnBounce, float lifetime)
	{
		GameObject kid = Kit.Obj(name);
		// Wave is registered by name, and Bounce becomes the default clip without being registered
		// through Clips.
		Kit.Clips(kid, "Wave:1").clip = Kit.Clip("Bounce:0.7");
		Player p = kid.Add<Player>();
		p.isPlayer = false;
		p.destroyOnBounce = destroyOnBounce;
		p.bounceSpeed = 8f;
		p.pivotNode = Kit.Obj("Pivot", kid.transform).transform;
		Kit.Obj("Body", p.pivotNode).Add<SkinnedMeshRenderer>();
		GameObject head = Kit.Obj("Head", p.pivotNode, new Vector3(0, 1.2f, 0));
		// The kid's head looks at players through targetPlayers.
		head.Add<SimpleHeadLook>().targetPlayers = true;
		p.headNode = head.transform;
		WorldShadow(kid);
		// A lifetime of 0 or less adds no Lifetime component.
		if (lifetime > 0f)
		{
			kid.Add<Lifetime>().lifetime = lifetime;
		}
		return kid;
	}

	static void WorldShadow(GameObject owner)
	{
		GameObject shadow = Kit.Obj("Shadow", owner.transform, new Vector3(0, 0.02f, 0));
		// A black shadow at half alpha sits 0.02 above the floor; MaintainRotation pins it to that
		// height.
		shadow.Add<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Particles/Alpha Blended")) { color = new Color(0, 0, 0, 0.5f) };
		MaintainRotation keep = shadow.Add<MaintainRotation>();
		keep.lockHeight = true;
		keep.height = 0.02f;
	}

	/// <summary>The charging creature: it waits, glows, charges across the castle and lunges at the hero.</summary>
	static void WorldCharger(Transform parent, Vector3 position)
	{
		GameObject charger = Kit.Obj("Charger", parent, position);
		GameObject model = Kit.Obj("Model", charger.transform);
		model.Add<SkinnedMeshRenderer>();
		Animation anim = Kit.Clips(model, "metarig|Lunge:0.6", "metarig|PrepareToCharge:1");
		// Run becomes the default clip, next to the registered Lunge and PrepareToCharge clips,
		// and the animations play at 1.3× speed.
		anim.clip = Kit.Clip("metarig|Run:0.8");
		model.Add<AnimationSpeed>().animationSpeed = 1.3f;
		Shockwave creature = charger.Add<Shockwave>();
		// The charger moves in positive x at 12 for 2 seconds, charges on a frequency of 5 and
		// jumps within a radius of 4.5. It is not destroyed on completion and does not bounce AIs.
		creature.velocity = new Vector3(12, 0, 0);
		creature.duration = 2f;
		creature.chargeFrequency = 5f;
		creature.jumpRadius = 4.5f;
		creature.destroyOnCompletion = false;
		creature.bounceAIs = false;
		creature.anim = anim;
		creature.tackleNode = Kit.Obj("TackleNode", charger.transform, new Vector3(0.8f, 1f, 0)).transform;
		creature.glow = Kit.Obj("Glow", charger.transform).Add<MeshRenderer>();
		WorldShadow(charger);
	}

	static SideSlamTarget WorldTarget(GameObject go, GameObject destructionEffect)
	{
		SideSlamTarget t = go.Add<SideSlamTarget>();
		t.destructionEffect = destructionEffect;
		// Each target gets its own new UnityEvent, so the listeners added by callers are not
		// shared between targets.
		t.triggerCallback = new UnityEvent();
		return t;
	}

	static GameObject WorldBalloon(Transform parent, Vector3 position, GameObject popEffect)
	{
		GameObject balloon = Kit.Obj("Balloon", parent, position);
		balloon.Add<MeshRenderer>();
		// The balloon faces the camera, with a pulse speed of 2 and a pulse amount of 0.05.
		FaceCamera face = balloon.Add<FaceCamera>();
		face.randomRotation = false;
		face.pulseSpeed = 2f;
		face.pulseAmt = 0.05f;
		WorldTarget(balloon, popEffect);
		return balloon;
	}

	/// <summary>Candy to steal: a side-slam target that gives one candy.</summary>
	static void WorldCandy(Transform parent, Vector3 position, UIManager ui)
	{
		GameObject candy = Kit.Obj("Candy", parent, position);
		candy.Add<MeshRenderer>();
		// Candy has no destruction effect. Its trigger calls "AddCoins" with 1 by name.
		WorldTarget(candy, null).triggerCallback.AddPersistentListener(ui, "AddCoins", 1);
	}

	/// <summary>A one-shot particle effect that plays when it appears.</summary>
	static GameObject WorldEffect(string name, float duration)
	{
		ParticleSystem ps = Kit.Particles(name, null, duration);
		ParticleSystem.MainModule main = ps.main;
		main.loop = false;
		main.duration = duration;
		// The effect plays as soon as it is made active, and does not loop.
		main.playOnAwake = true;
		return ps.gameObject;
	}

	/// <summary>A spawner's puff: shown at each spawn, it turns itself off when done.</summary>
	static GameObject WorldPuff(Transform spawner)
	{
		GameObject puff = WorldEffect("SpawnPuff", 0.5f);
		puff.transform.SetParent(spawner, false);
		// The puff is moved under its spawner and starts inactive. With deactivate set,
		// ParticleSystemAutoDestroy is configured to switch it off rather than destroy it.
		puff.Add<ParticleSystemAutoDestroy>().deactivate = true;
		puff.SetActive(false);
		return puff;
	}

	/// <summary>A spawner's arrival effect: its "Anim" plays at a spawn, then it turns itself off.</summary>
	static GameObject WorldArrival(Transform spawner)
	{
		GameObject arrival = Kit.Obj("ArrivalEffect", spawner, false);
		arrival.Add<MeshRenderer>();
		Animation anim = arrival.Add<Animation>();
		anim.playAutomatically = false;
		// The Anim clip, 0.6 seconds long, is set as the default and does not play automatically.
		// DestroyAfterAnimation has disable set.
		anim.clip = Kit.Clip("Anim:0.6");
		arrival.Add<DestroyAfterAnimation>().disable = true;
		return arrival;
	}
}
