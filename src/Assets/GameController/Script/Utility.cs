using UnityEngine;

public class Utility  {
	public static void SetAlpha(ref SpriteRenderer sprRdr, float value)
	{
		Color priColor = sprRdr.color; //Primary Color
		sprRdr.color = new Color (priColor.r, priColor.g, priColor.b, value);
	}

	public static void SetAlpha(ref MeshRenderer rdr, float value)
	{
		Color priColor = rdr.material.GetColor("_TintColor");
		rdr.material.SetColor( "_TintColor",new Color(priColor.r, priColor.g, priColor.b, value));
	}

	public static Transform GetATr()
	{
		return GameObject.Find ("Char1").transform;
	}
	public static Transform GetBTr()
	{
		return GameObject.Find ("Char2").transform;
	}
	public static Transform GetA2Tr()
	{
		return GameObject.FindWithTag("Char1_2").transform;
	}
	public static Transform GetB2Tr()
	{
		return GameObject.FindWithTag("Char2_2").transform;
	}
	public static void Approach(ref float origin, float target, float approachSpeed)
	{
		if (origin > target + approachSpeed) origin = origin - approachSpeed * Time.deltaTime;
		else if (origin < target - approachSpeed) origin = origin + approachSpeed * Time.deltaTime;
		else origin = target;
	}
	public static float Distance2D(Vector3 v3, Vector3 u3)
	{
		return Vector2.Distance(new Vector2(v3.x, v3.z), new Vector2(u3.x, u3.z));
	}
}
