/*
 * Builds a level from a comma-separated list of tile codes, spawning the Resources prefab named
 * after each code into a grid 15 columns wide.
 */
using UnityEngine;

public class LevelScript : MonoBehaviour {
	string[] level1StringArray;
	string level1String="6,9,6,6,6,6,6,6,6,6,6,6,6,6,6,8,0,0,0,0,0,0,6,0,0,6,0,0,0,6,6,6,0,0,0,0,0,6,0,0,0,0,0,0,6,6,6,0,2,13,0,0,6,0,0,0,0,0,6,6,6,0,0,1,4,0,0,6,6,0,0,3,4,0,6,6,0,0,0,0,0,0,6,0,0,5,2,1,0,6,6,0,0,0,0,0,0,6,0,0,0,6,0,0,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6,6";
	int[] level1=new int[120];
	void  Awake () {
		camera.transform.LookAt(Vector3.zero);
	}
	// Use this for initialization
	void   Start () {
		level1StringArray=level1String.Split(","[0]);
		for(int n=0;n<level1StringArray.Length;n++) {
			level1[n]=System.Convert.ToInt32(level1StringArray[n]);
			GameObject go=(GameObject)Instantiate(Resources.Load(level1StringArray[n]));
			// Column n%15 sets x from -7 to 7 and row n/15 steps z down from 3.5, so n=16 lands at
			// (-6,0,2.5).
			go.transform.position=new Vector3(-7+n%15,0,3.5f-Mathf.Floor(n/15));
		}
	}
	
	// Update is called once per frame
	void   Update () {
	}
}
