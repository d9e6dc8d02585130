/*
 * Lights up a crystal once either of two players comes within collectRange, then starts its
 * particles and activates myStar. The first nearby player latches the collected state. From then
 * on brightness climbs every frame until it passes 0.9.
 */
using UnityEngine;

public class CrystalCollect : MonoBehaviour {
    //设置
    public GameObject myStar;
    //受影响
    //前置
    readonly int a = 0;
    readonly int b = 1;
    public Transform[] playerTr = new Transform[2];	//这两个都在inspector赋值
    //后置
    private Transform myTr;
    private bool collected = false;
    //收集范围
    public float collectRange;
    private float myAlpha;

    // Use this for initialization
    void Start () {
        myTr = transform;
        myAlpha = 0.1f;
        // Emission stays off until brightness reaches 0.9.
        GetComponent<ParticleSystem>().enableEmission = false;
    }
    
    // Update is called once per frame
    void Update () {
        //亮度渐增
        GetComponent<SpriteRenderer>().color = new Color(myAlpha, myAlpha, myAlpha, 1f);
        //从vector3中选择距离物体的值来判断是否有角色回收自身
        if (Vector3.Distance(playerTr[a].position, myTr.position) < collectRange || Vector3.Distance(playerTr[b].position, myTr.position) < collectRange) {
            // Never reset to false, so one approach is enough even if the player then leaves.
            collected = true;
        }
        //渐强亮度
        if (collected && myAlpha <= 1) {
            // Rises at 0.5 per second from 0.1, so it reaches 0.9 after about 1.6 s.
            myAlpha += 1f / 2 * Time.deltaTime;
        }
        //亮度大于0.9粒子生成
        if (myAlpha >= 0.9f) {
            GetComponent<ParticleSystem>().enableEmission = true;
            myStar.SetActive(true);
        }
    }
}
