/*
 * Fades a sprite in when the second character gets more than 50 units ahead of the first in z
 * during stage V. It fades the sprite out once the second character reaches 80 units before
 * CheckPoint_3.
 */
using UnityEngine;

public class SnowLvStarLight : MonoBehaviour
{
    private int indexA = 0;
    private int indexB = 1;      // 两个角色的序号

    /// <summary>
    /// Static, and once set it is cleared only at EndPoint. Closing the gap between the characters
    /// does not turn the light off.
    /// </summary>
    public static bool StartLight;
	float EndPoint;

	float myAlpha;
	float originalAlpha;

    Transform[] playerTr = new Transform[2];

    // Use this for initialization
    void Start ()
    {
        GetComponent<SpriteRenderer>().enabled = false;
        playerTr[indexA] = Utility.GetATr();
        playerTr[indexB] = Utility.GetBTr();

		StartLight = false;
		EndPoint = GameObject.Find("CheckPoint_3").transform.position.z-80;
		myAlpha = 0;

		// The sprite's starting alpha is the brightness the fade-in aims for; myAlpha starts at 0.
		originalAlpha = GetComponent<SpriteRenderer>().color.a;
	}

	// Update is called once per frame
	void Update ()
	{
		//按当前透明度设置物体颜色
		GetComponent<SpriteRenderer>().color = new Color (GetComponent<SpriteRenderer> ().color.r, 
			GetComponent<SpriteRenderer> ().color.g, GetComponent<SpriteRenderer> ().color.b, myAlpha);


		// A z lead of more than 50 units by the second character during stage V starts the light.
		if (CharacterManager.gameStage == CharacterManager.STAGE.V
			&& playerTr[indexB].position.z - playerTr[indexA].position.z > 50) {
			StartLight = true;
		} else {
			if (playerTr[indexB].position.z >= EndPoint) {
				StartLight = false;
			}
		}

		if (StartLight) {
  		    GetComponent<SpriteRenderer>().enabled = true;
            //如果飞过前面的各种狼，物体亮起来
	        if(myAlpha<originalAlpha)
			{
				// Fades in at 0.5 per second. With originalAlpha 0.6 this takes about 1.2 s, and
				// the last step can go slightly past it.
				myAlpha += Time.deltaTime/2;
			}
		} 
		else 
		{
			// Fades out at 1 per second while the rendered alpha is above 0, then disables the
			// renderer.
			if (GetComponent<SpriteRenderer> ().color.a > 0) {
				myAlpha -= Time.deltaTime;
			} else {
				GetComponent<SpriteRenderer>().enabled = false;
			}

		}

    }
}
