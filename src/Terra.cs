/*
 * Spawns random ground segments at y 0, each dlinaTerra past the last one, once Player's x passes
 * rasstOtNachala + 1. The threshold then moves forward by dlinaTerra.
 */
using UnityEngine;

public class Terra : MonoBehaviour {

	public GameObject[] TerrPrefab;
	public Transform Player;
	public GameObject curTerr ;
	private GameObject old;
	public float playerPoz;
	public float dlinaTerra;
	public float rasstOtNachala = 25;
	public bool stroyLevel = true;
	
	void Start () {
	
	}
	
	void Update () {
		playerPoz = Player.position.x;
		// The spawn fires one unit after the threshold, not before it.
		if( playerPoz >= rasstOtNachala+1 && stroyLevel){
			stroyLevel = false;
			CreateSegment();



		}
	}
	
	void CreateSegment(){
		int t = Random.Range (0, TerrPrefab.Length);
		curTerr = (GameObject)Instantiate (TerrPrefab [t],new Vector3 (curTerr.transform.position.x+dlinaTerra, 0, 0), TerrPrefab [t].transform.rotation);
		rasstOtNachala +=  dlinaTerra;
		stroyLevel = true;
	}

}
