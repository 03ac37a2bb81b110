/*
 * Builds a random wall path over a ground object when the scene starts. From (10, 0, 10) it takes
 * up to 20 steps, and each step places three wall pieces 0.4 units apart in one of four
 * directions. Directions that lead past the edge or straight back are avoided.
 */
using UnityEngine;

public class MapCreatorO : MonoBehaviour {

	public GameObject wall, ground1;

	private int blockcount = 0;

	private float spawnPx = 10.0f;
	private float spawnPz = 10.0f;

	private float edgeX = 15.0f;
	private float edgeZ = 15.0f;

	private int dx, dz;

	/// <summary>
	/// 0 means a direction may be chosen and a negative value blocks it. A move sets its reverse to
	/// -4, and each later successful step adds 1, so the reverse stays blocked for four steps.
	/// </summary>
	private int[] dirArray = new int[4];

	// Use this for initialization
	void Start () {

		Instantiate(ground1);
		Instantiate(wall, new Vector3(spawnPx, 0.0f, spawnPz), Quaternion.AngleAxis(90, Vector3.up));
		while(blockcount < 20)
		{

			int countSum = 0;
			foreach(int i in dirArray){
				if(i<0){
					countSum++;
				}
			}

			if(countSum == 4){
				break;
			}

			// Near an edge, the direction that would go further out is blocked.
			if(!xinRange() && spawnPx > 0){
				dirArray [0] = -4;
			}else if(!xinRange() && spawnPx <0){
				dirArray [2]= -4;
			}
			if(!zinRange() && spawnPz < 0){
				dirArray [1]= -4;
			}else if(!zinRange() && spawnPz >0){
				dirArray [3]= -4;
			}

			int choose = Random.Range(0,4);
			if(dirArray[choose]==0){
				for(int i=0;i<=3;i++){
					if(dirArray[i]<0){
						dirArray[i]+=1;
					}
				}

				if(choose == 0){
					dirArray[2]=-4;
					dx = 1;
					dz = 0;
				}else if(choose == 1){
					dirArray[3]=-4;
					dx = 0;
					dz = -1;
				}else if(choose == 2){
					dirArray[0]=-4;
					dx = -1;
					dz = 0;
				}else if(choose == 3){
					dirArray[1]=-4;
					dx = 0;
					dz = 1;
				}

				for(int count=0; count<3;++count)
				{		
					spawnPx += dx*0.4f;
					spawnPz += dz*0.4f;
					GameObject wall1 = Instantiate(wall, new Vector3(spawnPx, 0.0f, spawnPz), Quaternion.AngleAxis(90, Vector3.up) ) as GameObject;
					wall1.transform.parent = this.transform;
				}

				blockcount++;
			}
		}

	}

	/// <summary>
	/// True only while |spawnPx| + 2.4 is below edgeX. For example, 10 gives 12.4 and is in range,
	/// while 12.8 gives 15.2 and is out.
	/// </summary>
	bool xinRange(){
		if(edgeX.CompareTo( Mathf.Abs(spawnPx)+2.4f)==1){
			return true;
		}
		return false;
	}
		
	bool zinRange(){
		if(edgeZ.CompareTo( Mathf.Abs(spawnPz)+2.4f)==1){
			return true;
		}
		return false;
	}
	// Update is called once per frame
	void Update () {
	
	}
}
