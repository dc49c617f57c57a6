/*
 * Tracks completion of a list of puzzles: Start gives each puzzle its list index and a reference
 * back here, puzzles report that index through puzzleFinished, and OnGUI prints one flag per
 * puzzle.
 */
using System.Collections.Generic;
using UnityEngine;

public class puzzleManager : MonoBehaviour {

	public List<puzzleBase> puzzleList;
	public List<bool> finishedPuzzles;

	// Use this for initialization
	void Start () {


		// One false flag per puzzle, replacing any serialized list, so later indexing by puzzle id
		// lines up.
		finishedPuzzles = new List<bool> (new bool[puzzleList.Count]);
		for (int i = 0;i < puzzleList.Count;i++)
		{
			puzzleList[i].manager = this;
			puzzleList[i].id =i;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnGUI () {
		
		GUILayout.BeginVertical();
		for (int i = 0; i<puzzleList.Count;i++)
		{
			GUILayout.Label("Puzzle [" + i + "]: " + finishedPuzzles[i]);
		}
		GUILayout.EndVertical();
	}

	public void puzzleFinished(int puzzleId)
	{
			finishedPuzzles [puzzleId] = true;
	}


}
