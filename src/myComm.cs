/*
 * Shared PlayerPrefs keys and helpers for reading an int with a default and advancing the saved
 * level count.
 */
using UnityEngine;
using UnityEngine.UI;


public class myComm {

	public static string saveLevel="SAVE_PROGRESS";
	public static string idolPick="PICKED_IDOL";
	


	public static int getIntFromPref(string theKey,int defval,bool andSave){

		int tempInt=defval;
		if(PlayerPrefs.HasKey(theKey)){
			tempInt=PlayerPrefs.GetInt(theKey);
		}else if(andSave){
			PlayerPrefs.SetInt(theKey,defval);
		}

		return tempInt;


	}


	public static void onCompleteLevel(){
		int currLeveled=getIntFromPref(saveLevel,0,false);
		currLeveled+=1;
		PlayerPrefs.SetInt(saveLevel,currLeveled);

	}





}
