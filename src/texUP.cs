using UnityEngine;
using UnityEngine.UI;

public class texUP : MonoBehaviour
{
	public int money;

	/// <summary>
	/// Controll.GetCoins sets money while the label is hidden, then shows it.
	/// </summary>
	void OnEnable ()
	{
		gameObject.GetComponent<Text> ().text = "+" + money.ToString ();
	}
}
