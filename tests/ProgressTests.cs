using System.Linq;
using Steamworks;
using UnityEngine;
using Xunit;

// Issue 12: pickups, progress, achievements and credits, in the level and the credits that play builds.
[Collection("Game")]
public class ProgressTests
{
    /// <summary>A level with Steam running; saved settings first, as a player's earlier sessions left them.</summary>
    static gameManager Level(string name, System.Action<settings> saved = null)
    {
        World.StartAt(name, s => { SteamAPI.running = true; if (saved != null) saved(s); });
        return gameManager.instance;
    }

    static bool Stored(SteamManager.NameAchievements a) { return SteamUserStats.StoredAchievements.Contains(a.ToString()); }

    static settings SavedOnDisk()
    {
        Loader.currentSettings = null;
        return Loader.currentSettings;
    }

    /// <summary>A collectible as the level holds it: a trigger with its pick-up animation and particles.</summary>
    static collectibleController Collectible(int number, Vector3 position)
    {
        collectibleController c = null;
        Host.Build(() =>
        {
            GameObject particles = new GameObject("pickParticles");
            Host.MakeAsset(particles);
            GameObject go = new GameObject("collectible" + number);
            go.transform.position = position;
            go.AddComponent<SphereCollider>().isTrigger = true;
            go.AddComponent<Animator>();
            c = go.AddComponent<collectibleController>();
            c.collectibleNumber = number;
            c.particlesPicKUp = particles;
        });
        return c;
    }

    [Fact]
    public void HumanHeroPicksCollectibleWhichStaysPickedAcrossSessions()
    {
        gameManager gm = Level("LEVEL02", s => { for (int i = 0; i < 4; i++) s.collectibles[i] = true; });
        string folder = Application.persistentDataPath;
        collectibleController item = Collectible(7, gm.playerTwo.transform.position);

        // The broccoli, the computer's partner in one-player mode, leaves it.
        World.Frames(3);
        Assert.Equal(controllingMode.IA, gm.playerTwo.mode);
        Assert.False(Loader.currentSettings.collectibles[7]);

        // The onion, driven by the player, picks it: fifth of sixteen, the first tier.
        item.transform.position = gm.playerOne.transform.position + new Vector3(0f, 0.5f, 0f);
        World.Frames(2);
        Assert.True(item.GetComponent<Animator>().GetBool("pickUp"));
        Assert.True(SavedOnDisk().collectibles[7]);
        Assert.True(Stored(SteamManager.NameAchievements.ACH_APRENTTICE));
        Assert.False(Stored(SteamManager.NameAchievements.ACH_MASTER));

        // A later session: the menu shows it found and the level no longer holds it.
        Host.Reset();
        Application.persistentDataPath = folder;
        Loader.currentSettings = null;
        Scenes.Start();
        World.Until(() => Application.loadedLevelName == "menu");
        World.Frames(2);
        collectibleMenuController shown = Object.FindObjectsOfType<collectibleMenuController>().First(c => c.number == 7);
        Assert.Same(shown.imgOK, shown.GetComponent<Renderer>().material.mainTexture);
        Application.LoadLevel("LEVEL02");
        World.Frames(3);
        collectibleController again = Collectible(7, new Vector3(5f, 0.5f, 5f));
        World.Frames(1);
        Assert.False(again.gameObject.activeSelf);
    }

    [Fact]
    public void CollectibleCountsUnlockTheirTiersAndTheLastOneCompletesTheGame()
    {
        gameManager gm = Level("LEVEL02", s => { s.maxLevelOpen = 10; s.gameCompleted = true; for (int i = 0; i < 8; i++) s.collectibles[i] = true; });
        Vector3 at = gm.playerOne.transform.position + new Vector3(0f, 0.5f, 0f);
        // 9 of 16: more than half.
        Collectible(8, at);
        World.Frames(2);
        Assert.True(Stored(SteamManager.NameAchievements.ACH_MASTER));
        Assert.False(Stored(SteamManager.NameAchievements.ACH_WISEMAN));
        // 13 of 16: more than three quarters.
        for (int i = 9; i < 13; i++) { Collectible(i, at); World.Frames(2); }
        Assert.True(Stored(SteamManager.NameAchievements.ACH_WISEMAN));
        Assert.False(Stored(SteamManager.NameAchievements.ACH_COMPLETIONIST));
        // All sixteen with ten levels open and the game completed: 68 + 32 makes 100.
        for (int i = 13; i < 16; i++) { Collectible(i, at); World.Frames(2); }
        Assert.True(Stored(SteamManager.NameAchievements.ACH_VENERABLE));
        Assert.True(Stored(SteamManager.NameAchievements.ACH_COMPLETIONIST));
        Assert.True(SavedOnDisk().allCollectibles);
    }

    /// <summary>A life orb as the level holds it: the outer sphere, which homes in once touched, round the inner one,
    /// which heals.</summary>
    static lifeOrbOuterSphere LifeOrb(Vector3 position)
    {
        lifeOrbOuterSphere orb = null;
        Host.Build(() =>
        {
            GameObject particles = new GameObject("lifeParticles");
            Host.MakeAsset(particles);
            GameObject outer = new GameObject("lifeOrb");
            outer.transform.position = position;
            SphereCollider big = outer.AddComponent<SphereCollider>();
            big.isTrigger = true;
            big.radius = 3f;
            orb = outer.AddComponent<lifeOrbOuterSphere>();
            orb.speed = 4f;
            orb.particles = particles;
            GameObject inner = new GameObject("lifeIncreaser");
            inner.transform.parent = outer.transform;
            inner.transform.localPosition = Vector3.zero;
            inner.AddComponent<SphereCollider>().isTrigger = true;
            inner.AddComponent<lifeIncreaser>();
        });
        return orb;
    }

    [Fact]
    public void LifeOrbHomesInHealsWithinTotalLifeAndGoes()
    {
        gameManager gm = Level("LEVEL02");
        gm.levelStageInicio = 6;
        basePlayerController onion = gm.playerOne, broccoli = gm.playerTwo;
        onion.actualLife = 4;
        broccoli.actualLife = 4;

        // Touched by the onion at the edge of its outer sphere, it comes to him: half the stage, 3, is healed.
        lifeOrbOuterSphere orb = LifeOrb(onion.transform.position + new Vector3(3f, 0.5f, 0f));
        Assert.Equal(3, orb.lifeValue);
        World.Frames(10);
        Assert.True(orb.hitted);
        Assert.Same(onion.gameObject, orb.target);
        Assert.True(Vector3.Distance(orb.transform.position, onion.transform.position) < 3f);
        World.Until(() => orb == null, 120);
        Assert.Equal(7, onion.actualLife);
        // The computer's partner is not healed with him.
        Assert.Equal(4, broccoli.actualLife);

        // Near full life it heals only up to the total.
        onion.actualLife = 9;
        orb = LifeOrb(onion.transform.position + new Vector3(0f, 0.5f, 0f));
        World.Frames(2);
        Assert.True(orb == null);
        Assert.Equal(10, onion.actualLife);
    }

    /// <summary>An enemy of a kind in the level, killed by a hero (its death credits the killer).</summary>
    static void Kill(enemieType type, basePlayerController killer)
    {
        IABase enemy = null;
        Host.Build(() =>
        {
            GameObject go = new GameObject("enemy " + type);
            go.tag = "enemie";
            go.transform.position = new Vector3(20f, 0f, 20f);
            go.AddComponent<NavMeshAgent>();
            go.AddComponent<Animator>();
            enemy = go.AddComponent<IABase>();
            enemy.type = type;
            enemy.totalLife = enemy.actualLife = 1;
        });
        enemy.Die(killer.gameObject);
        Host.Frame();
    }

    [Fact]
    public void DefeatedEnemiesAreCountedAndRaiseTheHeroesAtTheLevelsCounts()
    {
        gameManager gm = Level("LEVEL05", s => s.defeatedARQUERO = 2);
        Kill(enemieType.PEPINO1, gm.playerOne);
        Assert.Equal(1, enemiesCount.enemiesKilled());
        Assert.Equal(1, Loader.currentSettings.defeatedPEPINO1);
        Assert.Equal(1, SteamUserStats.StoredStats["STAT_SOLIDERKILLED"]);
        Assert.Equal(1, gm.levelStageInicio);

        // The second kill in this level, by the computer's broccoli, raises both heroes to stage 5.
        Kill(enemieType.ARQUERO, gm.playerTwo);
        Assert.Contains("Enemigo tipo -> ARQUERO", Host.Log.Last(l => l.Contains("Enemigo tipo")));
        Assert.Equal(3, Loader.currentSettings.defeatedARQUERO);
        Assert.Equal(1, SteamUserStats.StoredStats["STAT_ARCHERKILLED"]);
        Assert.Equal(2, SteamUserStats.StoredStats["STAT_ENEMIESKILLED"]);
        Assert.Equal((5, 5, 5), (gm.levelStageInicio, gm.playerOne.level, gm.playerTwo.level));

        // A checkpoint keeps the level's count; going back to it forgets the kills since.
        ResetObjectManager.SaveState();
        for (int i = 0; i < 22; i++) Kill(enemieType.NABO, gm.playerOne);
        Assert.Equal(5, gm.levelStageInicio);
        ResetObjectManager.LoadState();
        Assert.Equal(2, enemiesCount.enemiesKilled());
        for (int i = 0; i < 23; i++) Kill(enemieType.ACORAZADO, gm.playerOne);
        Assert.Equal(6, gm.levelStageInicio);
        Assert.Equal(22, Loader.currentSettings.defeatedNABO);
        Assert.Equal(47, SteamUserStats.StoredStats["STAT_ENEMIESKILLED"]);

        // The shogun counts no kind but unlocks the achievement of the hero who beat him.
        Kill(enemieType.SHOGUN, gm.playerTwo);
        Assert.True(Stored(SteamManager.NameAchievements.ACH_LIBERATOR));
        Assert.False(Stored(SteamManager.NameAchievements.ACH_AVENGER));
        Assert.Equal(0, Loader.currentSettings.defeatedSHOGUN);
    }

    /// <summary>The last level's end: a trigger whose button, shown while a hero stands in it, sets off the credits
    /// loader linked to it.</summary>
    static creditsLoader EndOfTheGame(Vector3 at)
    {
        creditsLoader loader = null;
        Host.Build(() =>
        {
            GameObject end = new GameObject("endTrigger");
            end.transform.position = at;
            end.AddComponent<BoxCollider>().isTrigger = true;
            endTrigger trigger = end.AddComponent<endTrigger>();
            trigger.btn = new GameObject("btn");
            trigger.btn.SetActive(false);
            loader = new GameObject("creditsLoader").AddComponent<creditsLoader>();
            var link = new lvlManagerController.activationLink { source = end, stepNumber = 0 };
            link.targets.Add(loader);
            lvlManagerController.instance.activationLinks.Add(link);
        });
        return loader;
    }

    [Fact]
    public void LastLevelsEndUnlocksTheEndAchievementsSavesAndPlaysTheCreditsBackToTheMenu()
    {
        gameManager gm = Level("LEVEL10", s =>
        {
            PlayerPrefs.SetInt("numberPlayers", 2);
            s.maxLevelOpen = 10;
            for (int i = 0; i < 16; i++) s.collectibles[i] = true;
            for (int i = 0; i < 9; i++) s.playedinCOOP[i] = true;
        });
        EndOfTheGame(gm.playerTwo.transform.position);
        World.Frames(2);
        World.Press("F", 0);

        Assert.Equal("credits", Application.loadedLevelName);
        Assert.Equal(1, PlayerPrefs.GetInt("credits", 0));
        settings saved = SavedOnDisk();
        Assert.True(saved.gameCompleted && saved.playedinCOOP[9]);
        foreach (var a in new[] { SteamManager.NameAchievements.ACH_KYURINAGASARMY, SteamManager.NameAchievements.ACH_UNTOUCHABLE,
            SteamManager.NameAchievements.ACH_INMORTAL, SteamManager.NameAchievements.ACH_COMPLETIONIST, SteamManager.NameAchievements.ACH_BROSTOTHEEND })
            Assert.True(Stored(a), a.ToString());
        Assert.False(Stored(SteamManager.NameAchievements.ACH_IMAPRO));

        // The credits, straight after the game: the heroes walk in from the first marks and, past the trigger, the
        // music changes and the texts (in the saved language) show one after another, the last two together.
        GameObject onion = GameObject.Find("ONION");
        World.Frames(1);
        Assert.Equal(-10f, onion.transform.position.z, 1);
        triggerCredits music = Object.FindObjectOfType<triggerCredits>();
        creditsController credits = music.o.GetComponent<creditsController>();
        var shown = new System.Collections.Generic.List<string>();
        var texts = credits.texts;
        World.Until(() =>
        {
            string now = string.Join("+", texts.Where(t => t != null && t.gameObject.activeInHierarchy && t.color.a > 0f).Select(t => t.text));
            if (now != "" && (shown.Count == 0 || shown[shown.Count - 1] != now)) shown.Add(now);
            return credits == null;
        }, 60 * 30);
        Assert.Equal(new[] { "Créditos", "Hecho por todo el equipo", "¡Gracias por jugar!+Fin" }, shown);
        Assert.Equal((false, false, true), (music.voice.activeSelf, music.source1.activeSelf, music.source2.activeSelf));

        // At the end of the walk the heroes stop, the logos show and the menu loads.
        endCredits end = Object.FindObjectOfType<endCredits>();
        World.Until(() => end.show, 60 * 20);
        Assert.True(onion.GetComponent<Animator>().GetBool("stop") && end.brocoli.GetBool("stop"));
        Assert.True(end.logo1.activeSelf && end.legalText.activeSelf);
        World.Until(() => end.loadingPlane.activeSelf, 60 * 20);
        Assert.True(end.logo2.activeSelf && !end.logo1.activeSelf);
        World.Until(() => Application.loadedLevelName == "menu", 60 * 20);
    }

    [Fact]
    public void BothHeroesReachingTheEndOfTheCreditsLoadTheMenuOnTime()
    {
        World.StartAt("credits");
        endCredits end = Object.FindObjectOfType<endCredits>();
        // The broccoli has a collider too, as in a level, and enters the end's trigger beside the onion.
        GameObject.Find("BROCCOLI").AddComponent<BoxCollider>().center = new Vector3(0f, 1f, 0f);
        World.Until(() => end.show, 60 * 30);
        float entered = Time.time;
        Assert.Equal(entered + 10f, end.timeToExit, 2);
        World.Until(() => Application.loadedLevelName == "menu", 60 * 15);
        Assert.InRange(Time.time - entered, 14f, 14.1f);
    }

    [Fact]
    public void EndAchievementsNeedTheirFeatsAndCreditsFromTheMenuStartNearer()
    {
        // One player, PRO picked in the menu, hit once on the way: no untouchable, but every level now played in PRO.
        Level("menu", s => { for (int i = 0; i < 9; i++) s.playedinPRO[i] = true; });
        Loader.currentSettings.playingPRO = true;
        Application.LoadLevel("LEVEL10");
        World.Frames(5);
        gameManager gm = gameManager.instance;
        GameObject foe = new GameObject("foe");
        foe.transform.position = gm.playerOne.transform.position + Vector3.forward;
        gm.playerOne.damage(new damageStruct(foe, 1, Vector3.back));
        EndOfTheGame(gm.playerOne.transform.position);
        World.Frames(2);
        World.Press("Return", 0);
        Assert.Equal("credits", Application.loadedLevelName);
        Assert.False(Stored(SteamManager.NameAchievements.ACH_UNTOUCHABLE));
        Assert.True(Stored(SteamManager.NameAchievements.ACH_INMORTAL));
        Assert.True(Stored(SteamManager.NameAchievements.ACH_IMAPRO));
        Assert.False(Stored(SteamManager.NameAchievements.ACH_BROSTOTHEEND));
        Assert.False(Stored(SteamManager.NameAchievements.ACH_COMPLETIONIST));

        // Back in the menu (past its game-completed notice), the options' credits start the heroes at the second
        // marks, just before the texts' trigger.
        Application.LoadLevel("menu");
        World.Until(() => MenuFlujoManager.instance != null && !MenuFlujoManager.instance.isDesplazandose);
        foreach (string key in new[] { "Return", "Return", "DownArrow", "DownArrow", "Return", "UpArrow", "UpArrow", "Return" })
        {
            World.Until(() => !MenuFlujoManager.instance.isDesplazandose);
            World.Press(key, 20);
            if (Application.loadedLevelName == "credits") break;
        }
        Assert.Equal(0, PlayerPrefs.GetInt("credits", 1));
        Assert.InRange(GameObject.Find("ONION").transform.position.z, 0f, 1f);
        Assert.InRange(GameObject.Find("BROCCOLI").transform.position.z, 0f, 1f);
    }
}
