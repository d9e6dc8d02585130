/*
 * Full-screen black fade drawn in OnGUI and driven by static state. FadeIn and FadeOut set
 * duration and delay and raise a start flag that Update turns into a direction.
 */
using UnityEngine;

public class FadeEffect : MonoBehaviour
{
	public Texture2D fadeTexture; // 페이드 인, 페이드 아웃을 위한 텍스쳐
	public static float alphaFadeValue = 1; // 현재 텍스쳐의 알파값
	public static bool fadeIn = true; // 페이드 인, 아웃을 결정

	private static float fadeTime; // 페이드에 사용할 시간
	static bool startFadeIn; // 페이드 인을 시작시키는 트리거
	static bool startFadeOut; // 페이드 아웃을 시작시키는 트리거
	static float delay;

	void Awake ()
	{
      startFadeIn = false;
      startFadeOut = false;
		fadeIn = true;
		delay = 0;

		FadeIn ();
	}
   
	void Update ()
	{
		// FadeIn restarts from fully black; FadeOut starts from the current alpha.
		if (startFadeIn) {
			startFadeIn = false;
			fadeIn = true;
			alphaFadeValue = 1;
		}
		if (startFadeOut) {
			startFadeOut = false;
			fadeIn = false;
		}



		if (fadeIn) {
			if(alphaFadeValue > 0){
				// The delay is used up first; alpha then moves 1/fadeTime per second, so a
				// 2-second fade goes from 1 to 0 in about 2 seconds.
				if(delay > 0){
					delay -= Time.deltaTime;
				}else
					alphaFadeValue -= Time.deltaTime * 1 / fadeTime;
			}
		} else {
			if(alphaFadeValue < 1){
				if(delay > 0){
					delay -= Time.deltaTime;
				}else
					alphaFadeValue += Time.deltaTime * 1 / fadeTime;
			}
		}
	}

   
	void OnGUI ()
	{
		if (alphaFadeValue > 0) {
			GUI.color= new Color(0,0,0,alphaFadeValue * GameController.timeScalePauseMod);
			GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), fadeTexture);
		}
	}

	public static void FadeIn (float time = 2, float _delay = 0)
	{
		startFadeIn = true;
		fadeTime = time;
		delay = _delay;
	}

	public static void FadeOut (float time = 2, float _delay = 0)
	{
		startFadeOut = true;
		fadeTime = time;
		delay = _delay;
	}
	/// <summary>
	/// Changes direction without a start flag, so alpha keeps its current value instead of jumping
	/// to 1.
	/// </summary>
	public static void FadeOutReverse(float time = 2, float _delay = 0){
		fadeIn = true;
		fadeTime = time;
		delay = _delay;
	}
}
