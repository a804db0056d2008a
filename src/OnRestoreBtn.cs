using UnityEngine;

public class OnRestoreBtn : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        // Hides itself on first activation. Start runs only once, so later reactivation stays
        // visible.
        this.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
