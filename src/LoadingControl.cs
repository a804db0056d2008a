using UnityEngine;

public class LoadingControl : MonoBehaviour
{
    public GameObject _AosObj;
    public GameObject _IosObj;

    // Start is called before the first frame update
    void Start()
    {
        // Always shows _AosObj and hides _IosObj, whatever the running platform.
        _AosObj.SetActive(true);
        _IosObj.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
