/*
 * UI handlers that quit the app, load scene 0, reload the current scene, load the scene named MyAd
 * or open a web page.
 */
using UnityEngine;

public class MyUICommon : MonoBehaviour {




	public void quitApp(){
		
		Application.Quit();
		
	}

	public void toHome(){


		Application.LoadLevel(0);
	}

	public void replay(){

		Application.LoadLevel(Application.loadedLevel);
	}


	
	public void toMyAd(){
		
		
		Application.LoadLevel("MyAd");
	}
	public void toFacebook(){
		
		
		Application.OpenURL("https://www.facebook.com/ExamplePage");
	}


}
