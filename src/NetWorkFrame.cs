using UnityEngine;

public class NetWorkFrame : MonoBehaviour
{

	public GameObject Aos;
	public GameObject Ios;
	void Start ()
	{

		Aos.SetActive (true);
		Ios.SetActive (false);


		// Aos is shown and Ios hidden, then the whole object destroys itself after 8 seconds.
		Destroy (this.gameObject,8);
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
