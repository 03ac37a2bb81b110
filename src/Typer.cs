/*
 * Types dialog text one character at a time from a text resource. LoadDialog splits the file into
 * lines, resets progress, picks the scene and shows its portraits. Each Talking call then advances
 * the dialog. A line of the form "speaker;part1;part2…" types its parts one call at a time, while
 * a line of at most one character instead fires the director's eyecatch callback for the current
 * scene. TypeIn sets typing, which makes Talking ignore calls until the current part is finished.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
public class Typer : MonoBehaviour
{
	private ScenarioDirector director;
	public Scrollbar textBar;
	public Text speaker;
	public GameObject nextBtn;
	public GameObject talkLufa;
	public GameObject talkHerl;
	public GameObject talkNec;
	public GameObject talkBishop;
	public GameObject talkSum;
	private TextAsset sourceFile;
	/// <summary>
	/// Holds one entry per file line; with CRLF files, each entry keeps its trailing carriage
	/// return.
	/// </summary>
	private string[] Msg;
	/// <summary>
	/// Index 0 is the speaker, and the parts to type start at index 1.
	/// </summary>
	private string[] subMsg;
	private Text textComp;
	/// <summary>
	/// Counts the non-text lines met since LoadDialog, and that count is passed to the director as
	/// the eyecatch index.
	/// </summary>
	public int eyecatch;
	private int lineIndex;
	/// <summary>
	/// Counts the parts still left to type in the current line, including the speaker entry; TypeIn
	/// lowers it after each part.
	/// </summary>
	private int subnum;
	private bool typing;
	/// <summary>
	/// Indexes into subMsg for the part being typed.
	/// </summary>
	private int subcount = 1;
	public float typeDelay = .03f;
	private int dialogScene;

	void Awake()
	{
		textComp = GetComponent<Text>();
		director = GameObject.Find("ScenarioDirector").GetComponent<ScenarioDirector>();
	}

	void Start()
	{
		nextBtn.SetActive(false);
	}

	IEnumerator TypeIn(string sub)
	{
		typing = true;
		nextBtn.SetActive(false);

		foreach (char c in sub)
		{
			textBar.value = 1f;
			textComp.text += c;
			textBar.value = 0f;

			SoundManager.instance.PlayTypingSound();

			yield return new WaitForSeconds(typeDelay);
			textBar.value = 0f;
		}
		typing = false;
		nextBtn.SetActive(true);
		// Trace: for "Lufa;Hi;Bye", subnum starts at 3 and drops to 2 after "Hi". The next call
		// types "Bye" and leaves it at 1, so the call after that moves to the next line.
		subnum--;
	}

	void OnEnable()
	{
		speaker.text = string.Empty;
		textComp.text = string.Empty;
		// Dims every active portrait to grey so that no one appears to be speaking before the
		// first line.
		for (int i = 0; i < talkSum.transform.childCount; i++)
		{
			if (talkSum.transform.GetChild(i).gameObject.activeSelf)
			{
				talkSum.transform.GetChild(i).GetComponent<Image>().color = new Color(.5f, .5f, .5f, 1f);
			}
			else
			{
				continue;
			}
		}
	}

	/// <summary>
	/// Must be called before Talking, since Talking reads Msg. Portraits are only switched on here,
	/// never off.
	/// </summary>
	public void LoadDialog(string file)
	{
		sourceFile = Resources.Load(file) as TextAsset;
		Msg = (sourceFile.text.Split('\n'));
		lineIndex = 0;
		eyecatch = 0;
		subnum = 0;
		subcount = 1;
		typing = false;
		// dialogScene picks which director eyecatch callback the scene uses, and the portraits shown
		// are those present in that scene.
		if (file == "FirstRoomDialog_chinese" || file == "FirstRoomDialog_english")
		{
			dialogScene = 1;
			talkLufa.SetActive(true);
			talkHerl.SetActive(true);
		}
		else if (file == "OpenGateDialog_chinese" || file == "OpenGateDialog_english")
		{
			dialogScene = 2;
			talkLufa.SetActive(true);
			talkHerl.SetActive(true);
		}
		else if (file == "LastRoomDialog_chinese" || file == "LastRoomDialog_english")
		{
			dialogScene = 3;
			talkLufa.SetActive(true);
			talkHerl.SetActive(true);
			talkBishop.SetActive(true);
		}
		else if (file == "GameClearDialog_chinese" || file == "GameClearDialog_english")
		{
			dialogScene = 4;
			talkLufa.SetActive(true);
			talkHerl.SetActive(true);
			talkBishop.SetActive(true);
		}
	}

	public void Talking()
	{
		nextBtn.SetActive(true);
		textBar.size = 1f;

		// While a part is still typing, the call does nothing, so a click cannot skip ahead
		// mid-part.
		if (!typing)
		{
			//插入的字
			if (subnum > 1)
			{
				subcount++;
				textComp.text += "\n";
				// Appends the next part of the same speaker's line on a new line instead of
				// replacing the text.
				StartCoroutine("TypeIn", subMsg[subcount]);
			}
			//新的一行
			else if (lineIndex < Msg.GetLength(0))
			{
				subcount = 1;
				subnum = 0;
				//新的说话人
				if (Msg[lineIndex].Length > 1)
				{
					subMsg = Msg[lineIndex].ToString().Split(';');
					speaker.text = subMsg[0];
					subnum = subMsg.GetLength(0);
					textComp.text = string.Empty;

					ChangeTalkingPerson();
					StartCoroutine("TypeIn", subMsg[subcount]);
				}
				else
				{
					eyecatch++;
					if (dialogScene == 1)
					{
						director.FirstRoomEyecatch(eyecatch);
					}
					else if (dialogScene == 2)
					{
						director.OpenGateEyecatch(eyecatch);
					}
					else if (dialogScene == 3)
					{
						director.LastRoomEyecatch(eyecatch);
					}
					else if (dialogScene == 4)
					{
						director.GameClearEyecatch(eyecatch);
					}
				}
				// Advances in both branches, so each eyecatch line fires its callback exactly
				// once.
				lineIndex++;
			}
		}
	}

	/// <summary>
	/// Dims all active portraits, then lights only the one matching the speaker name in either
	/// spelling; a name with no match leaves every portrait dimmed.
	/// </summary>
	void ChangeTalkingPerson()
	{
		for (int i = 0; i < talkSum.transform.childCount; i++)
		{
			if (talkSum.transform.GetChild(i).gameObject.activeSelf)
			{
				talkSum.transform.GetChild(i).GetComponent<Image>().color = new Color(.5f, .5f, .5f, 1f);
			}
			else
			{
				continue;
			}
		}
		switch (speaker.text)
		{
		case "路法":
		case "Lufa":
			talkLufa.GetComponent<Image>().color = Color.white;
			break;
		case "赫兒":
		case "Herl":
			talkHerl.GetComponent<Image>().color = Color.white;
			break;
		case "？？？":
		case "???":
		case "引路人":
		case "Conductor":
			// This portrait is not shown by LoadDialog; it is switched on the first time its
			// speaker talks.
			if(!talkNec.activeSelf)
			{
				talkNec.SetActive(true);
			}
			talkNec.GetComponent<Image>().color = Color.white;
			break;
		case "主教":
		case "Bishop":
			talkBishop.GetComponent<Image>().color = Color.white;
			break;
		}
	}
}
