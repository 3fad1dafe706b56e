/*
 * A MonoBehaviour whose Start and static method do nothing, plus Helper, whose Add logs and
 * returns true.
 */
using UnityEngine;
public class Texts : MonoBehaviour{
	public Texts(){}

    static event MyDelegate myEvent;  

    static private void MyAdd(int a,int b,System.Action<bool> myDele){ 
		
	}  
	
	void Start () {

	}

}
internal class Helper{
	public bool Add(){
		Debug.Log ("a<b");
		return true;
	}
}
