/*
 * Instance finds an active T with FindObjectOfType on first read and caches it; while none exists
 * it logs an error and retries next read.
 */
using UnityEngine;

public class jInputSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance = null;
	
	public static T Instance
	{
		get{
			if(instance == null)
			{
				instance = (T)FindObjectOfType(typeof(T));
				
				if(instance == null)
				{
					Debug.LogError("Singleton Error!" + typeof(T) + "is nothing!!");
				}
			}
			
			return instance;
		}
	}
}
