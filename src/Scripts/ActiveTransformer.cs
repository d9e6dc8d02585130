/*
 * Raises a tower in stages once player B's z exceeds the tower's z minus 150: the TransSymbol
 * sprite fades in over about a second, then TransActivated is set, which also starts child
 * Transformer lerps. The tower climbs along z until it is RiseHeight above its starting z, after
 * which the three Middle pieces are shown and slid along local z in sequence.
 */
using UnityEngine;

public class ActiveTransformer : MonoBehaviour {
    readonly int A = 0;
    readonly int B = 1;
    Transform[] playerTr = new Transform[2];
    public float TowerRisingSpeed = 5.0f;
    float Middle1TargetZ = -1.6f;
    float Middle2TargetZ = 3.9f;
    float Middle3TargetZ = 8.2f;
    GameObject mySymbol;
    GameObject myMiddle1;
    GameObject myMiddle2;
    GameObject myMiddle3;
    float mySymbolAlpha;
    public bool TransActivated;
    public float RiseHeight;
    float originalHeight;

	void Start () {
        playerTr[A] = Utility.GetATr();
        playerTr[B] = Utility.GetBTr();
        mySymbol = transform.Find("TransSymbol").gameObject;
        myMiddle1 = transform.Find("Middle1").gameObject;
        myMiddle2 = transform.Find("Middle2").gameObject;
        myMiddle3 = transform.Find("Middle3").gameObject;
	    
        myMiddle1.GetComponent<SpriteRenderer>().enabled = false;
        myMiddle2.GetComponent<SpriteRenderer>().enabled = false;
        myMiddle3.GetComponent<SpriteRenderer>().enabled = false;
       

        mySymbol.GetComponent<SpriteRenderer>().color = new Color (255,255,255,0);
        mySymbolAlpha = 0f;
        TransActivated = false;
        // Base for the rise target; recorded once, so RiseHeight is always measured from the
        // starting z.
        originalHeight = transform.position.z;
	}
	
	// Update is called once per frame
	void Update () {
        mySymbol.GetComponent<SpriteRenderer>().color = new Color(255,255,255,mySymbolAlpha);
        if(playerTr[B].position.z >transform.position.z-150)
        {
            if(mySymbolAlpha<1f)
            {
                mySymbolAlpha += Time.deltaTime;
            }
            else
            {
                // Latches true; only Start clears it, so the rise continues even if player B moves
                // back.
                TransActivated = true;
            }
        }
        if (TransActivated && transform.position.z < RiseHeight+originalHeight)
        {
            // Moves in whole steps, so it can end up to one frame's step past the target; for
            // example RiseHeight 20 at speed 5 takes about 4 s.
            transform.position += new Vector3(0f, 0f, Time.deltaTime * TowerRisingSpeed);
        }
        else if (TransActivated && transform.position.z >= RiseHeight + originalHeight)
        {
            myMiddle1.GetComponent<SpriteRenderer>().enabled = true;
            if (myMiddle1.transform.localPosition.z < Middle1TargetZ)
            {
                // All three pieces move at 5 units/s from the same frame; a piece's sprite is only
                // enabled once the previous one reaches its target.
                myMiddle1.transform.localPosition += new Vector3(0, 0, Time.deltaTime * 5f);
            }
            else
            {
                myMiddle2.GetComponent<SpriteRenderer>().enabled = true;
            }

            if (myMiddle2.transform.localPosition.z < Middle2TargetZ)
            {
                myMiddle2.transform.localPosition += new Vector3(0, 0, Time.deltaTime * 5f);
            }
            else
            {
                myMiddle3.GetComponent<SpriteRenderer>().enabled = true;
            }

            if (myMiddle3.transform.localPosition.z < Middle3TargetZ)
            {
                myMiddle3.transform.localPosition += new Vector3(0, 0, Time.deltaTime * 5f);
            }
        }
    }
      
}
