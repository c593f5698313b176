/*
 * Loads an AdMob interstitial on Start and decides once per load whether showTheInter may display
 * it, based on the saved level and a persistent counter of checks.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using UnityEngine.UI;

public class admobOnly : MonoBehaviour
{

	private InterstitialAd admob_Interestial;
	
	
	
	private bool adCanShow=false;

	
	
	
	private string admobID="ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";

	
	private int minLevelShow=6;
	private int stepShow=3;
	
	private string showKey="AD_SHOW_TIMES";

	void Start()
	{
		
		
		checkAndLoad();
		
		
	}

	public void checkAndLoad(){
		
		
		int currLevel=myComm.getIntFromPref(myComm.saveLevel,0,false);

		if(currLevel>=minLevelShow){
			



			// Past level 13, every second check allows an ad instead of every third.
			if(currLevel>13){
				
				stepShow=2;
				
			}
			int usedShow=myComm.getIntFromPref(showKey,0,true);
			
			// The counter is read before it is incremented, so with stepShow 3 the values 0, 3, 6
			// allow showing; below level 6 adCanShow keeps its prior value.
			if(usedShow%stepShow==0){
				
				adCanShow=true;
				
			}else{
				
				adCanShow=false;
			}
			usedShow+=1;
			PlayerPrefs.SetInt(showKey,usedShow);


		}
		
		requestTheAdmob();

	}

	private void requestTheAdmob()
	{
		
		
		
		admob_Interestial = new InterstitialAd(admobID);


		AdRequest request  = new AdRequest.Builder().Build();
		
		
		admob_Interestial.LoadAd(request);


		
	}
	
	
	

	public void showTheInter()
		
	{

		

		
		if(adCanShow){
			

			
			if (admob_Interestial.IsLoaded()) {
				
				admob_Interestial.Show();
				
			}




		}
		
	}
	

	
	public void destroyInter()
		
	{

		
		admob_Interestial.Destroy();
		
	}

}
