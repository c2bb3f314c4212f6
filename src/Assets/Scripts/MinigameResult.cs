/*
 * Plain data holder for one minigame's outcome: footballer, experience, level-ups, score and hit
 * counts.
 */
using UnityEngine;

public class MinigameResult {

	public OwnedFootballerData ownedData;
	public int levelupCnt;
	public int getExp;
 	public int score;
	public int excellentCnt;
	public int goodCnt;
	public int supporterCnt;
	public int clubLevelupCnt;
}
