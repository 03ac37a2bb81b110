/*
 * A collectible pickup. When enabled it bursts out in a random horizontal direction, brakes to a
 * stop, then homes in on the object named "Character" until a "Player"-tagged collider touches it.
 * essentialType (1–5) picks the particle tint and the CharaController gain method. On pickup it
 * also reports the type to ScenarioData when a DataHolder object exists, plays a UI sound and
 * destroys itself.
 */
using UnityEngine;
using System.Collections;

public class Essential : MonoBehaviour
{
	public AudioClip gainessentialSound;
	public int essentialType;
	public ParticleSystem particle1;
	public ParticleSystem particle2;

	private ScenarioData sce_data;
	private Vector3 direction;
	private Rigidbody rigid;
	private float reflectspd;
	private bool isactive;
	private GameObject character;
	private Vector3 dir;
	private Vector3 offset;

	void Awake ()
	{
		offset = new Vector3(0f, 0.5f, 0f);
		dir = new Vector3();
		if(GameObject.Find("DataHolder"))
		{
			sce_data = GameObject.Find("DataHolder").GetComponent<ScenarioData>();
		}
		// Types outside 1–5 leave the particle systems' existing start colours unchanged.
		switch(essentialType)
        {
		case 1:	// valor
			particle1.startColor = new Color (1.0f, 0.0f, 0.0f, 1.0f);
			particle2.startColor = new Color (1.0f, 0.0f, 0.0f, 1.0f);
        	break;
		case 2:	// justice
			particle1.startColor = new Color (1.0f, 1.0f, 0.0f, 1.0f);
			particle2.startColor = new Color (1.0f, 1.0f, 0.0f, 1.0f);
			break;
		case 3: // fortitude
			particle1.startColor = new Color (0.0f, 1.0f, 0.0f, 1.0f);
			particle2.startColor = new Color (0.0f, 1.0f, 0.0f, 1.0f);
        	break;
		case 4: // wisdom
			particle1.startColor = new Color (0.0f, 0.3f, 1.0f, 1.0f);
			particle2.startColor = new Color (0.0f, 0.3f, 1.0f, 1.0f);
			break;
		case 5: // hope
			particle1.startColor = new Color (1.0f, 0.0f, 1.0f, 1.0f);
			particle2.startColor = new Color (1.0f, 0.0f, 1.0f, 1.0f);
        	break;
		}
		if(GameObject.Find("Character"))
		{
			character = GameObject.Find("Character");
		}
	}

	void OnEnable()
	{
		reflectspd = Random.Range(4f, 6f);
		rigid = GetComponent<Rigidbody>();
		float rate = Random.Range (0.5f, 2f);
		var vector = Random.insideUnitCircle.normalized * rate;
		direction = new Vector3(vector.x, 0, vector.y);
		Vector3 horizon = direction.normalized;
		float dis = direction.magnitude;
		// dis is the random length (0.5–2) of direction. Setting y to 1/dis and then multiplying
		// by 70*dis makes the horizontal push scale with dis while the upward push stays 70. For
		// example, dis 2 gives 140 sideways and dis 0.5 gives 35 sideways, both with 70 upward.
		horizon = new Vector3 (horizon.x, 1f/dis, horizon.z);
		rigid.AddForce (horizon * 70f * dis);
		StartCoroutine ("Stop");
	}

	/// <summary>
	/// Runs once per enable. After 0.5 s of free flight the velocity is blended linearly to zero
	/// over the next 0.5 s. Then gravity is switched off and Flying starts every 0.1 s.
	/// </summary>
	IEnumerator Stop()
	{
		yield return new WaitForSeconds (0.5f);
		Vector3 startv = rigid.velocity;
		float startTime = Time.time;
		while (Time.time < startTime + 0.5f) {
			rigid.velocity = Vector3.Lerp (startv, Vector3.zero, (Time.time - startTime) / 0.5f);
			yield return null;
		}
		rigid.useGravity = false;
		InvokeRepeating ("Flying", 0f, 0.1f);
	}

	void Stopping()
	{
		rigid.useGravity = false;
		InvokeRepeating ("Flying", 0.2f, 0.1f);
	}

	void Flying()
	{
		rigid.useGravity = false;
		// Each tick adds 2 units/s of velocity toward a point 0.5 above the character, so speed
		// keeps building while it chases.
		dir = (character.transform.position - transform.position + offset).normalized;
		rigid.velocity += dir * 2f;
	}

	void OnTriggerEnter(Collider col)
	{
		// isactive stops a second trigger call from collecting the pickup again before Destroy
		// takes effect at the end of the frame.
		if (col.CompareTag ("Player") && !isactive) {
			isactive = true;
			if (sce_data != null)
				sce_data.GainEssential (essentialType);
			GainBuff (col.GetComponent<CharaController> ());
			SoundManager.instance.PlaySingleUISFX (gainessentialSound);
			Destroy (gameObject);
		}
	}

	void GainBuff(CharaController chara)
	{
		switch (essentialType) {
		case 1:
			chara.GainValorEssential ();
			break;
		case 2:
			chara.GainJusticeEssential ();
			break;
		case 3:
			chara.GainFortitudeEssential ();
			break;
		case 4:
			chara.GainWisdomEssnetial ();
			break;
		case 5:
			chara.GainHopeEssential ();
			break;
		}
	}

	void Reflection()
	{
		RaycastHit hit;
		if (Physics.Raycast (transform.position, rigid.velocity, out hit))
		{
			Vector3 direction = Vector3.Reflect ((hit.point - transform.position).normalized, hit.normal);
			rigid.velocity = direction * reflectspd;
		}
	}
}
