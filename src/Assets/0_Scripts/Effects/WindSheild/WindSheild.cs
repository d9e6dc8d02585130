/*
 * Base for wind shields: Update calls the overridable Direction, SetAlphaSet and SetImageSp hooks,
 * applies optional random flicker, then eases the shown alpha toward the target and scrolls the
 * dust texture.
 */
using UnityEngine;

public class WindSheild : MonoBehaviour {
	protected const float alphaMaxA = 1.0f;
	protected const float alphaMaxB = 0.2f;
	protected const float unholdAlpha = 0.2f;
	protected readonly float windSheildAlpahSp = 2;
	
	[SerializeField] protected MeshRenderer movingDustRdr;
	[SerializeField] protected MeshRenderer outlineRdr;
	protected Material movingDustMat;
	protected Material outlineMat;
	protected Transform myTr;
	protected float alpha;
	protected float _alphaSet;
	protected  float sinAlphaMod = 1.0f;
	private float xOffSet;
	protected bool waving = true;
	
	protected float xOffSetSp = 2;

	public virtual void Start () {
		myTr = transform;
		movingDustMat = movingDustRdr.materials [0];
		if (outlineRdr != null) {
			outlineMat = outlineRdr.materials [0];
		}
	}

	void Update () {
		Direction ();
		SetAlphaSet ();
		SetImageSp ();
		if (waving) {
			AlphaSetWave ();
		}


		SetColor ();
		MovingDustAnimaiton ();
	}

	void AlphaSetWave(){
		// A new flicker factor is drawn with probability about 5 times deltaTime per frame, e.g.
		// 0.1 at 50 fps, roughly five times a second.
		if (Random.Range(0, 1.0f) / Time.deltaTime < 5.0f) {
			sinAlphaMod = Random.Range(0.5f, 1.5f);
		}
		// The factor scales this frame's target, so overrides that do not reassign _alphaSet every
		// frame would compound it.
		_alphaSet *= sinAlphaMod;
	}

	void SetColor(){
		Utility.Approach (ref alpha, _alphaSet, windSheildAlpahSp);
		// Clamping is needed because flicker can raise the target to 1.5.
		Utility.LimitValue (ref alpha, 0, 1);
		movingDustMat.SetColor ("_TintColor", new Color (1, 1, 1, alpha));
		if (outlineMat != null) {
			outlineMat.SetColor ("_TintColor", new Color (1, 1, 1, alpha));
		}
	}

	void MovingDustAnimaiton()
	{
		xOffSet += xOffSetSp * Time.deltaTime;
		movingDustMat.SetTextureOffset ("_MainTex", new Vector2 (xOffSet, 0));
	}

	public virtual void Direction (){
		
	}
	public virtual void SetAlphaSet (){
		
	}
	public virtual void SetImageSp(){
		
	}
}
