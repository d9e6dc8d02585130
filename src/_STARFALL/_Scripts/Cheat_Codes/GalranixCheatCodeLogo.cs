/*
 * Fades a logo sprite and its child TextMesh in and out together. ShowLogo restarts the coroutine
 * from the current alpha. The fade in to 0.5 at 0.1 per second takes 5 s, followed by a 3 s hold
 * and a 20 s fade out. Update copies alpha to both colours every frame.
 */
using UnityEngine;
using System.Collections;

public class GalranixCheatCodeLogo : MonoBehaviour 
{
	private float alpha;

	private SpriteRenderer myRdr;
	private Color myColor;

	private TextMesh myText;

	private Coroutine showLogoRoutine;

	private static GalranixCheatCodeLogo _instance;
	/// <summary>
	/// Looked up lazily with FindObjectOfType on the first access and cached after that.
	/// </summary>
	public static GalranixCheatCodeLogo instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<GalranixCheatCodeLogo>();
			}
			return _instance;
		}
	}

	void Start () 
	{
		myRdr = GetComponent<SpriteRenderer>();
		myColor = myRdr.color;

		myText = GetComponentInChildren<TextMesh>();
	}
	
	void Update () 
	{
		myColor.a = alpha;
		myRdr.color = myColor;
		myText.color = myColor;
	}

	public void ShowLogo()
	{
		// Stops a running fade so that two coroutines never change alpha at the same time.
		if(showLogoRoutine != null)
			StopCoroutine(showLogoRoutine);
		showLogoRoutine = StartCoroutine(ShowLogoCorountine());
	}

	IEnumerator ShowLogoCorountine()
	{
		while(alpha < 0.5f)
		{
			alpha += Time.deltaTime * 0.1f;

			yield return null;
		}

		yield return new WaitForSeconds(3f);

		while(alpha > 0)
		{
			alpha -= Time.deltaTime * 0.025f;

			yield return null;
		}
	}
}
