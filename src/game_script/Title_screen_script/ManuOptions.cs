/*
 * Base menu option. Activate does nothing unless a subclass overrides it.
 */
using UnityEngine;

public class ManuOptions : MonoBehaviour {

	public virtual void Activate () {
	
	}
}
