/*
 * Empty Start and Update hooks, so it has no per-frame effect.
 */
using UnityEngine;

public class CreditManager : MonoBehaviour
{

	void Start()
	{
	
	}

	void Update()
	{
	
	}
}
