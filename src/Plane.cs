/*
 * Handles the plane's collisions. Hitting Finish or wall ends the run through Controll.Drop.
 * Triggers tagged money, up, speed or boost call the matching Controll action, play sound 0, spawn
 * an effect and destroy the pickup.
 */
using UnityEngine;

public class Plane : MonoBehaviour
{
	public GameObject effect;

	
	void Start ()
	{
	
	}

	void OnCollisionEnter2D(Collision2D col){

		
		if (col.gameObject.tag == "Finish" || col.gameObject.tag == "wall") {
			AudioControll.Instance.Sound(1);
		Controll.Instance.Drop ();

		}
	}
	void OnTriggerEnter2D(Collider2D col){
		
		if (col.gameObject.tag == "money") {
		Controll.Instance.GetCoins(col.gameObject);
			Effect(col.gameObject);
			AudioControll.Instance.Sound(0);
			Destroy(col.gameObject);
		}
		if (col.gameObject.tag == "up") {
		Controll.Instance.StartCoroutine("Wertushka");
			Effect(col.gameObject);
			AudioControll.Instance.Sound(0);
			// For up pickups the collider sits on a child, so the parent object is destroyed.
			Destroy(col.gameObject.transform.parent.gameObject);
		}
		if (col.gameObject.tag == "speed") {
		Controll.Instance.SpeedUp();
			Effect(col.gameObject);
			AudioControll.Instance.Sound(0);
			Destroy(col.gameObject);
		}
		if(col.gameObject.tag == "boost"){
			Controll.Instance.Booster();
			AudioControll.Instance.Sound(0);
			Effect(col.gameObject);
			Destroy(col.gameObject);
		}
	}

	void Effect(GameObject obj){
		// Each effect clone is destroyed automatically after 2 seconds.
		Destroy (Instantiate (effect, obj.transform.position, obj.transform.rotation), 2);
	}
}
