using UnityEngine;
using Xunit;
using L = Levels12;
using CC = CharControl_upanddown2;

// J19 Level I lighthouses and constellation boosts: a lighthouse charges while a star stands at its tower, clears
// its clouds and lifts the pair past its top; ignite stars light near a star; a constellation boosts once charged.
public class J19LighthousesAndBoostsTests : GameTest {
	Flight f;

	void Build (System.Action<Flight> extra) {
		f = Flight.Build(new Vector3(-3f, 0f, 100f), new Vector3(3f, 0f, 100f), fl => {
			Sounds.Build(6, 0f, 1000f);
			Flash();
			extra(fl);
		});
		CharacterManager.gameStage = CharacterManager.STAGE.I;
	}

	// a light column on a tower 10 wide and 40 long at z 200
	static T House<T> (Flight fl, string particleChild) where T : MonoBehaviour {
		Transform tower = new GameObject("Tower").transform;
		tower.position = new Vector3(0f, 0f, 200f);
		tower.localScale = new Vector3(10f, 1f, 40f);
		GameObject go = new GameObject("LightHouse", typeof(MeshRenderer));
		go.transform.position = tower.position;
		if (particleChild == null) go.AddComponent<ParticleSystem>();
		else L.Child(go.transform, particleChild).gameObject.AddComponent<ParticleSystem>();
		T house = go.AddComponent<T>();
		Set(house, "myTower", tower);
		Set(house, "scaleSpeed", 20f);
		Set(house, "playerTr", new[] { fl.a, fl.b });
		return house;
	}

	// how far B went in one more frame beyond its own flight
	float Lift () {
		float z = f.b.position.z;
		Host.Step();
		return f.b.position.z - z - CharacterManager.upSpeed[1] * Time.deltaTime;
	}

	[Fact]
	public void LighthouseGrowsWhileAStarStandsAtItThenClearsItsCloudsAndLiftsThePairPastItsTop () {
		LightHouse house = null;
		ClearDarkCloud cloud = null;
		Build(fl => {
			L.Container("Container_Thunder", 1);
			house = House<LightHouse>(fl, "Beam");
			house.myParticle = house.transform.Find("Beam");
			house.boostDist = 30f;
			house.myCloud = new GameObject("Clouds");
			cloud = L.Cloud(new Vector3(40f, 0f, 260f), house.myCloud.transform);
		});
		Renderer beam = house.GetComponent<Renderer>();
		f.Hold(new Vector3(30f, 0f, 195f), new Vector3(36f, 0f, 195f), 0.5f);
		Assert.Equal(0f, house.transform.localScale.z);
		Assert.False(beam.enabled);

		f.Hold(new Vector3(2f, 0f, 195f), new Vector3(36f, 0f, 195f), 1f);
		Assert.InRange(house.transform.localScale.z, 18f, 22f);
		Assert.True(beam.enabled);
		Assert.False(house.chargeDone);

		f.Hold(new Vector3(2f, 0f, 195f), new Vector3(36f, 0f, 195f), 40f / 30f);
		Assert.True(house.chargeDone);
		Assert.True(house.myParticle.GetComponent<ParticleSystem>().enableEmission);
		Assert.Equal(220f, house.TopPosition.z, 1);
		Assert.False(cloud.GetComponent<Collider>().enabled);
		Assert.Equal(200f, cloud.transform.Find("Rain").GetComponent<ParticleSystem>().emissionRate);

		Assert.True(Lift() < 0.01f);
		f.Hold(new Vector3(-2f, 0f, 230f), new Vector3(2f, 0f, 230f), 1.5f);
		Assert.True(CC.hittingForcedEnd);
		Assert.Equal(10f / 30f, Lift(), 2);
		NoErrors();
	}

	[Fact]
	public void LighthouseForTwoChargesOnlyWhileBothStarsStandAtIt () {
		LightHouseForTwo house = null;
		Build(fl => house = House<LightHouseForTwo>(fl, null));
		f.Hold(new Vector3(2f, 0f, 195f), new Vector3(36f, 0f, 195f), 1f);
		Assert.Equal(0f, house.transform.localScale.z);
		f.Hold(new Vector3(2f, 0f, 195f), new Vector3(-2f, 0f, 205f), 1f);
		Assert.True(house.GetComponent<Renderer>().enabled);
		Assert.False(LightHouseForTwo.chargeDone);
		f.Hold(new Vector3(2f, 0f, 195f), new Vector3(-2f, 0f, 205f), 40f / 30f);
		Assert.True(LightHouseForTwo.chargeDone);
		Assert.True(house.GetComponent<ParticleSystem>().enableEmission);
		Assert.True(CC.hittingForcedEnd);
		NoErrors();
	}

	static IgniteStar Ignite<T> (Vector3 pos, Flight fl) where T : IgniteStar {
		GameObject go = new GameObject("IgniteStar");
		go.transform.position = pos;
		L.Child(go.transform, "Circle").gameObject.AddComponent<MeshRenderer>();
		foreach (string p in new[] { "Spark", "Sphere_spark" }) L.Child(go.transform, p).gameObject.AddComponent<ParticleSystem>().enableEmission = false;
		T star = go.AddComponent<T>();
		star.playerTr = new[] { fl.a, fl.b };
		return star;
	}

	[Fact]
	public void IgniteStarLightsWithinSixAndTheSmallStarLightsOnceBothBigOnesAre () {
		IgniteStar left = null, right = null;
		IgniteStar_small small = null;
		Build(fl => {
			left = Ignite<IgniteStar>(new Vector3(-20f, 0f, 200f), fl);
			right = Ignite<IgniteStar>(new Vector3(20f, 0f, 200f), fl);
			small = (IgniteStar_small)Ignite<IgniteStar_small>(new Vector3(0f, 0f, 210f), fl);
			small.bigStars = new[] { left.transform, right.transform };
		});
		f.Hold(new Vector3(-20f, 0f, 193f), new Vector3(20f, 0f, 180f), 10f / 30f);
		Assert.False(left.isIgnited);
		f.Hold(new Vector3(-20f, 0f, 195f), new Vector3(20f, 0f, 180f), 10f / 30f);
		Assert.True(left.isIgnited);
		Assert.True(left.transform.Find("Spark").GetComponent<ParticleSystem>().enableEmission);
		Assert.False(right.isIgnited);
		Assert.False(small.isIgnited);
		f.Hold(new Vector3(-20f, 0f, 195f), new Vector3(20f, 0f, 195f), 2f);
		Assert.True(small.isIgnited);
		Assert.True(left.brightness > 0.4f);
		Assert.Equal(left.brightness, left.transform.Find("Circle").GetComponent<Renderer>().material.GetColor("_TintColor").a, 2);
		NoErrors();
	}

	static SymbolParamidStar Symbol (Transform parent, Vector3 pos) {
		Transform t = L.Child(parent, "SymbolStar");
		t.position = pos;
		L.Child(t, "Circle").gameObject.AddComponent<MeshRenderer>();
		L.Child(t, "Sphere_spark").gameObject.AddComponent<ParticleSystem>();
		return t.gameObject.AddComponent<SymbolParamidStar>();
	}

	[Fact]
	public void ConstellationBoostsAndDrawsItsLineOnlyOnceAllItsStarsAreCharged () {
		LightBoost boost = null;
		SymbolParamidStar one = null, two = null;
		starLine line = null;
		Build(fl => {
			boost = new GameObject("LightBoost", typeof(SpriteRenderer)).AddComponent<LightBoost>();
			boost.transform.position = new Vector3(0f, 0f, 220f);
			boost.playerTr = new[] { fl.a, fl.b };
			one = Symbol(boost.transform, new Vector3(-10f, 0f, 200f));
			two = Symbol(boost.transform, new Vector3(10f, 0f, 240f));
			line = new GameObject("StarLine", typeof(SpriteRenderer)).AddComponent<starLine>();
			line.LineStar1 = one.gameObject;
			line.LineStar2 = two.gameObject;
		});
		NewSoundManager sound = NewSoundManager.instance;
		f.Hold(new Vector3(-10f, 0f, 195f), new Vector3(0f, 0f, 190f), 1f);
		Assert.True(one.Constellationcharged);
		Assert.False(two.Constellationcharged);
		Assert.Equal(1, sound.Lv3Sounds[0].oneShots.Count);
		Assert.Equal(0f, boost.GetComponent<SpriteRenderer>().color.a);
		Assert.False(line.GetComponent<SpriteRenderer>().enabled);
		Assert.True(Lift() < 0.01f);

		f.Hold(new Vector3(-10f, 0f, 210f), new Vector3(10f, 0f, 235f), 1.5f);
		Assert.True(two.Constellationcharged);
		Assert.Equal(1, sound.Lv3Sounds[1].oneShots.Count);
		Assert.InRange(boost.GetComponent<SpriteRenderer>().color.a, 0.6f, 0.8f);
		Assert.True(line.GetComponent<SpriteRenderer>().enabled);
		Assert.InRange(line.GetComponent<SpriteRenderer>().color.a, 0.4f, 0.6f);
		Assert.Equal(10f / 30f, Lift(), 2);
		NoErrors();
	}
}
