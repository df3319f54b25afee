/*
 * Runs one flight. The player drags the plane and releases it to launch, then Update drives
 * velocity, tilt, speed decay and a danger timer for steep tilt until Drop ends the run. Start
 * loads the chosen skin and its skill and abiliti levels from PlayerPrefs, and those levels scale
 * launch force, turn rate, glide and pickup rewards. Pickups reach the run through the static
 * Instance via GetCoins, SpeedUp, Booster and the Wertushka coroutine. Drop acts only once after
 * StartForce sets end, and End then saves the coins and animates the totals.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Controll : MonoBehaviour
{
	public static Controll Instance; 
	private GameObject cam;
	public int pl; 
	public GameObject[] plane;
	private GameObject curPlane; 
	public int[] skill;
	public int[] abiliti;
	
	[Header("Game Controll")]
	public bool game = false;
	public float zz; 
	public GameObject[] panels;
	public float speed;
	public float speedDown;
	public float speedRot;
	private Rigidbody2D rigi; 
	private Animator anim;
	private bool down = false;
	private bool up = false;
	public GameObject danger;
	private bool dangerOn;
	private bool downSp;
	private bool jump; 
	public int levelMoney; 
	private bool booster;
	private float boosterTime;
	private float dangerTime = 5;
	public GameObject textUp;
	public Text distText;
	public int dist;
	private int money;
	public Text endMoneytext;
	public Text allMoneyEnd;
	public int animValue;



	public GameObject tren;
	private GameObject player;

	private Vector3 pos;
	private float speedForce;
	private float posZ;
	public float startSpeed;
	private bool end;


	void Start ()
	{
		money = PlayerPrefs.GetInt("money",0);
		levelMoney = 0;
		Instance = this;
		pl = PlayerPrefs.GetInt("skin",0);
		curPlane = plane [pl];
		curPlane.SetActive (true);
		for (int i = 0; i < skill.Length; i++) {
			// Each key joins the skill index and the skin index as text, so skill 1 of skin 12 and
			// skill 11 of skin 2 both read "skill112". abiliti must be at least as long as skill.
			skill[i] = PlayerPrefs.GetInt("skill"+i.ToString()+pl.ToString(),0);
			abiliti[i] = PlayerPrefs.GetInt("spawn"+i.ToString()+pl.ToString(),0);
		}
		cam = GameObject.FindGameObjectWithTag ("MainCamera");
		rigi = curPlane.GetComponent<Rigidbody2D> ();
		anim = curPlane.GetComponent<Animator>();
		panels [0].SetActive (true);
		if (PlayerPrefs.GetInt ("ct", 0) == 0) {
			tren.SetActive (true);
		}


	}

	void Update ()
	{
		if(Input.GetKey(KeyCode.Space)){
			StartFly();
		}
		if(Input.GetKeyDown(KeyCode.A)){
			StartCoroutine("Wertushka");
		}
		if (game == false && jump == false) {

			if (Input.GetMouseButtonDown (0)) {
				Vector2 mousePosition = Camera.main.ScreenToWorldPoint (Input.mousePosition);
				RaycastHit2D hit = Physics2D.Raycast (mousePosition, Vector2.zero);


				if (hit.collider != null && hit.collider.gameObject.tag == "Player") {
					posZ = hit.collider.gameObject.transform.position.z+10;
					player = hit.collider.gameObject;
				}
				
			}
		
			if (player != null) {

				// Estimates drag speed as half the distance moved per second since the last frame.
				// On release, a tenth of this value is passed to StartForce.
				startSpeed = ((curPlane.transform.position - pos) / Time.deltaTime / 2).magnitude;
				pos = curPlane.transform.position;


				// LateUpdate keeps the camera at z -10, so a depth of the object's z plus 10 keeps
				// the dragged object at its own z.
				player.transform.position =  Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, posZ));
		

			}

			if (Input.GetMouseButtonUp (0) && player != null) {


				StartCoroutine ("StartForce", startSpeed/10);
				player = null;
			}
		}
		// rotation.z is the quaternion component, not degrees, so it equals sin(angle/2). A 10
		// degree tilt gives about 0.087, so zz is about 0.87.
		zz = curPlane.transform.rotation.z*10;
	if (game == true ) {
			if (booster == true) {
			boosterTime -= Time.deltaTime;	
					if (boosterTime <= 0) {
						booster = false;
					}	

				}
				// Every 5 world units count as one distance point, offset so that x -3 reads 0.
				// For example, x 47 gives 50 / 5 = 10.
				dist = Mathf.RoundToInt ((curPlane.transform.position.x + 3) / 5);
		if (dist < 0) {
			dist = 0;
				}
				distText.text = dist.ToString ();
				rigi.velocity = new Vector2 (speed, speedDown);
				if (up == true) {
					// Each level of skill[2] adds 4 degrees per second to the turn rate in both
					// directions.
					curPlane.transform.Rotate (Vector3.forward * (speedRot + 4 * skill [2]) * Time.deltaTime);
					if (downSp == false && zz > 0) {
						downSp = true;
						speedDown = speed / 6;
					}
				}
				if (down == true) {
			curPlane.transform.Rotate (Vector3.forward * -(speedRot + 4 * skill [2]) * Time.deltaTime);
					if (downSp == true && zz < 0) {
						downSp = false;
					}
				}
				// A nose-up tilt (zz at least 0.1) bleeds speed and sink faster the steeper it is.
				// Otherwise speed changes by -zz, so a nose-down tilt gains speed while speed is
				// below 15. skill[3]/10 is integer division, so levels 0 to 9 leave the factor at
				// 2.
				if (zz >= 0.1f && speed > 0) {
					speed -= (0.5f + zz) * Time.deltaTime;
					speedDown -= (0.3f + zz) * Time.deltaTime;
				} else if (zz < 0.1f && speed < 15) {
					speed -= zz * Time.deltaTime * (2 + skill [3] / 10);
					// Sink is recomputed each frame instead of accumulating. For example, skill[1]
					// 2 and zz -0.5 give -1 + 0.2 - 0.5 = -1.3.
					speedDown = -1 + 0.1f * skill [1] + zz;
					downSp = false;
					
				}
		
		// 0.35 on the quaternion z is a tilt of roughly 41 degrees either way.
		if (curPlane.transform.rotation.z > 0.35f || curPlane.transform.rotation.z < -0.35f) {
					danger.SetActive (true);
					dangerOn = true;
				} else {
					danger.SetActive (false);
					dangerOn = false;
			dangerTime = 5;
				}
				// Holding a steep tilt for 5 seconds in a row calls Drop, and levelling out resets
				// the timer to 5.
				if (dangerOn == true) {
				dangerTime -= Time.deltaTime;	
				if (dangerTime <= 0) {
			Drop();
			}	
				}
				if (curPlane.transform.position.y > 110) {
					curPlane.transform.position = new Vector3 (curPlane.transform.position.x, 110, curPlane.transform.position.z);

				}

		}		
		
	}
	
	
	void LateUpdate(){
		// The camera stays 4 units ahead of the plane and never goes below y 0. It keeps following
		// during the hop and danger states even when game is false.
		if (game == true || dangerOn == true || jump == true) {
			if (curPlane.transform.position.y > 0) {
				cam.transform.position = new Vector3 (curPlane.transform.position.x + 4, curPlane.transform.position.y, -10);
			} else {
				cam.transform.position = new Vector3 (curPlane.transform.position.x + 4, 0, -10);
			}
		}
	}
	
	/// <summary>
	/// Launch sequence: disables the plane's circle collider and applies an impulse that grows with
	/// skill[0]. It then lets gravity act for one second, takes the resulting velocity as flight
	/// speed and switches to gravity-free flight.
	/// </summary>
	public IEnumerator StartForce(float time){
		end = true;
		curPlane.GetComponent<CircleCollider2D>().enabled = false;	
		jump = true;
		rigi.gravityScale = 1;
		rigi.AddForce (new Vector2 (skill [0]+5, skill[0]+7), ForceMode2D.Impulse);
		yield return new WaitForSeconds (1);
		speed = rigi.velocity.magnitude;
		rigi.gravityScale = 0;
		
		jump = false;
		StartFly ();
	}
	/// <summary>
	/// Holding Space in Update calls this every frame, which repeats the same activations.
	/// </summary>
	private void StartFly(){

		panels [1].SetActive (true);
		game = true;
		if (PlayerPrefs.GetInt ("ct") == 1) {
			tren.SetActive (true);
		}
	}
	
	public void Drop(){
		// end is set only by StartForce, so Drop does nothing before a launch, and hitting
		// something again during End does nothing.
		if(end == true){
			end = false;
			game = false;
			rigi.gravityScale = 3;
		
			StartCoroutine("End");
			panels [1].SetActive (false);
			// Each distance point is added as one coin to the level total.
			levelMoney += dist;
		}
	}
	
	public void UpOn(){
		anim.SetTrigger ("up");
		up = true;
	}
	public void UpOff(){
		anim.SetTrigger ("stay");
		up = false;
	}
	public void DownOn(){
		anim.SetTrigger ("down");
		down = true;
	}
	public void DownOff(){
		anim.SetTrigger ("stay");
		down = false;
	}
	public void Booster(){
		if (PlayerPrefs.GetInt ("gur", 0) == 0) {
			PlayerPrefs.SetInt ("gur",1);
			tren.SetActive (true);
		}
		// While the booster is active, coins are worth 10 instead of 5 (plus abiliti[0]). It lasts
		// 10 seconds plus abiliti[1].
		boosterTime = 10+abiliti[1];
		booster = true; 
	}
	
	
	public void GetCoins(GameObject obj){
		textUp.SetActive (false);
		if (booster != true) {
			levelMoney += 5+abiliti[0];
			textUp.GetComponent<texUP> ().money =  5+abiliti[0];
		} else {
			levelMoney += 10+abiliti[0];
			textUp.GetComponent<texUP> ().money =  10+abiliti[0];
		}
		textUp.transform.position = obj.transform.position;
		textUp.SetActive (true);
	}
	public void SpeedUp(){
		// Adds 10% plus 5% per level of abiliti[3], capped at 15. For example, speed 10 with
		// abiliti[3] 2 becomes 10 + 10 × 20 / 100 = 12.
		speed += (speed * (10 + 5*abiliti[3]))/100;
		if (speed > 15) {
				speed = 15;
			}
	
	
	}

	/// <summary>
	/// Hop: the flight loop is paused (game false) for one second of gravity-driven rise, then
	/// speed is taken from the velocity and capped at 15. It is skipped while jump is set, so it
	/// cannot overlap a launch or another hop.
	/// </summary>
	public IEnumerator Wertushka(){
		
		if (jump != true) {
			jump = true;
			game = false;
			rigi.gravityScale = 1;
			rigi.AddForce (new Vector2 (3, 8 +0.5f*abiliti[2]), ForceMode2D.Impulse);
			yield return new WaitForSeconds (1);
			
			speed = rigi.velocity.magnitude;
			
			if (speed > 15) {
				speed = 15;
			}
			rigi.gravityScale = 0;
			game = true;
			jump = false;
		
		}
	}
	
	IEnumerator End(){

		danger.SetActive (false);
		endMoneytext.text = levelMoney.ToString ();
		allMoneyEnd.text = money.ToString();
			yield return new WaitForSeconds (2);
		AudioControll.Instance.LoseWin (0);
			panels [2].SetActive (true);
		// The new total is saved before the count-up animation, so leaving the screen early does
		// not lose coins.
		PlayerPrefs.SetInt ("money", money + levelMoney);
			
		StartCoroutine("EndScore",0);
		GBNHZshow.Instance.Show("lose");
	}

	/// <summary>
	/// Counts the shown level coins up by animValue every 0.01 s of real time, starting a new
	/// coroutine for each step. At or past levelMoney it writes the exact value and begins counting
	/// the total up from money. animValue must be positive or the count never finishes.
	/// </summary>
	IEnumerator EndScore(int value){
		endMoneytext.text = value.ToString ();
		yield return new WaitForSecondsRealtime (0.01f);
		if (value < levelMoney) {
			value += animValue;
			endMoneytext.text = value.ToString();
			StartCoroutine(EndScore(value));
		} else {
			value = levelMoney;
			endMoneytext.text = value.ToString();
			StartCoroutine(AllScoreAnimation(money));
			StopCoroutine("EndScore");
		}
	}
	IEnumerator AllScoreAnimation(int value){
		allMoneyEnd.text = value.ToString ();
		yield return new WaitForSecondsRealtime (0.01f);
		// Each step writes the value it was given before increasing it. The exact final total is
		// written only when the target is reached.
		if (value < money+levelMoney) {
            value += animValue;
			StartCoroutine(AllScoreAnimation(value));
		} else {
			value = money+levelMoney;
			allMoneyEnd.text = value.ToString();
			StopCoroutine("AllScoreAnimation");
		}
	}
}
