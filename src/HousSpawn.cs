/*
 * Spawns a random prefab at y 0 once Player's x is within 40 units of the newest segment. The
 * spacing comes from the prefDist entry of the chosen prefab.
 */
using UnityEngine;

public class HousSpawn : MonoBehaviour {

	public GameObject[] TerrPrefab;
	public float[] prefDist;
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
		if( playerPoz >= rasstOtNachala-40 && stroyLevel){
			stroyLevel = false;
			CreateSegment();
		}
	}
	
	void CreateSegment(){
		int t = Random.Range (0, TerrPrefab.Length);
			curTerr = (GameObject)Instantiate (TerrPrefab [t],new Vector3 (curTerr.transform.position.x+prefDist[t], 0, 0), TerrPrefab [t].transform.rotation);
		// rasstOtNachala tracks the newest segment's x rather than adding a length. prefDist needs
		// an entry for every TerrPrefab index.
		rasstOtNachala = curTerr.transform.position.x;
		stroyLevel = true;
	}
	
}
