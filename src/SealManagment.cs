/*
 * Applies the seal picked in CharacterData when the character starts: valor, critical, fortitude,
 * extra energy, or a permanent phantom. Heals and GainValor input build up fortitude and valor
 * buffs, each sent to BuffManager and ended ten seconds later through Invoke.
 */
using UnityEngine;

public class SealManagment : MonoBehaviour {
	public AudioClip activeValor;
	public AudioClip activeFortitude;
	public BuffManager buffManager;
	private CharaController chara;
	public bool fortitudeEnable;
	private float fortitudeBuffAmount;
	public bool valorEnable;
	bool valorBuffOn;
	float valorAmount;
	public bool criticalEnable;
	public GameObject uicanvas;
	public ParticleSystem fortitudeEffect;
	public ParticleSystem valorEffect;
	public GameObject phantom;
	GameObject currentphantom;
	bool hopeEnable;
	// Use this for initialization
	void Start () {
		chara = transform.gameObject.GetComponent<CharaController>();
		if (GameObject.Find ("DataHolder")) {
						// Seal 2 only sets criticalEnable; any value outside 1 to 5 enables
						// nothing.
						switch (GameObject.Find ("DataHolder").GetComponent<CharacterData> ().activedSeal) {
						case 1:
								valorEnable = true;
								break;
						case 2:
								criticalEnable = true;
								break;
						case 3:
								fortitudeEnable = true;
								break;
						case 4:
							chara.maxEnergy+=50;
							GetComponent<EnergyManager>().SetEnergy();
								break;
						case 5:
							hopeEnable = true;
							SummonPhantom();
								break;
						}
				}

		// Runs after the switch, so seal 4's extra 50 is included in the starting energy.
		chara.currentEnergy = chara.maxEnergy;
	}
	
	// Update is called once per frame
	void Update () {
		// With the hope seal, the phantom exists only while uicanvas is active: it is destroyed
		// when the canvas hides and spawned again when it returns.
		if(hopeEnable){
			if (uicanvas.activeSelf==false && currentphantom!=null){
				DestroyPhantom();
			}
			else if(uicanvas.activeSelf==true && currentphantom==null){
				SummonPhantom();
			}
		}
	
	}
	
	public void SummonPhantom(){
		currentphantom = (GameObject)Instantiate(phantom, chara.transform.position, Quaternion.Euler (new Vector3(0,90,0)));
		// Set before SetActive(true), so an instance that starts inactive sees it in
		// PhantomController.OnEnable and skips the lifetime countdown.
		currentphantom.GetComponent<PhantomController>().isSealEffect=true;
		currentphantom.SetActive(true);
	}
	
	public void DestroyPhantom(){
		Destroy (currentphantom);
	}
	
	/// <summary>
	/// Each heal adds its share of maxHealth, capped at 0.3; with maxHealth 200, a heal of 20 adds
	/// 0.1, giving a multiplier of 1.1. The first heal starts the buff, and later ones refresh it
	/// with the new amount and restart the 10-second close.
	/// </summary>
	public void GainHeal(float amount){
		if (fortitudeEnable) {
						fortitudeBuffAmount+=(amount/chara.maxHealth);
						if(fortitudeBuffAmount>0.3f)
							fortitudeBuffAmount=0.3f;
						if(!IsInvoking ("FortitudeClose")){
								SoundManager.instance.PlaySingleSFX(activeFortitude);
							fortitudeEffect.Play();
							buffManager.GainBuff(0,"SealFortitude",10.0f,1+fortitudeBuffAmount,0);
							Invoke ("FortitudeClose",10.0f);
						}
						else
						{
							if(fortitudeBuffAmount>=0.3f){
								fortitudeBuffAmount=0.3f;
								buffManager.RefreshBuff("SealFortitude",true,1+fortitudeBuffAmount,0);
								if(IsInvoking("FortitudeClose")){
								CancelInvoke("FortitudeClose");
								Invoke ("FortitudeClose",10.0f);
							}
						}
						else{
							buffManager.RefreshBuff("SealFortitude",true,1+fortitudeBuffAmount,0);
							if(IsInvoking("FortitudeClose")){
								CancelInvoke("FortitudeClose");
								Invoke ("FortitudeClose",10.0f);
							}
						}
				
			}
		}
	}
	
	/// <summary>
	/// Resetting the amount means the next buff builds up again from zero.
	/// </summary>
	void FortitudeClose(){
		fortitudeEffect.Stop();
				fortitudeBuffAmount=0;
	}
	
	/// <summary>
	/// Builds up only while no valor buff runs; with maxHealth 200 the buff fires once the total
	/// reaches 100, and the total restarts at 0.
	/// </summary>
	public void GainValor(float num){
		if (valorEnable && valorBuffOn==false) {
			valorAmount+=num;
						if (valorAmount>=chara.maxHealth*0.5f){
								SoundManager.instance.PlaySingleSFX(activeValor);
								valorAmount=0;
								valorBuffOn =true;
								valorEffect.Play ();
								Invoke ("ValorClose", 10);
								buffManager.GainBuff(0,"SealValor",10,1.5f,0);
						}
		}
	}

	void ValorClose(){
		valorBuffOn =false;
		valorEffect.Stop ();
	}
}
