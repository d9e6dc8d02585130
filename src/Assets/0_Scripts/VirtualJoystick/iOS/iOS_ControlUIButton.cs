/*
 * ControlUI subclass whose sprite and position hooks have empty bodies.
 */
using UnityEngine;

public class iOS_ControlUIButton : ControlUI {

	public override void SetSprite(){}
	public override void SetUIPos(){}
}
