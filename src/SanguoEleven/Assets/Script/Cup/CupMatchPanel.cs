/*
 * Shows a cup's name and next start time for one CupResultInfo by finding the schedule from its
 * cup number and the regulation from that schedule. The stored info and cup number can be read
 * back through the getters.
 */
using UnityEngine;

public class CupMatchPanel : MonoBehaviour
{
	public Label labelName;
	public Label labelStartTime;

	CupResultInfo info = null;
	int cup_number = 0;

	// Use this for initialization
	void Awake()
	{
	}

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
	}

	public void SetData( CupResultInfo _data )
	{
		info = _data;
		if( info != null )
		{
			// Stored before the schedule lookup, so the getters return these values even when no
			// schedule is found and the labels stay unchanged.
			cup_number = info.cup_number;

			CupScheduleData data = CupScheduleDataManager.GetDataFromCupNumber( cup_number );
			if( data == null )
			{
				return;
			}

			CupRegulationData rule_data = CupRegulationDataManager.Get( data.cup_regulation_id );
			// A regulation with JapanCupFlag 1 passes 1 to GetCupName; every other regulation
			// passes 4.
			if( rule_data.JapanCupFlag == 1 )
			{
				labelName.Text = "■" + data.GetCupName( 1, false, null );
			}
			else
			{
				labelName.Text = "■" + data.GetCupName( 4, false, null );
			}
			labelStartTime.Text = string.Format( TextDataManager.Change( "C_TOP_LABEL_CUP_NEXT_TIME" ), data.disp_start_at );
		}
	}

	public int GetCupNumber()
	{
		return cup_number;
	}

	public CupResultInfo GetCupResultInfo()
	{
		return info;
	}
}
