/*
 * Turns a snow particle system on and off based on the second character's z position and the
 * CharacterManager stage. The QuietSnow and FrontSnow flags pick one of three modes. Marker z
 * positions are read once in Start, and emission starts off. The quiet and front layers also
 * freeze their live particles while SnowLevelActiveSymbol.SnowLevelTimeStop is set. The remaining
 * storm layer fades its material tint in past StormStartMark and out before it.
 */
using UnityEngine;


public class SnowAppear : MonoBehaviour {
    private int indexA = 0;
    private int indexB = 1;
    public float SnowBeginMark;
	public float SnowEndMark;

	float StormStartMark;
	float StormEndMark;
	float CheckPoint2Mark;

	GameObject myController;

	float mySnowMod;

	//是否在安静的雪的范围内
	public bool QuietSnow;

	//是否在最前的一层雪范围
	public bool FrontSnow;

	/// <summary>
	/// Tint cached in Start. The storm mode changes this copy and writes it back to the material
	/// every frame.
	/// </summary>
	Color ParticleMaterialColor;

    Transform[] playerTr = new Transform[2];


    // Use this for initialization
    void Start () {
        // Found by object name. Only the second character's z is used in the decisions below.
        playerTr[indexA] = GameObject.Find("Char1").transform;
        playerTr[indexB] = GameObject.Find("Char2").transform;
		//开始下雪
		SnowBeginMark =GameObject.Find("Lv3ToLv4Mark").transform.position.z;
		//结束下雪
		SnowEndMark = GameObject.Find("Lv4ToLv5Mark").transform.position.z;
		//暴雪开始
		StormStartMark = GameObject.Find("StormStartMark").transform.position.z;
		//暴雪结束
		StormEndMark = GameObject.Find("StormEndMark").transform.position.z;

		CheckPoint2Mark = GameObject.Find("CheckPoint_2").transform.position.z;

		GetComponent<ParticleSystem>().enableEmission = false;

		myController = GameObject.Find ("GameController");

		ParticleMaterialColor = GetComponent<ParticleSystem> ().GetComponent<Renderer> ().material.GetColor ("_TintColor");
	}

	
	// Update is called once per frame
	void Update () {


		if (QuietSnow) {
			
			// In stage V, quiet snow falls before the storm marker; past it, snow falls only while
			// windSpeed is 0 or less.
			if (CharacterManager.gameStage == CharacterManager.STAGE.V) {
				//下雪
				if (playerTr[indexB].position.z < StormStartMark) {
					GetComponent<ParticleSystem>().enableEmission = true;
				}else
				{
					if (SnowLevelManager.windSpeed <= 0) {
						//关闭暴雪
						GetComponent<ParticleSystem>().enableEmission = true;
					} 
					else 
					{
						GetComponent<ParticleSystem>().enableEmission = false;
					}

				}

			} 
			else 
			{ 
				// Outside stage V, snow falls only in the 800-unit band ending at CheckPoint_2: z
				// above CheckPoint2Mark - 800 and below CheckPoint2Mark.
				if ((playerTr[indexB].position.z < CheckPoint2Mark)) {
					if (playerTr[indexB].position.z > CheckPoint2Mark - 800f) {
						GetComponent<ParticleSystem>().enableEmission = true;
					} 
					else {
						GetComponent<ParticleSystem>().enableEmission = false;
					}
				} 
				else {
					GetComponent<ParticleSystem>().enableEmission = false;
				}
			}
			//是否暂时雪停止
			if (SnowLevelActiveSymbol.SnowLevelTimeStop) {
				//暂时停止粒子
				ParticleSystem.Particle[] cloud = new ParticleSystem.Particle[GetComponent<ParticleSystem>().particleCount + 1];
				// The buffer holds one more than particleCount. GetParticles returns how many it
				// filled, and only those get zero velocity and are written back. This repeats
				// every frame the flag stays set.
				int alive = GetComponent<ParticleSystem>().GetParticles(cloud);

				//感应范围内的粒子立即停止
				for (int i = 0; i < alive; i++)
				{
					cloud [i].velocity =new Vector3 (0, 0, 0);
				}

				GetComponent<ParticleSystem>().SetParticles(cloud, alive);
			}
		}
		else if (FrontSnow)
		{
			
			// The front layer uses the same band before CheckPoint_2; outside the band it snows
			// only in stage V.
			if ((playerTr[indexB].position.z < CheckPoint2Mark)) {
				if (playerTr[indexB].position.z > CheckPoint2Mark - 800f) {
					GetComponent<ParticleSystem>().enableEmission = true;
				} 
				else 
				{
					if (CharacterManager.gameStage == CharacterManager.STAGE.V) {
						GetComponent<ParticleSystem>().enableEmission = true;
					} 
					else 
					{
						
						GetComponent<ParticleSystem>().enableEmission = false;
					}
				}
			} 
			else 
			{
				if (CharacterManager.gameStage == CharacterManager.STAGE.V) {
					GetComponent<ParticleSystem>().enableEmission = true;
				} 
				else 
				{
					
					GetComponent<ParticleSystem>().enableEmission = false;
				}

			}
			//是否暂时雪停止
			if (SnowLevelActiveSymbol.SnowLevelTimeStop) {
				//暂时停止粒子
				ParticleSystem.Particle[] cloud = new ParticleSystem.Particle[GetComponent<ParticleSystem>().particleCount + 1];
				int alive = GetComponent<ParticleSystem>().GetParticles(cloud);

				//感应范围内的粒子立即停止
				for (int i = 0; i < alive; i++)
				{
					cloud [i].velocity =new Vector3 (0, 0, 0);
				}

				GetComponent<ParticleSystem>().SetParticles(cloud, alive);
			}
		}
		else
		{
			// The tint is written before the alpha is adjusted below, so each change shows one
			// frame later.
			GetComponent<ParticleSystem> ().GetComponent<Renderer> ().material.SetColor ("_TintColor", ParticleMaterialColor);
			// Outside stage V this mode leaves emission unchanged, so it stays off after Start
			// until stage V begins.
			if (CharacterManager.gameStage == CharacterManager.STAGE.V) {
				//在暴雪开始点前面一段距离开始出现雪花
				if (playerTr[indexB].position.z > StormStartMark - 100f) {

					// From 100 units before StormStartMark onward, emission runs except while time
					// is stopped.
					if (SnowLevelActiveSymbol.SnowLevelTimeStop) {
						GetComponent<ParticleSystem> ().enableEmission = false;
					} 
					else {
						GetComponent<ParticleSystem> ().enableEmission = true;
					}
					if (playerTr[indexB].position.z > StormStartMark) {
						// Past the marker, alpha rises at 0.2 per second toward 0.5, so 0 to 0.5
						// takes 2.5 s. Before the marker, alpha falls at the same rate toward 0.
						if (ParticleMaterialColor.a < 0.5f) {
							ParticleMaterialColor += new Color (0, 0, 0, Time.deltaTime/5);
						}
					} else {
						if (ParticleMaterialColor.a > 0) {
							ParticleMaterialColor -= new Color (0, 0, 0, Time.deltaTime/5);
						}
					}
				} else {
					GetComponent<ParticleSystem> ().enableEmission = false;
				}
			} else {
				
			}

        }


    }
}
