/*
 * Shows the saved idol sprite; a pick stores its index, updates the sprite and calls
 * gct.onFighting.
 */
using UnityEngine;
public class pickIdol : MonoBehaviour {

	public gControl gct;
	public SpriteRenderer theIdol;
	public Sprite[] ava;

	public void setIdol () {
	
		if(PlayerPrefs.HasKey(myComm.idolPick)){

			theIdol.sprite=ava[PlayerPrefs.GetInt(myComm.idolPick)];

		}

	


	}

	public void pickOne(int id){

		PlayerPrefs.SetInt(myComm.idolPick,id);

		theIdol.sprite=ava[id];
		gct.onFighting();
	
	

	}
}
