/*
 * Draws one room cell of the map grid and reacts to clicks on it. SetRoom stores the cell's grid
 * position, reads the shared MapList on the DataHolder object and calls RefreshInfo. RefreshInfo
 * colours the cell from its own and its four neighbours' completion flags and works out whether it
 * is the current room. Clicking a completed cell passes its position to the MapRoomLoader and
 * shows the teleport marker. Update keeps the player marker on the current room and calls Home on
 * the loader once each time the cell becomes current.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapRoomInfo : MonoBehaviour {

	private MapList maplist;
	/// <summary>
	/// Enemy icons moved vertically in ClickRoom: e1 for the first stone's foe type, e2 for the
	/// last stone's, er for the REnemys type.
	/// </summary>
	public RectTransform e1;
	public RectTransform e2;
	public RectTransform er;
	public GameObject mapSum;

	public Text mapinfoSize;
	public GameObject teleportMark;
	public GameObject roomInfoMark;
	public GameObject playerMark;

	public bool completed = true;
	/// <summary>
	/// -1 means SetRoom has not run yet; RefreshInfo does nothing while either coordinate is
	/// negative.
	/// </summary>
	private int posX = -1;
	private int posY = -1;

	//是否為起始房間
	private bool isHome = false;
	//是否為現在房間
	private bool iscurrentroom = false;

	//stores the completed information of adjacent rooms
	private bool nc;
	private bool ec;
	private bool sc;
	private bool wc;

	//---------------------------------
	//設定房間，X，Y，並且判斷是否有解鎖
	public void SetRoom(int posx,int posy,bool c){
		if (GameObject.Find ("DataHolder")) {
			//找到DataHolder
			maplist= GameObject.Find ("DataHolder").GetComponent<MapList>();
			//獲取X,Y
			posX = posx;
			posY = posy;
			//獲取是否解鎖
			completed = c;

			// Only the cell at grid (12,12) turns on its first child object here.
			if(posx==12&&posy==12){
				this.transform.GetChild(0).gameObject.SetActive(true);
			}

			// Uncompleted cells start grey and unclickable; the RefreshInfo call right after can
			// make a MapID 0 room clickable again if a neighbour is completed.
			if(!completed){
				//灰底
				GetComponent<Image> ().color = new Color (0.5F, 0.5F, 0.5F, 0F);
				//按鈕不可互動
				GetComponent<Button>().interactable = false;

			}
			RefreshInfo ();
		}
	}

	//按下房間
	public void ClickRoom(){
		// Both markers are hidden first so that only the one for this click is left showing.
		teleportMark.SetActive (false);
		roomInfoMark.SetActive (false);

		if (completed) {
			//傳送房間
			mapSum.GetComponent<MapRoomLoader>().SetPosition(posX,posY);
			//出現選擇圖標
			teleportMark.SetActive(true);
			//投放位置
			teleportMark.transform.localPosition = new Vector3 (transform.localPosition.x * transform.parent.localScale.x + transform.parent.localPosition.x + 10, transform.localPosition.y * transform.parent.localScale.x + transform.parent.localPosition.y + 70, transform.position.z);
		} else if (!completed) {
			//出現圖標
			roomInfoMark.SetActive (true);

			// Room details are filled in only for MapID 0 rooms; other uncompleted rooms show the
			// marker without moving it or updating it.
			if (GameObject.Find ("DataHolder")&&maplist.GetCurrentMapList ()[posX,posY].MapID ==0) {
				// The cell's local position is scaled by the parent's x scale, used for both axes,
				// and the parent's offset is added, which puts the marker in the parent's space; a
				// fixed nudge is added after that.
				roomInfoMark.transform.localPosition = new Vector3 (transform.localPosition.x * transform.parent.localScale.x + transform.parent.localPosition.x + 9.5f, transform.localPosition.y * transform.parent.localScale.x + transform.parent.localPosition.y + 101f, transform.position.z);
				//判斷大小
				if (maplist.GetCurrentMapList ()[posX, posY].MType.Size == 0) {
					// Size codes 0, 1 and 2 give S, M and L; any other value leaves the previous
					// text.
					mapinfoSize.text = "S";
				} else if (maplist.GetCurrentMapList ()[posX, posY].MType.Size == 1) {
					mapinfoSize.text = "M";
				} else if (maplist.GetCurrentMapList ()[posX, posY].MType.Size == 2) {
					mapinfoSize.text = "L";
				}

				//定義最後一個遇到的索引值
				int lastIndex = maplist.GetCurrentMapList ()[posX, posY].TStones.Count - 1;

				//取得最後遇到的差距
				int first = maplist.GetCurrentMapList ()[posX, posY].TStones [0].FoeType;
				// With a single stone, lastIndex is 0, so first and last are the same foe type.
				int last = maplist.GetCurrentMapList ()[posX, posY].TStones [lastIndex].FoeType;
				int random = maplist.GetCurrentMapList ()[posX, posY].REnemys.Type;
			

					
				//圖示位置調整
				e1.anchoredPosition = new Vector2 (e1.anchoredPosition.x, -116 + first*58);
				// Each type moves its icon in steps of 58 from -116, so type 0 sits at -116 and
				// type 2 sits at 0.
				e2.anchoredPosition = new Vector2 (e2.anchoredPosition.x, -116 + last * 58);
				er.anchoredPosition = new Vector2 (er.anchoredPosition.x, -116 + random * 58);


			}
		}
	}

	//---------------------------------------
	//更新圖標資訊
	public void RefreshInfo(){
		if (GameObject.Find ("DataHolder") && posX >= 0 && posY >= 0) {
			completed = maplist.GetCurrentMapList () [posX, posY].Completed;
			nc = maplist.GetCurrentMapList () [posX, posY + 1].Completed;
			ec = maplist.GetCurrentMapList () [posX + 1, posY].Completed;
			sc = maplist.GetCurrentMapList () [posX, posY - 1].Completed;
			wc = maplist.GetCurrentMapList () [posX - 1, posY].Completed;

			//通過的圖標顏色
			if (completed && maplist.GetCurrentMapList () [posX, posY].MapID != 1) {
				GetComponent<Image> ().color = new Color (1f, 1f, 1f, 1f);
			} else if (nc || ec || sc || wc) {
				//未通過但鄰接通過之圖標顏色

				//非末房間
				if (maplist.GetCurrentMapList () [posX, posY].MapID == 0) {	
					GetComponent<Image> ().color = new Color (0.5f, 0.5f, 0.5f, 1f);
			
					//按鈕可以互動
					GetComponent<Button>().interactable = true;

				} else if (maplist.GetCurrentMapList () [posX, posY].MapID == 1) {
					
					//末房間
					switch (maplist.GetCurrentMapList () [posX, posY].REnemys.Type) {
					// MapID 1 rooms are tinted by REnemys type 0 to 4; any other type keeps the
					// current colour.
					case 0:
						GetComponent<Image> ().color = new Color (1f, 0.3F, 0.3F, 1f);
						break;
					case 1:
						GetComponent<Image> ().color = new Color (1f, 1f, 0.3F, 1f);
						break;
					case 2:
						GetComponent<Image> ().color = new Color (0.3F, 1f, 0.3F, 1f);
						break;
					case 3:
						GetComponent<Image> ().color = new Color (0.3f, 0.5f, 1f, 1f);
						break;
					case 4:
						GetComponent<Image> ().color = new Color (1f, 0.3F, 1f, 1f);
						break;

					}
				}

			}
				
			// When this cell is no longer the current room, isHome is cleared so that Update calls
			// Home again once the cell becomes current again.
			if (posX == maplist.GetCurrentRoom ().posX && posY == maplist.GetCurrentRoom ().posY) {
				iscurrentroom = true;
			} else {
				iscurrentroom = false;
				isHome = false;
			}
		}
	}

	//---------------------------------
	void Update(){
		//如果DataHolder存在
		if (GameObject.Find ("DataHolder") &&iscurrentroom) {
			// Uses the same parent-space formula as the markers but with no offset, and repeats it
			// every frame.
			playerMark.transform.localPosition=new Vector3(transform.localPosition.x *transform.parent.localScale.x + transform.parent.localPosition.x, transform.localPosition.y *transform.parent.localScale.x + transform.parent.localPosition.y, transform.position.z);
			if (!isHome) {
				isHome = true;
				mapSum.GetComponent<MapRoomLoader> ().Home ();
			}
		}
	}
}
