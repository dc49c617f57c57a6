/*
 * Keeps one copy alive across scene loads: later copies destroy themselves in Awake, and the
 * survivor detaches from any parent after each load.
 */
using UnityEngine;

public class jInputSingletonAttach : jInputSingleton<jInputSingletonAttach>
{	
	public void Awake()
	{	
		if (this != Instance)
		{
			Destroy(gameObject);
			return;
		}
		
		DontDestroyOnLoad(gameObject);
	}
	
	//UnLoadなしで、Level変わっても2重生成しないように・・・
	void OnLevelWasLoaded()
	{
		if( transform.parent != null )
		{
			transform.parent = null;
		}
	}
}
