/*
 * Shows one cup stage row from a CupState: its name, a rank text chosen from the rank code, two
 * record lines and, for qualifying rows, a button spawned from a prefab. Clicking that button asks
 * the scene found in Start for the ranking list of the row's schedule and phase.
 */
using UnityEngine;

public class CupGameStatePanel : MonoBehaviour
{
	public Label labelName;
	public Label labelRank;
	public Label labelRecord;
	public Label labelRecord2;
	public GameObject buttonPos;
	public LabelButton buttonPrefab;
	public GameObject objectLine;
	LabelButton button = null;

	CupState state;
	RepresentationGameScene scene;

	// Use this for initialization
	void Awake()
	{
	}

	// Use this for initialization
	void Start()
	{
		scene = FindObjectOfType(typeof(RepresentationGameScene)) as RepresentationGameScene;
	}

	// Update is called once per frame
	void Update()
	{
	}

	public void SetData( CupState _data,bool _hideLine )
	{
		// The generator passes true only for the last row, so the separator is dropped there.
		if( _hideLine )
		{
			Destroy( objectLine );
			objectLine = null;
		}
		if( _data != null )
		{
			state = _data;
			labelName.Text = state.name;
			// Rank codes: -2 not entered, -1 win by default, 0 out of rank, positive values are
			// formatted as a rank.
			if( state.rank == -2 )
			{
				labelRank.Text = TextDataManager.Change( "C_CUP_VALUE_NOT_ENTRY" );
			}
			else if( state.rank == -1 )
			{
				labelRank.Text = TextDataManager.Change( "C_CUP_WIN_BY_DEFAULT" );
			}
			else if( state.rank == 0 )
			{
				labelRank.Text = TextDataManager.Change( "C_CUP_VALUE_RANK_OUT" );
			}
			else
			{
				labelRank.Text = string.Format( TextDataManager.Change( "C_CUP_VALUE_RANK" ), state.rank );
			}
			labelRecord.Text = state.state;
			labelRecord2.Text = state.state2;

			if( state.rank != -1 )
			{
				// A button appears for rank 0 or above, or for phase 4 with any negative rank
				// except -1; e.g. rank -2 in phase 4 gets one, rank -2 in phase 3 does not.
				if( state.rank >= 0 || state.phase_number == 4 )
				{
					button = Instantiate( buttonPrefab ) as LabelButton;
					if( button != null )
					{
						button.scriptWithMethodToInvoke = this;
						// Parented to this panel and placed at buttonPos so it moves with the row.
						button.gameObject.transform.parent = gameObject.transform;
						button.gameObject.transform.position = buttonPos.transform.position;
					}
				}
			}
		}
	}

	public void OnClickButton()
	{
		if( scene != null ) scene.ShowGameRankList( state.schedule_id , state.phase_number );
	}
}
