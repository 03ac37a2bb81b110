/*
 * Tracks one character's progress: three power slots, a level and experience for each power index,
 * and a derived epiphany code. Every SetPowerN call stores its slot and then recomputes
 * activeEpiphany from slots 1 and 2. PowerGainExp splits gained experience across the powers in
 * the slots, weighted by how many slots share a power. PowerGainEssential feeds five amounts
 * straight to indexes 1 to 5. Both use the same level-up loop: each level costs 100 + 25 × level,
 * and level 10 is the cap.
 */
using UnityEngine;

/// <summary>
/// Marked serializable so the binary save in GameSetting can write it as part of each
/// ChallengeRecord.
/// </summary>
[System.Serializable]
public class CharacterDetail {
	public CharacterDetail(int num){
		// Selects the table SetEpiphany uses; only 1 and 2 have one, so any other number keeps
		// activeEpiphany at 0.
		characterNumber = num;

		// All three slots start on index 0, and the resulting pair code 0 matches no epiphany
		// case.
		activePower1 = 0;
		activePower2 = 0;
		activePower3 = 0;

		// Six entries, indexed by power number 0 to 5, so any slot value outside that range throws
		// in PowerGainExp. Index 0 starts at level 0 and the rest at 1, and PowerGainEssential
		// never touches index 0.
		powerLevel = new int[]{0,1,1,1,1,1};
		// Experience toward each power's next level; the level-up loop leaves only the remainder
		// after paying each cost.
		powerExp = new int[6];
		activeEpiphany = 0;

	}
	/// <summary>
	/// Gets the character number.
	/// </summary>
	/// <value>The character number.</value>
	public int characterNumber {get; private set;}
	/// <summary>
	/// Gets the active power 1.
	/// </summary>
	/// <value>The active power 1.</value>
	public int activePower1 {get; private set;}
	/// <summary>
	/// Gets the active power 2.
	/// </summary>
	/// <value>The active power 2.</value>
	public int activePower2 {get; private set;}
	/// <summary>
	/// Gets the active power 3.
	/// </summary>
	/// <value>The active power 3.</value>
	public int activePower3 {get; private set;}
	/// <summary>
	/// Gets the character power level.
	/// </summary>
	/// <value>The power level.</value>
	public int[] powerLevel {get; private set;}
	/// <summary>
	/// Gets the character power exp.
	/// </summary>
	/// <value>The power exp.</value>
	public int[] powerExp {get; private set;}
	/// <summary>
	/// Gets the active epiphany.
	/// </summary>
	/// <value>The active epiphany.</value>
	public int activeEpiphany {get; private set;}

	/// <summary>
	/// Sets the power1.
	/// </summary>
	/// <param name="power">Power.</param>
	public void SetPower1 (int power){
		activePower1 = power;
		// Recomputed after every slot change so activeEpiphany matches the current slots.
		SetEpiphany();
	}

	/// <summary>
	/// Sets the power2.
	/// </summary>
	/// <param name="power">Power.</param>
	public void SetPower2 (int power){
		activePower2 = power;
		// Slot 2 is half of the pair code, so the epiphany can change here.
		SetEpiphany();
	}

	/// <summary>
	/// Sets the power3.
	/// </summary>
	/// <param name="power">Power.</param>
	public void SetPower3 (int power){
		activePower3 = power;
		// Slot 3 is not part of the pair code, so this recompute gives the same epiphany that
		// slots 1 and 2 already set.
		SetEpiphany();
	}

	/// <summary>
	/// Powers the gain exp.
	/// </summary>
	/// <param name="exp">Exp.</param>
	public void PowerGainExp (int exp){
		// All three slots hold one power, so that power alone gets double experience.
		if ((activePower1 == activePower2) && (activePower1 == activePower3)){
			if (powerLevel[activePower1] < 10){
				powerExp[activePower1] += exp*2;
				// Loops so that one large gain can pay for several levels. Example: level 1 with 0
				// exp and exp 300 gives 600; paying 125, 150 and 175 leaves level 4 with 150,
				// short of the 200 needed for level 5.
				while ((powerExp[activePower1] >= (100 + (powerLevel[activePower1]*25))) && (powerLevel[activePower1] < 10)){
					powerExp[activePower1] -= (100 + (powerLevel[activePower1]*25));
					powerLevel[activePower1] += 1;
					if (powerLevel[activePower1] == 10){
						// At the cap the bar is pinned to 350, the cost 100 + 25 × 10, and any
						// overflow is dropped; the outer level check then blocks further gains.
						powerExp[activePower1] = 350;
					}
				}
			}
			
		}else if (activePower1 == activePower2){
			// Slots 1 and 2 share a power, which gets one and a half times the amount; slot 3's
			// power gets the plain amount.
			if (powerLevel[activePower1] < 10){
				// Floored, so exp 15 gives 22, not 22.5.
				powerExp[activePower1] += Mathf.FloorToInt (exp*1.5f);
				while ((powerExp[activePower1] >= (100 + (powerLevel[activePower1]*25))) && (powerLevel[activePower1] < 10)){
					powerExp[activePower1] -= (100 + (powerLevel[activePower1]*25));
					powerLevel[activePower1] += 1;
					if (powerLevel[activePower1] == 10){
						powerExp[activePower1] = 350;
					}
				}
			}
			
			if (powerLevel[activePower3] < 10){
				powerExp[activePower3] += exp;
				while ((powerExp[activePower3] >= (100 + (powerLevel[activePower3]*25))) && (powerLevel[activePower3] < 10)){
					powerExp[activePower3] -= (100 + (powerLevel[activePower3]*25));
					powerLevel[activePower3] += 1;
					if (powerLevel[activePower3] == 10){
						powerExp[activePower3] = 350;
					}
				}
			}
			
		}else if (activePower2 == activePower3){
			// Here the pair is slots 2 and 3, and slot 1 is the odd one out.
			if (powerLevel[activePower2] < 10){
				powerExp[activePower2] += Mathf.FloorToInt (exp*1.5f);
				while ((powerExp[activePower2] >= (100 + (powerLevel[activePower2]*25))) && (powerLevel[activePower2] < 10)){
					powerExp[activePower2] -= (100 + (powerLevel[activePower2]*25));
					powerLevel[activePower2] += 1;
					if (powerLevel[activePower2] == 10){
						powerExp[activePower2] = 350;
					}
				}
			}
			
			if (powerLevel[activePower1] < 10){
				powerExp[activePower1] += exp;
				while ((powerExp[activePower1] >= (100 + (powerLevel[activePower1]*25))) && (powerLevel[activePower1] < 10)){
					powerExp[activePower1] -= (100 + (powerLevel[activePower1]*25));
					powerLevel[activePower1] += 1;
					if (powerLevel[activePower1] == 10){
						powerExp[activePower1] = 350;
					}
				}
			}
			
		}else if (activePower1 == activePower3){
			// Here the pair is slots 1 and 3, and slot 2 gets the plain amount.
			if (powerLevel[activePower1] < 10){
				powerExp[activePower1] += Mathf.FloorToInt (exp*1.5f);
				while ((powerExp[activePower1] >= (100 + (powerLevel[activePower1]*25))) && (powerLevel[activePower1] < 10)){
					powerExp[activePower1] -= (100 + (powerLevel[activePower1]*25));
					powerLevel[activePower1] += 1;
					if (powerLevel[activePower1] == 10){
						powerExp[activePower1] = 350;
					}
				}
			}
			
			if (powerLevel[activePower2] < 10){
				powerExp[activePower2] += exp;
				while ((powerExp[activePower2] >= (100 + (powerLevel[activePower2]*25))) && (powerLevel[activePower2] < 10)){
					powerExp[activePower2] -= (100 + (powerLevel[activePower2]*25));
					powerLevel[activePower2] += 1;
					if (powerLevel[activePower2] == 10){
						powerExp[activePower2] = 350;
					}
				}
			}
			
		}else{
			// All three slots differ, so each power gets the plain amount once.
			if (powerLevel[activePower1] < 10){
				powerExp[activePower1] += exp;
				while ((powerExp[activePower1] >= (100 + (powerLevel[activePower1]*25))) && (powerLevel[activePower1] < 10)){
					powerExp[activePower1] -= (100 + (powerLevel[activePower1]*25));
					powerLevel[activePower1] += 1;
					if (powerLevel[activePower1] == 10){
						powerExp[activePower1] = 350;
					}
				}
			}
			
			if (powerLevel[activePower2] < 10){
				powerExp[activePower2] += exp;
				while ((powerExp[activePower2] >= (100 + (powerLevel[activePower2]*25))) && (powerLevel[activePower2] < 10)){
					powerExp[activePower2] -= (100 + (powerLevel[activePower2]*25));
					powerLevel[activePower2] += 1;
					if (powerLevel[activePower2] == 10){
						powerExp[activePower2] = 350;
					}
				}
			}
			
			if (powerLevel[activePower3] < 10){
				powerExp[activePower3] += exp;
				while ((powerExp[activePower3] >= (100 + (powerLevel[activePower3]*25))) && (powerLevel[activePower3] < 10)){
					powerExp[activePower3] -= (100 + (powerLevel[activePower3]*25));
					powerLevel[activePower3] += 1;
					if (powerLevel[activePower3] == 10){
						powerExp[activePower3] = 350;
					}
				}
			}
			
		}
	}

	/// <summary>
	/// Powers the gain essential.
	/// </summary>
	/// <param name="exp1">Exp1.</param>
	/// <param name="exp2">Exp2.</param>
	/// <param name="exp3">Exp3.</param>
	/// <param name="exp4">Exp4.</param>
	/// <param name="exp5">Exp5.</param>
	public void PowerGainEssential (int exp1, int exp2, int exp3, int exp4, int exp5){
		// Each argument goes to the power index with the same number, 1 to 5, with the same cost,
		// cap and pinning as PowerGainExp. The slots play no part here.
		if (powerLevel[1] < 10){
			powerExp[1] += exp1;
			while ((powerExp[1] >= (100 + (25*powerLevel[1]))) && (powerLevel[1] < 10)){
				powerExp[1] -= (100 + (25*powerLevel[1]));
				powerLevel[1] ++;
				if (powerLevel[1] == 10) {
					powerExp[1] = 350;
				}
			}
		}
		
		if (powerLevel[2] < 10){
			powerExp[2] += exp2;
			while ((powerExp[2] >= (100 + (25*powerLevel[2]))) && (powerLevel[2] < 10)){
				powerExp[2] -= (100 + (25*powerLevel[2]));
				powerLevel[2] ++;
				if (powerLevel[2] == 10) {
					powerExp[2] = 350;
				}
			}
		}
		
		if (powerLevel[3] < 10){
			powerExp[3] += exp3;
			while ((powerExp[3] >= (100 + (25*powerLevel[3]))) && (powerLevel[3] < 10)){
				powerExp[3] -= (100 + (25*powerLevel[3]));
				powerLevel[3] ++;
				if (powerLevel[3] == 10) {
					powerExp[3] = 350;
				}
			}
		}
		
		if (powerLevel[4] < 10){
			powerExp[4] += exp4;
			while ((powerExp[4] >= (100 + (25*powerLevel[4]))) && (powerLevel[4] < 10)){
				powerExp[4] -= (100 + (25*powerLevel[4]));
				powerLevel[4] ++;
				if (powerLevel[4] == 10) {
					powerExp[4] = 350;
				}
			}
		}
		
		if (powerLevel[5] < 10){
			powerExp[5] += exp5;
			while ((powerExp[5] >= (100 + (25*powerLevel[5]))) && (powerLevel[5] < 10)){
				powerExp[5] -= (100 + (25*powerLevel[5]));
				powerLevel[5] ++;
				if (powerLevel[5] == 10) {
					powerExp[5] = 350;
				}
			}
		}
	}

	/// <summary>
	/// Sets the epiphany.
	/// </summary>
	private void SetEpiphany ()
	{
		// Builds a two-digit pair code with the smaller slot value as the tens digit, so the order
		// of slots 1 and 2 doesn't matter. Example: slot 1 = 4 and slot 2 = 1 give 14, as do 1 and
		// 4.
		int activeP = 0;
		// Reset first, so a pair missing from the table, or a character without a table, ends at 0
		// rather than keeping the old code.
		activeEpiphany = 0;
		if (activePower1 < activePower2){
			activeP = (activePower1*10)+activePower2;
		}else{
			// Also taken when the two values are equal, giving 11, 22 and so on.
			activeP = (activePower2*10)+activePower1;
		}

		// Each character maps all fifteen pair codes over powers 1 to 5 to epiphanies 1 to 15 in
		// its own order. Any code that involves power 0 stays at 0.
		if (characterNumber == 1){
			switch (activeP){
			case 12:
				activeEpiphany = 1;
				break;
				
			case 11:
				activeEpiphany = 2;
				break;
				
			case 22:
				activeEpiphany = 3;
				break;
				
			case 14:
				activeEpiphany = 4;
				break;
				
			case 24:
				activeEpiphany = 5;
				break;
				
			case 13:
				activeEpiphany = 6;
				break;
				
			case 15:
				activeEpiphany = 7;
				break;
				
			case 23:
				activeEpiphany = 8;
				break;
				
			case 25:
				activeEpiphany = 9;
				break;
				
			case 34:
				activeEpiphany = 10;
				break;
				
			case 45:
				activeEpiphany = 11;
				break;
				
			case 35:
				activeEpiphany = 12;
				break;
				
			case 44:
				activeEpiphany = 13;
				break;
				
			case 33:
				activeEpiphany = 14;
				break;
				
			case 55:
				activeEpiphany = 15;
				break;
			}
			
		}else if (characterNumber == 2){
			switch (activeP){
			case 35:
				activeEpiphany = 1;
				break;
				
			case 33:
				activeEpiphany = 2;
				break;
				
			case 55:
				activeEpiphany = 3;
				break;
				
			case 34:
				activeEpiphany = 4;
				break;
				
			case 45:
				activeEpiphany = 5;
				break;
				
			case 13:
				activeEpiphany = 6;
				break;
				
			case 15:
				activeEpiphany = 7;
				break;
				
			case 23:
				activeEpiphany = 8;
				break;
				
			case 25:
				activeEpiphany = 9;
				break;
				
			case 14:
				activeEpiphany = 10;
				break;
				
			case 24:
				activeEpiphany = 11;
				break;
				
			case 12:
				activeEpiphany = 12;
				break;
				
			case 44:
				activeEpiphany = 13;
				break;
				
			case 11:
				activeEpiphany = 14;
				break;
				
			case 22:
				activeEpiphany = 15;
				break;
			}
		}
			
	}
}
