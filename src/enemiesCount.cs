/*
 * Records every enemy defeat in static lists shared by the whole game. add bumps the saved
 * per-type counter and reports Steam stats or achievements. It then appends the death to an
 * all-time list and a current-level list and checks the level triggers. The level list can be
 * snapshotted at a checkpoint and restored from it, and the triggers count only that list, so
 * restoring also rewinds trigger progress. resetLists empties all three lists.
 */
using UnityEngine;
using System.Collections.Generic;

public class enemiesCount : MonoBehaviour
{
	/// <summary>
	/// Describes one defeat: the enemy type, the player credited and the controlling mode.
	/// </summary>
	public struct infoMuerte{
		public enemieType type;
		public playerNumber jugador;
		public controllingMode mode;
	};

	static List<infoMuerte> enemigosEliminados = new List<infoMuerte>();
	static List<infoMuerte> enemigosEliminadosLvl = new List<infoMuerte>();
	/// <summary>
	/// Snapshot of the level list taken by guardaEnemigosCheckPoint; resetToCheckpoint copies it
	/// back.
	/// </summary>
	static List<infoMuerte> enemigosEliminadosLvlCheckPoint = new List<infoMuerte>();

	public static void add(enemieType _type, playerNumber _jugador, controllingMode _mode)
	{
		infoMuerte info = new infoMuerte();
		info.type = _type;
		info.mode = _mode;
		info.jugador = _jugador;
		add(info);
	}

	public static void add (infoMuerte info)
	{
		switch (info.type) {
		case enemieType.ACORAZADO:
			Loader.currentSettings.defeatedACORAZADO++;
			SteamManager.SetStat (SteamManager.NameStats.STAT_ARMOREDKILLED);
			break;
		case enemieType.ARQUERO:
			Loader.currentSettings.defeatedARQUERO++;
			SteamManager.SetStat (SteamManager.NameStats.STAT_ARCHERKILLED);
			break;
		case enemieType.CHILI:
			Loader.currentSettings.defeatedCHILI++;
			SteamManager.SetStat (SteamManager.NameStats.STAT_MONSTERKILLED);
			break;
		case enemieType.NABO:
			Loader.currentSettings.defeatedNABO++;
			SteamManager.SetStat (SteamManager.NameStats.STAT_NINJAKILLED);
			break;
		case enemieType.PEPINO1:
			Loader.currentSettings.defeatedPEPINO1++;
			SteamManager.SetStat (SteamManager.NameStats.STAT_SOLIDERKILLED);
			break;
		case enemieType.SHOGUN:
			// SHOGUN has no counter; the achievement depends on which player landed the kill.
			if (info.jugador == playerNumber.PLAYER_TWO) {
				SteamManager.UnlockAchievement (SteamManager.NameAchievements.ACH_LIBERATOR);
			}
			if (info.jugador == playerNumber.PLAYER_ONE) {
				SteamManager.UnlockAchievement (SteamManager.NameAchievements.ACH_AVENGER);
			}
			break;
		}

		// Reported for every defeat, whatever its type.
		SteamManager.SetStat(SteamManager.NameStats.STAT_ENEMIESKILLED);

		enemigosEliminados.Add (info);
		enemigosEliminadosLvl.Add (info);

		checkNivelTrigger ();
	}

	public static void guardaEnemigosCheckPoint()
	{
		enemigosEliminadosLvlCheckPoint.Clear ();
		// A fresh copy, so later kills added to the level list do not change the snapshot.
		enemigosEliminadosLvlCheckPoint = new List<infoMuerte>(enemigosEliminadosLvl);
	}

	public static void resetToCheckpoint()
	{
		enemigosEliminadosLvl.Clear ();
		// Copies rather than shares the snapshot, so restoring twice from the same checkpoint
		// gives the same list.
		enemigosEliminadosLvl = new List<infoMuerte> (enemigosEliminadosLvlCheckPoint);
	}



	private static void checkNivelTrigger(){
		// Indexing the last entry works because add appends before calling this.
		Debug.Log ("Enemigo tipo -> " + enemigosEliminadosLvl [enemigosEliminadosLvl.Count - 1].type);
		Debug.Log ("Numero enemigo -> " + enemigosEliminadosLvl.Count);

		// Count triggers use equality, so each fires when the level list reaches that exact size.
		// For example, the fifth kill in LEVEL01 calls subirDeNivel(1).
		if (enemigosEliminadosLvl.Count == 5 && Application.loadedLevelName == "LEVEL01") {
			gameManager.subirDeNivel(1);
		}

		if (enemigosEliminadosLvl.Count == 50 && Application.loadedLevelName == "LEVEL01") {
			gameManager.subirDeNivel (2);
		}
		
        if (enemigosEliminadosLvl.FindAll( item => (item.type == enemieType.NABO)).Count == 1 && Application.loadedLevelName == "LEVEL04")
        {
            gameManager.subirDeNivel(4);
        }

		if (enemigosEliminadosLvl.Count == 2 && Application.loadedLevelName == "LEVEL05") {
			gameManager.subirDeNivel(5);
		}

		if (enemigosEliminadosLvl.Count == 25 && Application.loadedLevelName == "LEVEL05") {
			gameManager.subirDeNivel(6);
		}

		if (enemigosEliminadosLvl.FindAll (item => (item.type == enemieType.CHILI)).Count == 1 && Application.loadedLevelName == "LEVEL07") {
			gameManager.subirDeNivel (8);
		}

		if (enemigosEliminadosLvl.Count == 1 && Application.loadedLevelName == "LEVEL10") {
			gameManager.subirDeNivel (10);
		}
		
	}

	public static int enemiesKilled(){
		return enemigosEliminadosLvl != null ? enemigosEliminadosLvl.Count : 0;
	}

	private static void checkLogros()
	{
	}


	public static void leerDeMemoria()
	{

	}

	public static void volcarEnMemoria()
	{

	}

	public static void resetLists(){
		enemigosEliminados.Clear();
		enemigosEliminadosLvl.Clear();
		enemigosEliminadosLvlCheckPoint.Clear();
	}

    
}
