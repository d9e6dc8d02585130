/*
 * Layers background music on child audio sources, driven by player 1's z position and the static
 * end state of CharControl_upanddown2. Start finds the Fly1, Fly2, Rough, Rebirth and Death
 * children by name and disables most of their sources. Update then works through z zones: players
 * close together below 200 start Fly1, 200–520 cycles Fly1, Fly2 and Rough through MusicOver
 * hand-overs, 520–650 fades them, 650–1500 returns to Fly1, and past 1500 moves to Rough. End
 * states override the zones. The shared switching flag keeps the rough-phase cycle to one pending
 * hand-over at a time.
 */
using UnityEngine;
using System.Collections;

public class audioManager : MonoBehaviour
{
		public Transform sound;
		public AudioClip Fly1;
		public AudioClip Fly2;
		public AudioClip rough;
		public AudioClip fall;
		public AudioClip rebirth;
		public Transform myplayer1;
		public Transform myplayer2;

		private bool startFly1;
		private bool startRough;
		private bool Calm;
		private bool EnterSnow;
		private bool EnterFinal;
		private bool switching;
		/// <summary>
		/// Filled by Start from child names; Update reads an AudioSource from each every frame, so
		/// Start must have run first.
		/// </summary>
		private Transform ObjFly1;
		private Transform ObjFly2;
		private Transform ObjRough;
		private Transform ObjRebirth;
		private Transform ObjDeath;

		// Use this for initialization
		void Start ()
		{
				GetComponent<AudioSource>().enabled = false;
				ObjFly1 = transform.Find ("Fly1");
				ObjFly2 = transform.Find ("Fly2");
				ObjRough = transform.Find ("Rough");
				ObjRebirth = transform.Find ("Rebirth");
				ObjDeath = transform.Find ("Death");
				ObjFly1.GetComponent<AudioSource> ().enabled = false;
				ObjFly2.GetComponent<AudioSource> ().enabled = false;
				ObjRebirth.GetComponent<AudioSource> ().enabled = false;
				ObjRough.GetComponent<AudioSource> ().enabled = false;
				// Death keeps its scene-set enabled state here and is only switched on by the FALL
				// branch in Update.
				ObjDeath.GetComponent<AudioSource> ().volume = 1f;
		}
	
		// Update is called once per frame
		void Update ()
		{
			// Fly1 can only be armed before the rough phase starts. It needs the players within 5
			// units in x, player 1 below z 200, and no end state. No shown code resets startRough,
			// so this arming is one-way.
			if (!startRough) {
				if(Mathf.Abs(myplayer1.position.x-myplayer2.position.x) < 5f){
					if(myplayer1.position.z<200 && CharControl_upanddown2.myEndState == CharControl_upanddown2.EndState.NONE){
							startFly1 = true;
					}
				}
			}

			if (startFly1 && !Calm) {
					ObjFly1.GetComponent<AudioSource> ().enabled = true;
					ObjFly1.GetComponent<AudioSource> ().loop = true;
			}
			// Inside 200–520 the music moves to the rough cycle, unless snow has already been
			// entered or the calm zone holds.
			if(myplayer1.position.z > 200 && myplayer1.position.z < 520){
				if (!EnterSnow){
					if (!Calm){
						startFly1 = false;
						startRough = true;
					}
				}
			}

			// Hand-over chain: Fly1 fades at 0.1 per second while a 5 s coroutine swaps it for
			// Fly2. Fly2 then plays one clip length before Rough, and Rough one clip length before
			// Fly2 again. The !switching checks stop a second swap from being queued while one is
			// waiting.
			if (startRough) {
				if (!EnterSnow){
					if (!Calm){
							if (ObjFly1.GetComponent<AudioSource> ().enabled) {
									if (!switching) StartCoroutine (MusicOver (ObjFly1, ObjFly2, 5f));
									ObjFly1.GetComponent<AudioSource> ().volume -= Time.deltaTime / 10;
							} else if (ObjFly2.GetComponent<AudioSource> ().enabled && !switching) {
									StartCoroutine (MusicOver (ObjFly2, ObjRough, ObjFly2.GetComponent<AudioSource> ().clip.length));
							} else if (ObjRough.GetComponent<AudioSource> ().enabled && !switching) {
								StartCoroutine (MusicOver (ObjRough, ObjFly2, ObjRough.GetComponent<AudioSource> ().clip.length));
							}
					}
				}
			}

			// Recomputed every frame, so Calm is true only while z lies strictly inside 520–650.
			if (myplayer1.position.z > 520 && myplayer1.position.z < 650) {
				Calm = true;
			} else
					Calm = false;
			// Fades at 0.05 per second, so a layer at volume 1 reaches silence after 20 s.
			if (Calm) {
				if(ObjFly2.GetComponent<AudioSource>().enabled){
					ObjFly2.GetComponent<AudioSource>().volume -= Time.deltaTime/20;
					ObjRough.GetComponent<AudioSource>().volume -= Time.deltaTime/20;
				}else if(ObjRough.GetComponent<AudioSource>().enabled){
					ObjRough.GetComponent<AudioSource>().volume -= Time.deltaTime/20;
				}
			}

			if (myplayer1.position.z > 650 && myplayer1.position.z < 1500) {
					EnterSnow = true;
					Calm = false;
			}
			// Fades whichever of Fly2 or Rough is on at 0.1 per second; a layer at 0.5 goes silent
			// in 5 s and then hands over to Fly1. If neither is on, Fly1 is forced to 0.2 volume
			// every frame.
			if (EnterSnow && CharControl_upanddown2.myEndState == CharControl_upanddown2.EndState.NONE) {
					if (ObjFly2.GetComponent<AudioSource> ().enabled) {
						if(ObjFly2.GetComponent<AudioSource> ().volume > 0){
							ObjFly2.GetComponent<AudioSource> ().volume -= Time.deltaTime / 10;
							}
						if(ObjFly2.GetComponent<AudioSource> ().volume <= 0){
							ObjFly2.GetComponent<AudioSource> ().enabled = false;
							ObjFly1.GetComponent<AudioSource> ().enabled = true;
									}
					} else if (ObjRough.GetComponent<AudioSource> ().enabled) {
						if(ObjRough.GetComponent<AudioSource> ().volume > 0){
							ObjRough.GetComponent<AudioSource> ().volume -= Time.deltaTime / 10;
						}
						if(ObjRough.GetComponent<AudioSource> ().volume <= 0){
							ObjRough.GetComponent<AudioSource> ().enabled = false;
							ObjFly1.GetComponent<AudioSource> ().enabled = true;
						}
					} else {
							ObjFly1.GetComponent<AudioSource> ().enabled = true;
				            ObjFly1.GetComponent<AudioSource> ().volume = 0.2f;
					}
			}
			
			// Latches the final phase and ends the snow branch; EnterSnow is cleared only here.
			if (myplayer1.position.z > 1500 && CharControl_upanddown2.myEndState == CharControl_upanddown2.EndState.NONE) {
					EnterFinal = true;
					EnterSnow = false;
			}
			// A new 10 s Fly1-to-Rough coroutine is started every frame in this phase. Meanwhile
			// Rough's volume climbs at 0.1 per second until it passes 0.5.
			if (EnterFinal) {
					StartCoroutine (MusicOver (ObjFly1, ObjRough, 10f));
			if (ObjRough.GetComponent<AudioSource>().volume <=0.5f)
			{
				ObjRough.GetComponent<AudioSource>().volume += Time.deltaTime / 10;
			}
					ObjFly2.GetComponent<AudioSource> ().enabled = false;
			}

			// Death fades at 1/15 per second, so from volume 1 it takes 15 s; Fly1 is cut off at
			// once.
			if (CharControl_upanddown2.myEndState == CharControl_upanddown2.EndState.FALL) {
					EnterFinal = false;
					ObjRough.GetComponent<AudioSource> ().volume -= Time.deltaTime / 10;
					ObjFly2.GetComponent<AudioSource>().volume -= Time.deltaTime / 10;
					ObjFly1.GetComponent<AudioSource>().enabled = false;
					ObjFly1.GetComponent<AudioSource>().volume = 0;
					ObjDeath.GetComponent<AudioSource> ().volume -= Time.deltaTime / 15;
					ObjDeath.GetComponent<AudioSource>().enabled = true;
			}
			// Starts a near-immediate Rough-to-Rebirth swap every frame the RISING state holds.
			if (CharControl_upanddown2.myEndState == CharControl_upanddown2.EndState.RISING) {
					StartCoroutine (MusicOver (ObjRough, ObjRebirth, 0.005f));
					ObjFly2.GetComponent<AudioSource>().enabled = false;
					ObjFly1.GetComponent<AudioSource>().enabled = false;
					ObjDeath.GetComponent<AudioSource>().enabled = false;
			}
			if (EndGame.gameEnd) {
					ObjRebirth.GetComponent<AudioSource> ().volume -= Time.deltaTime / 20;
			}
	
		}

		/// <summary>
		/// Waits the given seconds, then disables Clip1's source and enables Clip2's. switching is
		/// a single bool shared by every running instance, so whichever instance finishes first
		/// sets it false.
		/// </summary>
		public IEnumerator MusicOver (Transform Clip1, Transform Clip2, float length)
		{
				switching = true;
				yield return new WaitForSeconds(length);
					Clip1.GetComponent<AudioSource>().enabled = false;
					Clip2.GetComponent<AudioSource>().enabled = true;
					switching = false;
		}
		/// <summary>
		/// Turns Fly2 on directly, without touching the other layers or the switching flag.
		/// </summary>
		public void startFly2 ()
		{
				ObjFly2.GetComponent<AudioSource> ().enabled = true;

		}
}
