/*
 * Spawns random prefabs at y -4, each farther from the last than the one before, whenever Player's
 * x comes within 10 units of rasstOtNachala.
 */
using UnityEngine;

public class Wertushka : MonoBehaviour {

	public GameObject[] TerrPrefab;
	public Transform Player;
	public GameObject curTerr ;
	private GameObject old;
	public float playerPoz;
	public float dlinaTerra;
	public float rasstOtNachala = 25;
	public bool stroyLevel = true;
	private int i = 1;

	void Start () {

	}
	
	void Update () 
	{
		playerPoz = Player.position.x;
		if( playerPoz >= rasstOtNachala-10 && stroyLevel)
		{ 			
			stroyLevel = false;
			// The gap grows by 10 before every spawn. Starting from dlinaTerra 20, the gaps are
			// 30, 40, 50 and so on.
			dlinaTerra+=10;
			CreateSegment();
		}
	}
	
	void CreateSegment(){
		int t = Random.Range (0, TerrPrefab.Length);
		curTerr = (GameObject)Instantiate (TerrPrefab [t],new Vector3 (curTerr.transform.position.x+dlinaTerra, -4, 0), TerrPrefab [t].transform.rotation);
		rasstOtNachala +=  dlinaTerra;
		stroyLevel = true;
	}
}
