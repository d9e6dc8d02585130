using UnityEngine;

//one star of a constellation: the charged stars that reach it ignite it (wholeConstellationIgnite counts them)
public class constellationPuzzleStar : MonoBehaviour {

	public bool isIgnited;
}
