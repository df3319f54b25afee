/*
 * Spawns a weighted random pickup dlinaTerra to the right of the last one whenever Player's x
 * passes rasstOtNachala, then moves the threshold forward by dlinaTerra.
 */
using UnityEngine;

public class ObjectSpawn : MonoBehaviour {

	public GameObject[] TerrPrefab;
	public Transform Player;
	public GameObject curTerr ;
	private GameObject old;
	public float playerPoz;
	public float dlinaTerra;
	public float rasstOtNachala;
	private int w;

	public bool stroyLevel = true;
	void Start () {
		
	}
	
	void Update () {
		playerPoz = Player.position.x;
		if( playerPoz >=rasstOtNachala  && stroyLevel){
			stroyLevel = false;
			CreateSegment();
		}
	}
	
	void CreateSegment(){
		// Rolls 0 to 99: 0–19 picks prefab 0, 1 or 2 (20%), 20–79 prefab 3 (60%), 80–89 prefab 4
		// and 90–99 prefab 5 (10% each). At least six prefabs are needed. The height offset is -2,
		// -1 or 0.
		int a = Random.Range (0, 100);
		if (a>= 0 && a < 20) {
			w = Random.Range (0,3);}
		else if(a>= 20 && a < 80){
			w = 3;}
		else if(a>= 80 && a < 90){
			w = 4;}
		else{
			w = 5;}
		curTerr = (GameObject)Instantiate (TerrPrefab [w],new Vector3 (curTerr.transform.position.x+dlinaTerra, transform.position.y + Random.Range (-2,1), 
		                                                                       0
		                                                                      ), TerrPrefab [w].transform.rotation);
		rasstOtNachala +=  dlinaTerra;
		stroyLevel = true;
	}
}
