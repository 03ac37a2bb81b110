/*
 * Swaps two UI panels: one method puts movingPanel at the local origin and raises mainPanel 1000
 * units, and the other reverses both.
 */
using UnityEngine;

public class DarkPanelController : MonoBehaviour
{
	public GameObject movingPanel, mainPanel;
	void CallCreedPanel()
	{
		movingPanel.GetComponent<RectTransform>().localPosition = new Vector3 (0f, 0f, 0f);
		mainPanel.GetComponent<RectTransform>().localPosition = new Vector3(0f, 1000f, 0f);
	}

	void UncallCreedPanel()
	{
		movingPanel.GetComponent<RectTransform>().localPosition = new Vector3 (0f, 1000f, 0f);
		mainPanel.GetComponent<RectTransform>().localPosition = new Vector3(0f, 0f, 0f);
	}
}
