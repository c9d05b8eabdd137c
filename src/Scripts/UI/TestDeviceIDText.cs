using UnityEngine;
using UnityEngine.UI;

public class TestDeviceIDText : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        GetComponent<Text>().text = SystemInfo.deviceUniqueIdentifier;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
