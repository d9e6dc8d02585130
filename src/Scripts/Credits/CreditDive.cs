/*
 * Lays out the children of "CreditTexts" and "CreditPics" on a falling, receding diagonal. It then
 * moves them up by DiveSpeed and forward by half of upSpeed[0] each second.
 */
using UnityEngine;

public class CreditDive : MonoBehaviour {
	
	public Transform[] CreditTexts;     
	public Transform[] CreditPics; 
	
	public float CreditTextOffsetX ;   
	public float CreditTextOffsetY ;     
	public float CreditTextOffsetZ ;
	
	public float CreditPicsOffsetX ;
	public float CreditPicsOffsetY ;
	public float CreditPicsOffsetZ ;
	
	public float DiveSpeed ;
	
	void Start()
	{
		
		// These assignments replace any inspector values.
		CreditTextOffsetX = 40;
		CreditTextOffsetY = -30;
		CreditTextOffsetZ = 80;
		
		CreditPicsOffsetX = 25;
		CreditPicsOffsetY = -50;
		CreditPicsOffsetZ = 130;  
		
		CreditTexts = GameObject.Find("CreditTexts").GetComponentsInChildren<Transform>();   
		CreditPics = GameObject.Find("CreditPics").GetComponentsInChildren<Transform>();  
		
		// GetComponentsInChildren puts the parent at index 0. Text layout starts at 2, so index 1
		// keeps its scene position; i = 2 lands at (55, −70, 180).
		for(int i = 2; i< CreditTexts.Length ; i++){
			
			CreditTexts[i].position = new Vector3(CreditTextOffsetX + 15,CreditTextOffsetY-((i - 1) * 40),CreditTextOffsetZ + (i - 1) * 100);

			
		}
		
		// i = 1 lands at (10, −50, 130), and each following picture sits 40 lower and 100 further
		// on.
		for(int i = 1; i< CreditPics.Length ; i++ ){
			
			CreditPics[i].position = new Vector3(CreditPicsOffsetX -15,CreditPicsOffsetY-(i - 1 ) * 40,CreditPicsOffsetZ + (i - 1) * 100);
		}
		
	}
	
	void Update () 
	{
		
		for(int i = 1; i< CreditTexts.Length ; i++){
			
			CreditTexts[i].position += new Vector3(0,DiveSpeed * Time.deltaTime,CharacterManager.upSpeed[0] * Time.deltaTime / 2);
			
		}
		
		for(int i = 1; i< CreditPics.Length ; i++ ){
			
			CreditPics[i].position += new Vector3(0,DiveSpeed * Time.deltaTime,CharacterManager.upSpeed[0] * Time.deltaTime / 2);
		}
		
		
	}
	
}
