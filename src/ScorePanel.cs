/*
 * Runs the end-of-round results panel. ShowPanel records the active character's five power levels
 * and experience, applies this round's rewards, adds the final score to faith (capped at 500),
 * saves, and then starts ShowInfo. ShowInfo reveals keys, time, fervor and kills in half-second
 * steps. It then animates each power bar and the faith bar from the recorded values toward the
 * saved new ones, and finally shows the next button. OnEnable caches the data components that
 * ShowPanel reads.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ScorePanel : MonoBehaviour {
	public AudioClip checkedSound;
	private CharacterData charaData;
	private ScenarioData scenarioData;
	public GameObject keySum;
	public Text timeText;
	public Text fervorText;
	public Text enemyText;
	public GameObject mightSum;
	public Image faithBar;
	public Text faithText;
	public GameObject lufaImage;
	public GameObject herlImage;
	public GameObject nextBtn;
	public AudioClip victorySound;
	public AudioClip levelupSound;
	/// <summary>
	/// Pre-reward experience for powers 1 to 5, copied in ShowPanel before the gains are applied so
	/// the bars first show the old state.
	/// </summary>
	private int power1exp;
	private int power2exp;
	private int power3exp;
	private int power4exp;
	private int power5exp;
	/// <summary>
	/// Pre-reward levels matching the experience fields above; they also size each bar's
	/// denominator.
	/// </summary>
	private int power1lvl;
	private int power2lvl;
	private int power3lvl;
	private int power4lvl;
	private int power5lvl;
	public Text might1Level;
	public Text might2Level;
	public Text might3Level;
	public Text might4Level;
	public Text might5Level;
	public Image might1Exp;
	public Image might2Exp;
	public Image might3Exp;
	public Image might4Exp;
	public Image might5Exp;
	/// <summary>
	/// Essential amounts read from the scenario for indices 1 to 5 and passed in that order to
	/// PowerGainEssential.
	/// </summary>
	private int essentialV;
	private int essentialJ;
	private int essentialF;
	private int essentialW;
	private int essentialH;
	/// <summary>
	/// Header labels that OnEnable overwrites with English words when the selected language is 2.
	/// </summary>
	public Text timetext;
	public Text fevertext;
	public Text killnumtext;
	public Text mighttext;
	public Text faithtext;

	/// <summary>
	/// The power arrays must be copied before PowerGainExp and PowerGainEssential. The copies drive
	/// the first bar display, while ShowInfo later reads the updated arrays as its targets.
	/// </summary>
	void ShowPanel() {
		//calculate essential earning
		essentialV=scenarioData.GetEssential(1);
		essentialJ=scenarioData.GetEssential(2);
		essentialF=scenarioData.GetEssential(3);
		essentialW=scenarioData.GetEssential(4);
		essentialH=scenarioData.GetEssential(5);

		//earning might
		lufaImage.SetActive(false);
		herlImage.SetActive(false);

		// Characters 1 and 2 use separate data objects. With any other value neither portrait is
		// shown and the power fields keep whatever they last held.
		if(charaData.GetActiveCharacter()==1) {
			lufaImage.SetActive(true);

			power1exp=charaData.currentLufa.powerExp[1];
			power2exp=charaData.currentLufa.powerExp[2];
			power3exp=charaData.currentLufa.powerExp[3];
			power4exp=charaData.currentLufa.powerExp[4];
			power5exp=charaData.currentLufa.powerExp[5];

			power1lvl=charaData.currentLufa.powerLevel[1];
			power2lvl=charaData.currentLufa.powerLevel[2];
			power3lvl=charaData.currentLufa.powerLevel[3];
			power4lvl=charaData.currentLufa.powerLevel[4];
			power5lvl=charaData.currentLufa.powerLevel[5];

			charaData.currentLufa.PowerGainExp(scenarioData.enemyDefeted);
			charaData.currentLufa.PowerGainEssential(essentialV,essentialJ,essentialF,essentialW,essentialH);
		}else if(charaData.GetActiveCharacter()==2) {
			herlImage.SetActive(true);

			power1exp=charaData.currentHerl.powerExp[1];
			power2exp=charaData.currentHerl.powerExp[2];
			power3exp=charaData.currentHerl.powerExp[3];
			power4exp=charaData.currentHerl.powerExp[4];
			power5exp=charaData.currentHerl.powerExp[5];
			
			power1lvl=charaData.currentHerl.powerLevel[1];
			power2lvl=charaData.currentHerl.powerLevel[2];
			power3lvl=charaData.currentHerl.powerLevel[3];
			power4lvl=charaData.currentHerl.powerLevel[4];
			power5lvl=charaData.currentHerl.powerLevel[5];
			
			charaData.currentHerl.PowerGainExp(scenarioData.enemyDefeted);
			charaData.currentHerl.PowerGainEssential(essentialV,essentialJ,essentialF,essentialW,essentialH);
		}

		//visual the might
		might1Level.text=power1lvl.ToString();
		might2Level.text=power2lvl.ToString();
		might3Level.text=power3lvl.ToString();
		might4Level.text=power4lvl.ToString();
		might5Level.text=power5lvl.ToString();

		// Experience for the next level is 100 plus 25 per level, so level 2 with 75 experience
		// fills 75/150 = 0.5 of the bar.
		might1Exp.fillAmount=(float)power1exp/(100+((float)power1lvl*25));
		might2Exp.fillAmount=(float)power2exp/(100+((float)power2lvl*25));
		might3Exp.fillAmount=(float)power3exp/(100+((float)power3lvl*25));
		might4Exp.fillAmount=(float)power4exp/(100+((float)power4lvl*25));
		might5Exp.fillAmount=(float)power5exp/(100+((float)power5lvl*25));


		//visualize faith
		float fill=((float)charaData.currentFaith/500f)*515f;
		faithBar.rectTransform.sizeDelta=new Vector2(fill,faithBar.rectTransform.sizeDelta.y);
		faithText.text=charaData.currentFaith.ToString()+"/500";

		//new faith
		charaData.currentFaith+=scenarioData.finalScore;
		if(charaData.currentFaith>500) {
			 charaData.currentFaith=500;
		}
		charaData.SaveCharacterInfo();

		//start showing
		StartCoroutine("ShowInfo");
	}

	/// <summary>
	/// Every step reads charaData and scenarioData after ShowPanel has updated them, so each
	/// animation moves toward the post-reward state.
	/// </summary>
	IEnumerator ShowInfo() {
		float startTime=0f;

		yield return new WaitForSeconds(.5f);//key
		// Activates the first completedMap children of keySum, so keySum needs at least that many
		// children.
		for(var i=0;i<scenarioData.completedMap;i++) {
			keySum.transform.GetChild(i).gameObject.SetActive(true);
		}

		yield return new WaitForSeconds(.5f);//time
		// Splits seconds into minutes and seconds, so a gameTime of 125 gives "02 : 05".
		timeText.text=Mathf.Floor(scenarioData.gameTime/60).ToString("00")+" : "+(scenarioData.gameTime%60).ToString("00");
		SoundManager.instance.PlaySingleUISFX(checkedSound);

		yield return new WaitForSeconds(.5f);//fervor
		fervorText.text=scenarioData.fervorLevel.ToString();
		SoundManager.instance.PlaySingleUISFX(checkedSound);

		yield return new WaitForSeconds(.5f);//enemy
		enemyText.text=scenarioData.enemyDefeted.ToString();
		SoundManager.instance.PlaySingleUISFX(checkedSound);

		yield return new WaitForSeconds(.5f);//might
		// Child i of mightSum stands for power i+1 and needs children named fill (an Image) and
		// level (a Text).
		for(var i=0;i<mightSum.transform.childCount;i++) {
			if(charaData.GetActiveCharacter()==1) {

				float amount=(float)charaData.currentLufa.powerExp[i+1]/(100f+((float)(charaData.currentLufa.powerLevel[i+1]*25)));

				// If the new fraction is above the bar's current fill, the bar eases up to it over
				// half a second and the level text is refreshed afterwards.
				if(amount>mightSum.transform.GetChild(i).Find("fill").GetComponent<Image>().fillAmount) {
					startTime=Time.time;
					while(Time.time<startTime+.5f) {
						// Lerping from the current fill with a growing factor gives an ease-out
						// toward the target, waiting one frame per pass.
						mightSum.transform.GetChild(i).Find("fill").GetComponent<Image>().fillAmount=Mathf.Lerp(mightSum.transform.GetChild(i).Find("fill").GetComponent<Image>().fillAmount,amount,(Time.time-startTime)/.5f);
						yield return null;
					}
					mightSum.transform.GetChild(i).Find("level").GetComponent<Text>().text=charaData.currentLufa.powerLevel[i+1].ToString();
					SoundManager.instance.PlaySingleUISFX(checkedSound);

				}else if(charaData.currentLufa.powerLevel[i+1]>int.Parse(mightSum.transform.GetChild(i).Find("level").GetComponent<Text>().text)) {

					//level up
					startTime=Time.time;
					while(Time.time<startTime+.25f) {
						mightSum.transform.GetChild(i).Find("fill").GetComponent<Image>().fillAmount=Mathf.Lerp(mightSum.transform.GetChild(i).Find("fill").GetComponent<Image>().fillAmount,1,(Time.time-startTime)/.25f);
						yield return null;
					}

					mightSum.transform.GetChild(i).Find("level").GetComponent<Text>().text=charaData.currentLufa.powerLevel[i+1].ToString();

					mightSum.transform.GetChild(i).Find("fill").GetComponent<Image>().fillAmount=0;
					startTime=Time.time;
					while(Time.time<startTime+.25f) {
						mightSum.transform.GetChild(i).Find("fill").GetComponent<Image>().fillAmount=Mathf.Lerp(mightSum.transform.GetChild(i).Find("fill").GetComponent<Image>().fillAmount,amount,(Time.time-startTime)/.25f);
						yield return null;
					}
					SoundManager.instance.PlaySingleUISFX(levelupSound);

				}
			}else if(charaData.GetActiveCharacter()==2) {
				
				float amount=(float)charaData.currentHerl.powerExp[i+1]/(100f+((float)(charaData.currentHerl.powerLevel[i+1]*25)));
				
				if(amount>mightSum.transform.GetChild(i).Find("fill").GetComponent<Image>().fillAmount) {
					startTime=Time.time;
					while(Time.time<startTime+.5f) {
						mightSum.transform.GetChild(i).Find("fill").GetComponent<Image>().fillAmount=Mathf.Lerp(mightSum.transform.GetChild(i).Find("fill").GetComponent<Image>().fillAmount,amount,(Time.time-startTime)/.5f);
						yield return null;
					}
					mightSum.transform.GetChild(i).Find("level").GetComponent<Text>().text=charaData.currentHerl.powerLevel[i+1].ToString();
					SoundManager.instance.PlaySingleUISFX(checkedSound);
				}else if(charaData.currentHerl.powerLevel[i+1]>int.Parse(mightSum.transform.GetChild(i).Find("level").GetComponent<Text>().text)) {
					
					//level up
					startTime=Time.time;
					while(Time.time<startTime+.25f) {
						mightSum.transform.GetChild(i).Find("fill").GetComponent<Image>().fillAmount=Mathf.Lerp(mightSum.transform.GetChild(i).Find("fill").GetComponent<Image>().fillAmount,1,(Time.time-startTime)/.25f);
						yield return null;
					}
					
					mightSum.transform.GetChild(i).Find("level").GetComponent<Text>().text=charaData.currentHerl.powerLevel[i+1].ToString();
					
					mightSum.transform.GetChild(i).Find("fill").GetComponent<Image>().fillAmount=0;
					startTime=Time.time;
					while(Time.time<startTime+.25f) {
						mightSum.transform.GetChild(i).Find("fill").GetComponent<Image>().fillAmount=Mathf.Lerp(mightSum.transform.GetChild(i).Find("fill").GetComponent<Image>().fillAmount,amount,(Time.time-startTime)/.25f);
						yield return null;
					}
					SoundManager.instance.PlaySingleUISFX(levelupSound);
				}
			}
			 
			// A quarter-second pause separates each power, whether or not it changed.
			yield return new WaitForSeconds(.25f);
		}

		yield return new WaitForSeconds(.5f);//faith
		float fill=((float)charaData.currentFaith/500)*515;
		startTime=Time.time;
		while(Time.time<startTime+.5f) {
			faithBar.rectTransform.sizeDelta=Vector2.Lerp(faithBar.rectTransform.sizeDelta,new Vector2(fill,faithBar.rectTransform.sizeDelta.y),(Time.time-startTime)/.5f);
			// The label is computed back from the animated width and rounded up, so it counts up
			// along with the bar.
			faithText.text=(Mathf.CeilToInt(faithBar.rectTransform.sizeDelta.x/515f*500).ToString())+"/500";
			yield return null;
		}
		SoundManager.instance.PlaySingleUISFX(checkedSound);

		yield return new WaitForSeconds(.5f);//close
		// The next button appears only after the whole sequence has finished.
		nextBtn.SetActive(true);

	}

	void PlayMusic() {
		SoundManager.instance.PlaySingleUISFX(victorySound);
	}
	/// <summary>
	/// The data components are cached only if a DataHolder object exists in the scene.
	/// </summary>
	void OnEnable() {
		if(GameObject.Find("DataHolder")) {
			charaData=GameObject.Find("DataHolder").GetComponent<CharacterData>();
			scenarioData=GameObject.Find("DataHolder").GetComponent<ScenarioData>();
			
			if(GameObject.Find("DataHolder").GetComponent<GameSetting>().selectedLanguage==2) {
				timetext.text="TIME";
				fevertext.text="FEVER";
				killnumtext.text="KILL";
				mighttext.text="MIGHT";
				faithtext.text="FAITH";
			}
		}
	}
}
