/*
 * Keeps spawning random segments to the right: whenever Player's x gets within 10 units of
 * rasstOtNachala, one prefab is placed dlinaTerra beyond curTerr and the threshold moves forward
 * by dlinaTerra.
 */
using UnityEngine;

public class ClowdSpawn : MonoBehaviour {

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
		if( playerPoz >= rasstOtNachala-10 && stroyLevel){
			stroyLevel = false;
			CreateSegment();
		}
	}
	
	void CreateSegment(){
		int t = Random.Range (0, TerrPrefab.Length);
		// Below y 5 segments sit at a fixed height of 5. Otherwise they sit at this spawner's y
		// plus 0, 1 or 2, because the integer Random.Range excludes its upper bound.
		if (transform.position.y < 5) {
			curTerr = (GameObject)Instantiate (TerrPrefab [t],new Vector3 (curTerr.transform.position.x+dlinaTerra, 5, 0), TerrPrefab [t].transform.rotation);
		} else {
			curTerr = (GameObject)Instantiate (TerrPrefab [t],new Vector3 (curTerr.transform.position.x+dlinaTerra, transform.position.y + Random.Range (0,3), 0
			                                                                       ), TerrPrefab [t].transform.rotation);
		}

		rasstOtNachala+= dlinaTerra;
		stroyLevel = true;
	}

}
