/*
 * Covers the scene with a 34 by 20 grid of fog sprites and clears them around the character as it
 * moves. Each cell keeps four corner slots. A slot holds 0, or once cleared a fixed value (2, 1,
 * 8, 4 for slots 0 to 3). The slots sum to an index from 0 to 15 into tile, so the sprite shows
 * which corners are open. Start builds, tilts and places the grid, then clears an opening block
 * with iniTiling. Update clears strips two to three cells from the character on four sides,
 * skipping strips already cleared.
 */
using UnityEngine;
using UnityEngine.UI;

public class FogofWar : MonoBehaviour {

	/// <summary>
	/// Corner slots per cell; writing a slot that is already set stores the same value again, so
	/// overlapping clears are harmless.
	/// </summary>
	int[,][] codeSum;
	public GameObject fow_tile;
	GameObject player;

	/// <summary>
	/// Renderers indexed with the same [i, j] as codeSum, so a cell's sum picks the sprite of the
	/// same tile.
	/// </summary>
	SpriteRenderer[,] tileSum;


	/// <summary>
	/// Needs at least 16 sprites, because corner sums run from 0 to 15.
	/// </summary>
	public Sprite[] tile;


	// Use this for initialization
	void Start () {
		player = GameObject.Find ("character");
		tileSum = new SpriteRenderer[34,20];
		codeSum = new int[34,20][];

		for (int i=0; i < 34; i++) {
			for (int j = 0; j < 20; j++) {
				// Tiles sit 1.28 units apart, so i spans -21.76 to 20.48 and j spans -12.8 to
				// 11.52 in this object's local plane, before the rotation applied below.
				GameObject tempTile = Instantiate(fow_tile,new Vector3(-21.76f+i*1.28f,-12.8f+j*1.28f, 0f), Quaternion.identity) as GameObject;

				tempTile.transform.parent = this.transform;

				int[] temp = new int[4];

				tileSum[i, j] = tempTile.GetComponent<SpriteRenderer>();
				codeSum [i, j] = temp;

			}
		}
		this.transform.rotation = Quaternion.Euler (30,45,0);
		this.transform.position= new Vector3(-10f,9f,-10f);
		// The first grid index comes from world z and the second from world x; the shift by 3
		// moves the cell where the opening block starts.
		int playerZ = Mathf.FloorToInt((21.76f - player.transform.position.z - 3) / 1.28f);
		int playerX = Mathf.FloorToInt((12.8f + (player.transform.position.x+3)) / 1.28f);


		iniTiling (playerZ, playerX);


	}
	
	// Update is called once per frame
	void Update () {
		// Example: z = 1 gives 20.76 / 1.28 = 16.2, so playerZ is 16; x = 1 gives 13.8 / 1.28 =
		// 10.8, so playerX is 10. Indices from playerZ - 3 to playerZ + 3 and from playerX - 3 to
		// playerX + 3 must stay within 0..33 and 0..19, or the array access throws.
		int playerZ = Mathf.FloorToInt((21.76f - player.transform.position.z) / 1.28f);
		int playerX = Mathf.FloorToInt((12.8f + player.transform.position.x) / 1.28f);


		// Slot 3 of this cell works as the flag for the strip: once it holds 4, the strip is
		// skipped on later frames. The eight writes set the corners shared by columns X-3 and X-2
		// across rows Z-1 to Z+1.
		if (codeSum [playerZ, playerX - 2] [3] == 0) {
			codeSum [playerZ, playerX - 2] [3] = 4;
			codeSum [playerZ + 1, playerX - 2] [2] = 8;
			codeSum [playerZ, playerX - 3] [1] = 1;
			codeSum [playerZ + 1, playerX - 3] [0] = 2;
			codeSum [playerZ - 1, playerX - 2] [3] = 4;
			codeSum [playerZ, playerX - 2] [2] = 8;
			codeSum [playerZ - 1, playerX - 3] [1] = 1;
			codeSum [playerZ, playerX - 3] [0] = 2;

			// Each touched cell is recomputed from all four slots, so corners set earlier by other
			// strips stay open.
			for (int i = 0; i < 3; i++) {
				for (int j = 0; j < 2; j++) {
					int zipSum2 = (codeSum [playerZ - 1 + i, playerX - 3 + j] [0]) + (codeSum [playerZ - 1 + i, playerX - 3 + j] [1]) + (codeSum [playerZ - 1 + i, playerX - 3 + j] [2]) + (codeSum [playerZ - 1 + i, playerX - 3 + j] [3]);
					tileSum [playerZ - 1 + i, playerX - 3 + j].sprite=tile [zipSum2];
				}
			}
		}
		// Same clearing on the other side, for columns X+2 and X+3.
		if (codeSum [playerZ, playerX + 3] [3] == 0) {
			codeSum [playerZ, playerX + 3] [3] = 4;
			codeSum [playerZ + 1, playerX + 3] [2] = 8;
			codeSum [playerZ, playerX + 2] [1] = 1;
			codeSum [playerZ + 1, playerX + 2] [0] = 2;
			codeSum [playerZ - 1, playerX + 3] [3] = 4;
			codeSum [playerZ, playerX + 3] [2] = 8;
			codeSum [playerZ - 1, playerX + 2] [1] = 1;
			codeSum [playerZ, playerX + 2] [0] = 2;

			for (int i = 0; i < 3; i++) {
				for (int j = 0; j < 2; j++) {
					int zipSum2 = (codeSum [playerZ - 1 + i, playerX + 2 + j] [0]) + (codeSum [playerZ - 1 + i, playerX + 2 + j] [1]) + (codeSum [playerZ - 1 + i, playerX + 2 + j] [2]) + (codeSum [playerZ - 1 + i, playerX + 2 + j] [3]);
					tileSum [playerZ - 1 + i, playerX + 2 + j].sprite=tile [zipSum2];
				}
			}
		}

		// Same clearing along the first index, for rows Z+2 and Z+3 across columns X-1 to X+1.
		if (codeSum [playerZ+2, playerX] [3] == 0) {
			codeSum [playerZ+2, playerX] [3] = 4;
			codeSum [playerZ + 3, playerX] [2] = 8;
			codeSum [playerZ+2, playerX - 1] [1] = 1;
			codeSum [playerZ + 3, playerX - 1] [0] = 2;
			codeSum [playerZ+2, playerX + 1] [3] = 4;
			codeSum [playerZ + 3, playerX + 1] [2] = 8;
			codeSum [playerZ+2, playerX] [1] = 1;
			codeSum [playerZ + 3, playerX] [0] = 2;

			for(int i=0;i<2;i++){
				for(int j=	0;j<3;j++){
					int zipSum2 = (codeSum [playerZ + 2 + i, playerX - 1 + j] [0]) + (codeSum [playerZ+2 + i, playerX - 1 + j] [1]) + (codeSum [playerZ+2 + i, playerX - 1 + j] [2]) + (codeSum [playerZ + 2 + i, playerX - 1 + j] [3]);
					tileSum [playerZ + 2 + i, playerX - 1 + j].sprite=tile [zipSum2];
				}
			}
		}

		// Same clearing for rows Z-3 and Z-2.
		if (codeSum [playerZ-3, playerX] [3] == 0) {
			codeSum [playerZ-3, playerX] [3] = 4;
			codeSum [playerZ - 2, playerX] [2] = 8;
			codeSum [playerZ-3, playerX - 1] [1] = 1;
			codeSum [playerZ - 2, playerX - 1] [0] = 2;
			codeSum [playerZ-3, playerX + 1] [3] = 4;
			codeSum [playerZ - 2, playerX + 1] [2] = 8;
			codeSum [playerZ-3, playerX] [1] = 1;
			codeSum [playerZ - 2, playerX] [0] = 2;

			for(int i=0;i<2;i++){
				for(int j=	0;j<3;j++){
					int zipSum2 = (codeSum [playerZ - 3 + i, playerX - 1 + j] [0]) + (codeSum [playerZ-3 + i, playerX - 1 + j] [1]) + (codeSum [playerZ-3 + i, playerX - 1 + j] [2]) + (codeSum [playerZ - 3 + i, playerX - 1 + j] [3]);
					tileSum [playerZ - 3 + i, playerX - 1 + j].sprite=tile [zipSum2];
				}
			}
		}

	}

	/// <summary>
	/// Clears a block that starts at (x, y) and grows upward in the first index and downward in the
	/// second. Each step sets the corners shared by cells (x+i, y-j), (x+i+1, y-j), (x+i, y-j-1)
	/// and (x+i+1, y-j-1), then refreshes those four sprites. The outer loop stops once x+i reaches
	/// 30 or x is negative. The inner loop stops once y+j reaches 20 or y is negative.
	/// </summary>
	void iniTiling(int x,int y){
		for (int i = 0; i < 5; i++) {
			if ((x + i) < 30 && (x)>=0) {
				for (int j = 0; j < 5; j++) {
					if (y + j < 20 && (y)>=0) {
						codeSum [x + i, y - j] [3] = 4;
						codeSum [x + i + 1, y - j] [2] = 8;
						codeSum [x + i, y - 1 - j] [1] = 1;
						codeSum [x + i + 1, y - 1 - j] [0] = 2;
						// Example: a cell with only slot 3 = 4 and slot 2 = 8 sums to 12 and draws
						// tile[12].
						int zipSum1 = (codeSum [x + i, y - j] [0]) + (codeSum [x + i, y - j] [1]) + (codeSum [x + i, y - j] [2]) + (codeSum [x + i, y - j] [3]);
						int zipSum2 = (codeSum [x + i + 1, y - j] [0]) + (codeSum [x + i + 1, y - j] [1]) + (codeSum [x + i + 1, y - j] [2]) + (codeSum [x + i + 1, y - j] [3]);
						int zipSum3 = (codeSum [x + i, y - j - 1] [0]) + (codeSum [x + i, y - j - 1] [1]) + (codeSum [x + i, y - j - 1] [2]) + (codeSum [x + i, y - j - 1] [3]);
						int zipSum4 = (codeSum [x + i + 1, y - j - 1] [0]) + (codeSum [x + i + 1, y - j - 1] [1]) + (codeSum [x + i + 1, y - j - 1] [2]) + (codeSum [x + i + 1, y - j - 1] [3]);

						tileSum [x + i, y - j].sprite = tile [zipSum1];
						tileSum [x + i + 1, y - j].sprite = tile [zipSum2];
						tileSum [x + i, y - j - 1].sprite = tile [zipSum3];
						tileSum [x + i + 1, y - j - 1].sprite = tile [zipSum4];
					} else {
						break;
					}
				}
			} else {
				break;
			}

		}
	
	}

}
