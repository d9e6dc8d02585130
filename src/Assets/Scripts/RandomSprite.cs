/*
 * Keeps one randomly chosen child sprite, queues the other children for destruction and fades the
 * kept sprite in from transparent. Fade later lowers its alpha to zero at a given rate, and
 * ReApearImediately snaps it back to full alpha for reuse.
 */
using UnityEngine;
using System.Collections;

public class RandomSprite : MonoBehaviour {

	Transform myTr;
	float alphaAcc = 2;
	
	int theChosenChild;
	
	bool hasReset = false;
	
	float alpha;
	Color myColor;
	
	bool fullAlpha = false;
	
	bool fading = false;
	
	float fadeSpeed;
	
	SpriteRenderer myRdr;
	void Awake () {
		myTr = transform;
		
		Randomize();
		
		// Randomize must run first, because it is what assigns myRdr.
		myColor =  myRdr.color;
		
		myRdr.color = new Color(myColor.r,myColor.g,myColor.b,alpha);
		
		StartCoroutine(AppearDelay());
	}
	
	System.Collections.IEnumerator AppearDelay (){
		while (!fullAlpha){
			// At alphaAcc 2 the sprite reaches full alpha in about half a second.
			if (alpha < 1){
				alpha += alphaAcc * Time.deltaTime;
				myRdr.color = new Color(myColor.r,myColor.g,myColor.b,alpha);
			}
			else{
				fullAlpha = true;
				alpha = 1;
				myRdr.color = new Color(myColor.r,myColor.g,myColor.b,alpha);
			}
			yield return null;
		}
	}
	
	public void Fade (float fadeSp = .5f){
		fadeSpeed = fadeSp;
		fading = true;
		
		StartCoroutine(Fading());
	}
	
	System.Collections.IEnumerator Fading (){
		// Fading runs only after the fade-in has finished; a Fade call made during fade-in starts
		// a coroutine that exits without changing alpha.
		while(fading && fullAlpha){
			yield return null;
			
			if (alpha > 0){
				alpha -= fadeSpeed * Time.deltaTime;
				myRdr.color = new Color(myColor.r,myColor.g,myColor.b,alpha);
			}
			else{
				alpha = 0;
				myRdr.color = new Color(myColor.r,myColor.g,myColor.b,alpha);
				fading = false;
			}
		}
	}
	
	public void ReApearImediately (){
		alpha = 1;
		myRdr.color = new Color(myColor.r,myColor.g,myColor.b,alpha);
		
		fading = false;
		
		fullAlpha = true;
	}
	
	void Randomize () {
		
		// The integer Random.Range excludes the upper bound, so any child index from 0 to
		// childCount-1 can be chosen.
		theChosenChild = Random.Range(0, myTr.childCount);
		
		int count = 0;
		foreach ( Transform child in myTr){
			if (count != theChosenChild){
				DelayedDestroy.AddToDestroyQueue(child.gameObject);
			}else {
				child.GetComponent<Renderer>().enabled = true;
				myRdr = child.GetComponent<SpriteRenderer>();
			}
			count++;
		}
	}
}
