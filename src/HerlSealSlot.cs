/*
 * Manages the slot that holds the one active seal, stored as a number from 1 to 5 in
 * CharacterData.activedSeal. Start rebuilds the saved seal from the matching prefab. OnDrop places
 * a copy of the seal dragged through DragTargetSeal.obj, replacing the previous one, and saves its
 * number. Ini empties the slot and saves 0.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class HerlSealSlot : MonoBehaviour, IDropHandler {

    public GameObject v;
    public GameObject j;
    public GameObject f;
    public GameObject w;
    public GameObject h;

    CharacterData data;
    // Use this for initialization
    void Start () {
        if(GameObject.Find("DataHolder"))
        {
            GameObject seal = null;
            data = GameObject.Find("DataHolder").GetComponent<CharacterData>();
            // Values outside 1 to 5, including 0, leave the slot empty.
            if (data.activedSeal > 0 && data.activedSeal <= 5)
            {
                switch (data.activedSeal)
                {
                    case 1:
                        seal = Instantiate(v) as GameObject;
                        break;
                    case 2:
                        seal = Instantiate(j) as GameObject;
                        break;
                    case 3:
                        seal = Instantiate(f) as GameObject;
                        break;
                    case 4:
                        seal = Instantiate(w) as GameObject;
                        break;
                    case 5:
                        seal = Instantiate(h) as GameObject;
                        break;
                }
                seal.SetActive(true);
                seal.transform.SetParent(transform);
                seal.transform.localPosition = new Vector3(0, 0, 0);
                seal.transform.localScale = new Vector3(1, 1, 1);
            }
        }
    }

    public void OnDrop (PointerEventData eventData)
    {
        if (DragTargetSeal.obj)
        {
            string fatherName = DragTargetSeal.obj.name;
            // A slot holding a seal has two children, with the seal at index 1; that seal is
            // removed before the new copy is added.
            if (transform.childCount == 2) {
                // 已经存在一个 则销毁之
                Destroy(transform.GetChild (1).gameObject);
                }
            //实例化GO，作为子物体放置到这个Hero的DropArea里面 
            GameObject go = Instantiate (DragTargetSeal.obj);
            go.transform.SetParent(transform);
            go.transform.localPosition = new Vector3(0, 0, 0);
            go.transform.localScale = new Vector3(1, 1, 1);

            if (data != null)
            {
                // Names map to the same numbers Start uses, from SealV as 1 through SealH as 5.
                // Any other name stores 0, so that seal is not restored on the next Start.
                int index = 0;
                if(fatherName=="SealV")
                {
                    index = 1;
                }else if(fatherName== "SealJ")
                {
                    index = 2;
                }
                else if (fatherName == "SealF")
                {
                    index = 3;
                }
                else if (fatherName == "SealW")
                {
                    index = 4;
                }
                else if (fatherName == "SealH")
                {
                    index = 5;
                }
                data.activedSeal = index;
                data.SaveCharacterInfo();
            }
        }
    }

    /// <summary>
    /// Clears the slot only when a seal is present; it relies on data having been set in Start.
    /// </summary>
    public void Ini()
    {
        //清除存储
        if (transform.childCount == 2)
        {
            // 已经存在一个 则销毁之
            Destroy(transform.GetChild(1).gameObject);
            data.activedSeal = 0;
            data.SaveCharacterInfo();
        }
    }

}
