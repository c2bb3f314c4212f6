/*
 * A list row for one night cup result. SetData stores the info, caches its cup number, and fills
 * the cup name (prefixed with a square mark) and the start time from that cup's schedule. The
 * getters return the stored values.
 */
using UnityEngine;

public class NightCupMatchPanel : MonoBehaviour {

	public Label labelName;
	public Label labelStartTime;
	
	NightCupResultInfo info;
	private int cup_number;

	private void Awake () {
	
	}

	private void Start () {
		
	}
	
	private void Update () {
	
	}
	
	public void SetData( NightCupResultInfo _data ) {

		info = _data;

		// Null info leaves the previous cup number and labels unchanged.
		if ( info != null ) {
			cup_number = info.cup_number;
			NightCupScheduleData scheduleData = NightCupScheduleDataManager.GetData( cup_number );
			if ( scheduleData != null ) {
				labelName.Text = "■" + scheduleData.GetCupName( false );
			}
			scheduleData = NightCupScheduleDataManager.GetData( cup_number );
			if ( scheduleData != null ) {
				// The schedule's start_at is inserted into a text template looked up by key.
				labelStartTime.Text = string.Format( TextDataManager.Change("C_TOP_LABEL_CUP_NEXT_TIME"), scheduleData.start_at );
			}
		}
	}
	
	public int GetCupNumber() {
		return cup_number;
	}
	public NightCupResultInfo GetNightCupResultInfo() {
		return info;
	}

}
