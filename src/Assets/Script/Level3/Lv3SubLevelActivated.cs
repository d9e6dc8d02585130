/*
 * Reveals the next part of a sub-level once the current one is complete, and reports completion
 * through lightened. Update copies lightened into the Lv3SubLevelStatus on the same object every
 * frame. In the normal mode, completion means every SymbolParamidStar under the active Symbol
 * child is charged. It then zooms the camera out once, flags the fallen star, and either lights
 * its own Ulightup pattern before setting lightened or, for pyramid steps, sets lightened at once.
 * In DrawLineStar mode, completion comes from the child Lv3SymbolDrawingStar, and the next
 * sub-level's Ulightup fades in and out instead.
 */
using UnityEngine;

public class Lv3SubLevelActivated : MonoBehaviour {
    public bool activated;
    public bool beginlight;
    public bool lightened;

    /// <summary>
    /// When true, completion sets lightened immediately and skips this object's own light-up
    /// animation.
    /// </summary>
    public bool Pyramid;     //此处意为是否是金字塔状下一级光点激活

    /// <summary>
    /// Makes CameraManager.ZoomOut run once instead of on every frame that activated stays true.
    /// </summary>
    bool hasZoomed;

	private static bool checkPointUnlocked;

	public GameObject myStar;
	public GameObject nextSymbol;
	public GameObject nextTop;

	/// <summary>
	/// Delay before lighting. It starts at 0 and nothing in this class assigns it, so lighting
	/// begins on the first frame that activated is true.
	/// </summary>
	float waitstarTime;
	float lightAlpha;
	public Sprite original;

	public bool DrawLineStar;  //是否是最前面两个子关卡
	public  GameObject nextLightUp;
     float LightUpAlpha;


    // Use this for initialization
    void Start () {
		activated = false;
		checkPointUnlocked = false;

        if (DrawLineStar==false)
        {
            if (nextSymbol)
            {
                // The symbol is made transparent while still active, because
                // GetComponentsInChildren skips inactive children by default, and only then
                // deactivated.
                setinvisible(nextSymbol, true);
                nextSymbol.SetActive(false);

            }


            if (nextTop)
            {
                nextTop.GetComponent<SpriteRenderer>().enabled = false;
                // Renderer off and alpha 0. The later fade-in adds deltaTime to alpha from this
                // starting point.
                nextTop.GetComponent<SpriteRenderer>().color = new Color( 1f,1f,1f,0f);


            }
        }
        
        
	}
	
	// Update is called once per frame
	void Update () {

        // Requires a Lv3SubLevelStatus on the same object. Copying every frame keeps
        // InteractionFinished equal to lightened.
        GetComponent<Lv3SubLevelStatus>().InteractionFinished = lightened;

        if (DrawLineStar == false)
        {

            if (transform.Find("Symbol").gameObject.activeSelf)
            {


                // activated is recomputed only while Symbol is active. It starts true and any
                // uncharged SymbolParamidStar clears it, so it stays true when there are no such
                // children. While Symbol is inactive, the previous value is kept.
                SymbolParamidStar[] childModularcomponent = GetComponentsInChildren<SymbolParamidStar>();

                activated = true;

                for (int i = 0; i < childModularcomponent.Length; i++)
                {
                    if (childModularcomponent[i].Constellationcharged == false)
                    {
                        activated = false;
                    }
                }

            }


            if (activated)
            {


                if (!hasZoomed)
                {
                    hasZoomed = true;
                    CameraManager.ZoomOut(6f);
                }

                if (myStar != null)
                {
                    myStar.GetComponent<FallenStarAuto>().Archactivated = true;
                }

                if (waitstarTime > 0)
                {
                    waitstarTime -= Time.deltaTime;

                }
                else
                {
                    //判断是否是金字塔状的前进状态
                    if (Pyramid == false)
                    {
                        //如果不是
                        beginlight = true;
                    }
                    else
                    {
                        // Pyramid steps count as finished at once. The next symbol and light blob
                        // start fading in, and nextTop reaches full alpha after about 1 s.
                        lightened = true;
                        nextSymbol.SetActive(true);
                        // Each call adds deltaTime to each child alpha still below 0.4, so running
                        // it every frame settles the children just above 0.4 after about 0.4 s.
                        setinvisible(nextSymbol, false);
                        nextTop.GetComponent<SpriteRenderer>().enabled = true;
                        if (nextTop.GetComponent<SpriteRenderer>().color.a < 1)
                        {
                            nextTop.GetComponent<SpriteRenderer>().color += new Color(0, 0, 0, Time.deltaTime);

                        }
                    }

                }

            }



            // beginlight is never cleared, so this block keeps running every frame once set.
            if (beginlight)
            {

                //新中心星图案出现
                nextSymbol.SetActive(true);
                setinvisible(nextSymbol, false);
                //新光团出现
                nextTop.GetComponent<SpriteRenderer>().enabled = true;
                if (nextTop.GetComponent<SpriteRenderer>().color.a < 1)
                {
                    nextTop.GetComponent<SpriteRenderer>().color += new Color(0, 0, 0, Time.deltaTime);

                }

                //图案逐渐点亮
                transform.Find("Ulightup").GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, lightAlpha);
                // The color is written before lightAlpha changes, so the visible alpha lags one
                // frame. At 1 per second, lightAlpha passes 0.8 after about 0.8 s, and the sprite
                // swap follows.
                if (lightAlpha < 0.8f)
                {
                    lightAlpha += Time.deltaTime;
                }
                else
                {
                    transform.GetComponent<SpriteRenderer>().sprite = original;
                }
            }
            //图案缩减为零
            if (transform.GetComponent<SpriteRenderer>().sprite == original)
            {
                if (lightAlpha > 0f)
                {

                    // While beginlight is still true, the block above adds deltaTime whenever
                    // lightAlpha is below 0.8, so the net drop is deltaTime per frame. Going from
                    // 0.8 to 0 takes about 0.8 s, after which lightened is set.
                    lightAlpha -= Time.deltaTime * 2;

                }
                else
                {
                    lightened = true;
                }
            }
        }
        else   //最前面两个子关卡
        {
            // Requires a child named SymbolDrawingStar. lightened copies that child's flag and is
            // never set back to false in this class.
            if (transform.Find("SymbolDrawingStar").GetComponent<Lv3SymbolDrawingStar>().lightened)
           {
               lightened = true;
           }
            //如果下一个子关卡是金字塔状的前进状态
            if (nextLightUp&&lightened)
            {

                if (waitstarTime > 0)
                {
                    waitstarTime -= Time.deltaTime;

                }
                else
                {
                    nextLightUp.transform.Find("Ulightup").GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, LightUpAlpha);

                    // LightUpAlpha rises at 1 per second until it reaches 1, and then the next
                    // sub-level's Ulightup sprite is swapped. After the swap only the decrement
                    // below runs, so alpha falls by deltaTime per frame.
                    if (LightUpAlpha < 1f&&nextLightUp.transform.Find("Ulightup").GetComponent<SpriteRenderer>().sprite != original)
                    {

                        LightUpAlpha += Time.deltaTime;



                    }
                    else if(LightUpAlpha >= 1f)
                    {
                        nextLightUp.transform.Find("Ulightup").GetComponent<SpriteRenderer>().sprite = original;


                    }

                    //图案变化为原来的图
                    if (nextLightUp.transform.Find("Ulightup").GetComponent<SpriteRenderer>().sprite == original)
                    {

                        //图案缩小
                        LightUpAlpha -= Time.deltaTime;
                    }
                }

            }

        }
    }
	/// <summary>
	/// With status true, every SpriteRenderer on Target and its active descendants becomes white at
	/// alpha 0. With status false, one reveal step runs: each renderer below alpha 0.4 gains
	/// deltaTime, so the caller has to repeat it every frame.
	/// </summary>
	public void setinvisible(GameObject Target,bool status)
	{

		SpriteRenderer[] childModularcomponent;

		if (status)
		{
			//图案变为透明
			childModularcomponent = Target.GetComponentsInChildren<SpriteRenderer>();

			for (int i = 0; i < childModularcomponent.Length; i++)
			{

				childModularcomponent[i].color = new Color(1, 1, 1, 0);
			}
		}
		else
		{
			childModularcomponent = Target.GetComponentsInChildren<SpriteRenderer>();

			for (int i = 0; i < childModularcomponent.Length; i++)
			{
				//图案出现
				if (childModularcomponent[i].color.a<0.4f)
				{
					childModularcomponent[i].color += new Color(0, 0, 0, Time.deltaTime);
				}
			}


		}

	}
}
