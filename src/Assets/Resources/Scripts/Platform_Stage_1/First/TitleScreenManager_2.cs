/*
 * Plays the title intro as a state machine driven by Update. Any key moves NONE to FADE. A shared
 * timer, reset at each change, moves FADE to ZOOMIN after 8 seconds and ZOOMIN to FALL after 10.
 * Each phase eases the camera toward the player with Lerp, and the sprites take the current alpha
 * values every frame. In FALL the screen and music fade from 3 seconds, and the next scene by
 * build index loads after 6.
 */
using UnityEngine;

public class TitleScreenManager_2 : MonoBehaviour 
{
	Transform cameraTr, playerTr;
	public STATE myState;

	float timer, zSpeed, xSpeed;
	bool fadeStarted;

	public Transform blackTr, centerStarTr, light1Tr, light2Tr, towerTr;
	SpriteRenderer blackRdr, centerStarRdr, light1Rdr, light2Rdr, towerRdr;

	float alphaBlack = .2f;
	float starAlpha = 1;
	float lerpRate = .02f;
	
	AudioSource music;

	void Start()
	{
		cameraTr = Camera.main.transform;
		playerTr = Utility.GetATr();

		music = cameraTr.GetComponent <AudioSource> ();

		blackRdr = blackTr.GetComponent <SpriteRenderer> ();
		centerStarRdr = centerStarTr.GetComponent <SpriteRenderer> ();
		light1Rdr = light1Tr.GetComponent <SpriteRenderer> ();
		light2Rdr = light2Tr.GetComponent <SpriteRenderer> ();
		towerRdr = towerTr.GetComponent <SpriteRenderer> ();
	}

	void Update()
	{
		// Because the start check is an else branch, the frame in which Escape is pressed never
		// starts the intro.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}

		else if(myState == STATE.NONE && Input.anyKey)
		{
			myState = STATE.FADE;
		}

		if(myState != STATE.NONE)
		{
			timer += Time.deltaTime;
		}

		switch(myState)
		{
		case STATE.FADE:
			alphaBlack = Mathf.Lerp(alphaBlack, 0.5f, 0.5f * Time.deltaTime);

			if(timer > 8)
			{
				timer = 0;
				myState = STATE.ZOOMIN;
			}

			cameraTr.position = Vector3.Lerp(cameraTr.position, new Vector3(0, 30, playerTr.position.z), lerpRate * Time.deltaTime);

			break;
		case STATE.ZOOMIN:
			// At 0.1 per second, the stars go from 1 to 0 over exactly the 10 seconds of this
			// state.
			starAlpha -= Time.deltaTime * .1f;

			if(lerpRate < .3f)
			{lerpRate += .2f * Time.deltaTime;}
			cameraTr.position = Vector3.Lerp(cameraTr.position, new Vector3(0, 30, playerTr.position.z), lerpRate * Time.deltaTime);

			if(timer > 10)
			{
				timer = 0;
				myState = STATE.FALL;
				
			}
			break;
		case STATE.FALL:
			playerTr.position += Vector3.forward * zSpeed * Time.deltaTime;
			if(timer > 1)
			{
				zSpeed -= 35 * Time.deltaTime;
				xSpeed += 5 * Time.deltaTime;
			}
			else
			{
				// For the first second zSpeed grows by 10 per second, then falls by 35 per second,
				// so the player drifts forward briefly and then accelerates backward along z.
				zSpeed += 10 * Time.deltaTime;
				xSpeed -= 5 * Time.deltaTime;
			}
			cameraTr.position = Vector3.Lerp(cameraTr.position, new Vector3(playerTr.position.x, cameraTr.position.y, playerTr.position.z), 1 * Time.deltaTime);
		
			if(timer > 3 && !fadeStarted)
			{ 
				FadeEffect.FadeOut(2, 0); 
				fadeStarted = true;
			}
			if(timer > 6)
			{	Application.LoadLevel(Application.loadedLevel + 1); }

			if(fadeStarted)
			{
				music.volume -= 1.2f * Time.deltaTime;
			}

			break;
		default:
			break;
		}
		
		blackRdr.color = new Color(0, 0, 0, alphaBlack);
		centerStarRdr.color = new Color(1, 1, 1, starAlpha);
		light1Rdr.color = new Color(1, 1, 1, starAlpha);
		light2Rdr.color = new Color(1, 1, 1, starAlpha);
		towerRdr.color = new Color(1, 1, 1, starAlpha);

		Cursor.visible = false;
	}

	public enum STATE
	{NONE, FADE, ZOOMIN, FALL}
}
