/*
 * Builds index sequences 0 to n-1 and shuffles arrays or ArrayLists in place with a Fisher–Yates
 * pass, returning the same object that was passed in.
 */
using System;
using System.Collections;
using UnityEngine;

public class randomizeArray : MonoBehaviour {

	public int[] creatAnSimpleIntArray(int theLength){
		
		int[] theArray=new int[theLength];
		
		for(int i=0;i<theLength;i++){
			
			theArray[i]=i;
			
		}
		
		return theArray;
	}
	
	
	public int[] shuffleInt(int[] oriArray){
		
		int[] currArray=oriArray;
		
		// Walks from the last index down, swapping each slot with a random slot at or below it;
		// for length 3, index 2 swaps with 0–2, then index 1 swaps with 0–1.
		for(int i=currArray.Length-1;i>0;i--){
			
			
			// Range with int arguments excludes its upper bound, so i+1 lets i itself be picked.
			int ranSite=UnityEngine.Random.Range(0,i+1);
			int tempInt=currArray[i];
			
			
			currArray[i]=currArray[ranSite];
			
			currArray[ranSite]=tempInt;
			
			
		}
		
		
		return currArray;
		
		
	}

	public string[] shuffleStringArray(string[] oriArray){
		
		string[] currArray=oriArray;
		
		for(int i=currArray.Length-1;i>0;i--){
			
			
			int ranSite=UnityEngine.Random.Range(0,i+1);
			string tempString=currArray[i];
			
			
			currArray[i]=currArray[ranSite];
			
			currArray[ranSite]=tempString;
			
			
		}
		
		
		return currArray;
		
		
	}

	public ArrayList creatSimpleArrayListInt(int max){

		ArrayList theArUr=new ArrayList();

		for(int i=0;i<max;i++){

				theArUr.Add(i);
				


		}

		return theArUr;
		
	}




	public ArrayList shuffleArrayList(ArrayList theArr){
		
		ArrayList currAr=theArr;
		
		for(int i=currAr.Count-1;i>0;i--){
			
			
			int ranSite=UnityEngine.Random.Range(0,i+1);
			// Elements are unboxed as Int32, so a list holding other types throws
			// InvalidCastException.
			Int32 tempInt=(Int32)currAr[i];
			
			
			currAr[i]=currAr[ranSite];
		
			currAr[ranSite]=tempInt;
			
			
		}
		
		
		return currAr;
		
		
	}

}
