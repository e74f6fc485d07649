/*
 * Lazily finds an object of type T and caches it; when none exists it logs and returns null,
 * searching again on the next access.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
	protected static T instance;
	public static T GetInstance 
	{
		get 
		{
			if(instance == null) 
			{
				instance = FindObjectOfType(
					typeof(T)
				) as T;
				
				if(instance == null) 
				{
					Debug.Log("Nothing" + typeof(T).ToString());
	                return null;				
				}
			}
 			return instance;
		}
	}
}
