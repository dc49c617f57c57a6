/*
 * Extends puzzleBase with object, step and sequence lists; its new Start and Update hide the base
 * ones and are empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class simonPuzzle : puzzleBase {
	new void Start () {

	}

	public List<GameObject> objectList;
	public List<int> simonStepList;
	protected List<int> currentSecuence;
	public GameObject showSecuenceObject;
	
	// Update is called once per frame
	new void Update () {
	
	}

}
