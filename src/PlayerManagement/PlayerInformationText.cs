/*
 * Fills a static array with localized labels for the player information screens, indexed by
 * labelIndex. SetTextData must run before the array is read, since its slots start as null. The
 * goalkeeper stats and the two field-player stat columns are each five labels joined by newlines,
 * so each block spans five lines.
 */
using UnityEngine;

public class PlayerInformationText : MonoBehaviour
{
	/// <summary>
	/// Sized for ten slots; SetTextData fills only indices 0 to 7, so slots 8 and 9 stay null.
	/// </summary>
	public static string[] textData = new string[10];
	
	public static void SetTextData()
	{
		textData[ (int) labelIndex.GK_PARAMS ] 	= TextDataManager.Change( "C_SELFTRAINING_LABEL_JUMP" ) + "\n" +
												  TextDataManager.Change( "C_SELFTRAINING_LABEL_TOUGHNESS" ) + "\n" +
												  TextDataManager.Change( "C_SELFTRAINING_LABEL_SAVING" ) + "\n" +
												  TextDataManager.Change( "C_SELFTRAINING_LABEL_STAMINA" ) + "\n" +
												  TextDataManager.Change( "C_SELFTRAINING_LABEL_DEFENSE" );
		textData[ (int) labelIndex.FP_PARAMS_L ] = TextDataManager.Change( "C_SELFTRAINING_LABEL_KICK" ) + "\n" +
												  TextDataManager.Change( "C_SELFTRAINING_LABEL_HEADING" ) + "\n" +
												  TextDataManager.Change( "C_SELFTRAINING_LABEL_SPEED" ) + "\n" +
												  TextDataManager.Change( "C_SELFTRAINING_LABEL_TOUGHNESS" ) + "\n" +
												  TextDataManager.Change( "C_SELFTRAINING_LABEL_STAMINA" );

		textData[ (int) labelIndex.FP_PARAMS_R ] = TextDataManager.Change( "C_SELFTRAINING_LABEL_DECISION" ) + "\n" +
												  TextDataManager.Change( "C_SELFTRAINING_LABEL_ASIST" ) + "\n" +
												  TextDataManager.Change( "C_SELFTRAINING_LABEL_CONTROLL" ) + "\n" +
												  TextDataManager.Change( "C_SELFTRAINING_LABEL_DEFENSE" ) + "\n" +
												  TextDataManager.Change( "C_SELFTRAINING_LABEL_COMMAND" );
		textData[ (int) labelIndex.SKILL ] 		= TextDataManager.Change( "C_SELFTRAINING_LABEL_SKILL" );
		textData[ (int) labelIndex.LEVEL ]		= TextDataManager.Change( "C_SELFTRAINING_LABEL_LV" );
		textData[ (int) labelIndex.EXP ] 		= TextDataManager.Change( "C_SELFTRAINING_LABEL_EXP" );
		textData[ (int) labelIndex.PT ]			= TextDataManager.Change( "C_SELFTRAINING_LABEL_PT" );
		textData[ (int) labelIndex.LEVEL_MAX ]	= TextDataManager.Change( "C_SELFTRAINING_LABEL_LVMAX" );
	}
	
	/// <summary>
	/// Values count up from 0 and are used as array indices, so any new value must stay below the
	/// array's length of 10.
	/// </summary>
	public enum labelIndex
	{
		GK_PARAMS = 0,
		FP_PARAMS_L,
		FP_PARAMS_R,
		SKILL,
		LEVEL,
		EXP,
		PT,
		LEVEL_MAX,
	}
}
