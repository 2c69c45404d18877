/*
 * Singleton, set in Awake, that serves the fixed integers 1 to 10 by index and count.
 */
using UnityEngine;

public class ListBank : MonoBehaviour {

public static ListBank Instance;

	int[] contents = new int[]{1,2,3,4,5,6,7,8,9,10};

	void Awake(){
		Instance = this;
	}

	public int getListContent(int index){
		return contents [index];
	}

	public int getListLength(){
		return contents.Length;
	}

}
