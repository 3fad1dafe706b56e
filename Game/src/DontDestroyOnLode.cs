/*
 * Marks its game object to survive scene loads, starting in Awake.
 */
using UnityEngine;

public class DontDestroyOnLode : MonoBehaviour {

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
	void Start () {
	
	}
	
	void Update () {
	
	}
}
