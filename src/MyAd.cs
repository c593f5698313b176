/*
 * Opens the link set in the android field when clickMe is called.
 */
using UnityEngine;

public class MyAd : MonoBehaviour
{
    private string myLink;
    public string android;
    public string ios;
	// Use this for initialization
	void Start ()
    {
        myLink = android;
	}

    public void clickMe()
    {
        Application.OpenURL(myLink);
    }

}
