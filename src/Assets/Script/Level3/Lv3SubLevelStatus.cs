using UnityEngine;

public class Lv3SubLevelStatus : MonoBehaviour
{
	/// <summary>
	/// Lv3SubLevelActivated overwrites this every frame from its lightened flag.
	/// </summary>
	public bool InteractionFinished;



	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}
}
