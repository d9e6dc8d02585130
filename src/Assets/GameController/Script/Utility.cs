/*
 * Looks up the two reflection character transforms by their scene tags.
 */
using UnityEngine;

public static partial class Utility  {
	public static Transform GetA2Tr()
	{
		return GameObject.FindWithTag("Char1_2").transform;
	}
	public static Transform GetB2Tr()
	{
		return GameObject.FindWithTag("Char2_2").transform;
	}
}
