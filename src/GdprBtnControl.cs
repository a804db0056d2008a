/*
 * Shows this button only when the stored eucountry flag is true (false by default), and on click
 * calls CheckGDPR on the manager of the object named GDPR.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class GdprBtnControl : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		bool europe = ObscuredPrefs.GetBool ("eucountry", false);
		gameObject.SetActive (europe);

		var btn = gameObject.GetComponent<Button> ();
		btn.onClick.AddListener (delegate {
			// Looked up on every click; if the object is missing, the click does nothing.
			GameObject gdpr = GameObject.Find ("GDPR");
			if (gdpr) {
				GDPRManager gdprManager = gdpr.GetComponent<GDPRManager> ();
				gdprManager.CheckGDPR ();
			}
		});
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
