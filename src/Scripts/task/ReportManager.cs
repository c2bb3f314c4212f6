using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Holds one queued report: its kind, which picks the dialog look, plus the localized message and
/// an optional list of rows to show under it.
/// </summary>
public class LevelUpReportData
{
	public enum ReportType
	{
		FootballerLevelUp,
		ClubLevelUp,
		FormationGet,
		LeagueUp,
	}

	/// <summary>
	/// A row in a report dialog. Footballer rows use the name and level fields, while league award
	/// rows use the item id and count; a row leaves the other fields at their defaults.
	/// </summary>
	public class ListItemParam
	{
		public string name;
		public int oldLevel;
		public int newLevel;
		public int itemId;
		public int itemCount;

		public ListItemParam(string name, int oldLevel, int newLevel)
		{
			this.name     = name;
			this.oldLevel = oldLevel;
			this.newLevel = newLevel;
		}
		public ListItemParam(int itemId, int itemCount)
		{
			this.itemId    = itemId;
			this.itemCount = itemCount;
		}
	}

	public ReportType type;
	public string message;
	public List<ListItemParam> itemParams;

	/// <summary>
	/// itemParams may stay null, as it does for club and formation reports; the dialog code checks
	/// for null before building any rows.
	/// </summary>
	public LevelUpReportData(ReportType type, string message, List<ListItemParam> itemParams = null)
	{
		this.type        = type;
		this.message     = message;
		this.itemParams  = itemParams;
	}

	public override string ToString()
	{
		return Utility.ToDefaultString(this);
	}

	public static LevelUpReportData CreateFootballerLevelUp(List<ListItemParam> itemParams)
	{
		const string MESSAGE = "C_LEVELUP_MESSAGE_LEVELUP_PLAYER";
		string message = TextDataManager.Change(MESSAGE);
		return new LevelUpReportData(ReportType.FootballerLevelUp, message, itemParams);
	}

	/// <summary>
	/// Wraps a single footballer in a one-row list, so one level-up shows the same dialog as a
	/// batch. For example, ("A", 3, 5) gives one row reading 3 to 5.
	/// </summary>
	public static LevelUpReportData CreateFootballerLevelUp(string name, int oldLevel, int newLevel)
	{
		List<ListItemParam> itemParams = new List<ListItemParam>();
		ListItemParam itemParam = new ListItemParam(name, oldLevel, newLevel);
		itemParams.Add(itemParam);
		return CreateFootballerLevelUp(itemParams);
	}

	/// <summary>
	/// The new level goes into placeholder {0} and the old level into {1}. Each limit that differs
	/// between the two club level rows adds one more line, with the new value before the old one,
	/// so unchanged limits add nothing.
	/// </summary>
	public static LevelUpReportData CreateClubLevelUp(int oldLevel, int newLevel)
	{
		const string MESSAGE = "C_LEVELUP_MESSAGE_LEVELUP_CLUB";
		string message = string.Format(TextDataManager.Change(MESSAGE), newLevel, oldLevel);
		{
			ClubLevelData clubLevelDataNew = ClubLevelDataManager.Get(newLevel);
			ClubLevelData clubLevelDataOld  = ClubLevelDataManager.Get(oldLevel);

			if (clubLevelDataNew.max_training_point != clubLevelDataOld.max_training_point) {
				message += "\n" + string.Format(TextDataManager.Change("C_LEVELUP_MESSAGE_CLUB_PARAMUP_TRAINING_COST"), clubLevelDataNew.max_training_point, clubLevelDataOld.max_training_point);
			}
			if (clubLevelDataNew.max_match_point != clubLevelDataOld.max_match_point) {
				message += "\n" + string.Format(TextDataManager.Change("C_LEVELUP_MESSAGE_CLUB_PARAMUP_MATCH_COST"), clubLevelDataNew.max_match_point, clubLevelDataOld.max_match_point);
			}
			if (clubLevelDataNew.max_legend_point != clubLevelDataOld.max_legend_point) {
				message += "\n" + string.Format(TextDataManager.Change("C_LEVELUP_MESSAGE_CLUB_PARAMUP_LEGEND_COST"), clubLevelDataNew.max_legend_point, clubLevelDataOld.max_legend_point);
			}
			if (clubLevelDataNew.max_footballer_cnt != clubLevelDataOld.max_footballer_cnt) {
				message += "\n" + string.Format(TextDataManager.Change("C_LEVELUP_MESSAGE_CLUB_PARAMUP_FOOTBALLER"), clubLevelDataNew.max_footballer_cnt, clubLevelDataOld.max_footballer_cnt);
			}
		}
		return new LevelUpReportData(ReportType.ClubLevelUp, message);
	}

	/// <summary>
	/// During the short tutorial a tutorial text key is used, so the same formation gain reads
	/// differently there.
	/// </summary>
	public static LevelUpReportData CreateFormationGet(int formation)
	{
		FormationData formationData = FormationDataManager.Get(formation);

        string MESSAGE;

        if(ShortTutorialManager.IsExec())
            MESSAGE = "C_TUTORIAL_MESSAGE_MASTERED_FORMATION";
        else
            MESSAGE = "C_LEVELUP_MESSAGE_MASTERED_FORMATION";

		string message = string.Format(TextDataManager.Change(MESSAGE), formationData.name);
		return new LevelUpReportData(ReportType.FormationGet, message);
	}

	/// <summary>
	/// The awards listed are taken from the league being left (oldData.award_id), not from the one
	/// being entered.
	/// </summary>
	public static LevelUpReportData CreateLeagueUp(int oldLeague, int newLeague)
	{
		const string MESSAGE = "C_LEVELUP_MESSAGE_RANKUP_LEAGUE";
		LeagueData oldData = LeagueDataManager.Get(oldLeague);
		LeagueData newData = LeagueDataManager.Get(newLeague);
		string message = string.Format(TextDataManager.Change(MESSAGE), newData.name, oldData.name);
		LeagueAwardData[] awardDatas = LeagueAwardDataManager.MakeList(oldData.award_id);
		List<ListItemParam> itemParams = new List<ListItemParam>();
		foreach (LeagueAwardData awardData in awardDatas) {
			ListItemParam itemParam = new ListItemParam(awardData.item_id, awardData.cnt);
			itemParams.Add(itemParam);
		}
		return new LevelUpReportData(ReportType.LeagueUp, message, itemParams);
	}
	
	/// <summary>
	/// Unlike CreateLeagueUp, this lists the awards of the new league. It returns null when that
	/// league has no awards, so callers must check the result before adding it.
	/// </summary>
	public static LevelUpReportData CreateLeaguePreview(int oldLeague, int newLeague)
	{
		const string MESSAGE = "C_LEVELUP_MESSAGE_PREVIEW_LEAGUE";
		LeagueData oldData = LeagueDataManager.Get(oldLeague);
		LeagueData newData = LeagueDataManager.Get(newLeague);
		string message = string.Format(TextDataManager.Change(MESSAGE), newData.name, oldData.name);
		LeagueAwardData[] awardDatas = LeagueAwardDataManager.MakeList(newData.award_id);
		List<ListItemParam> itemParams = new List<ListItemParam>();
		foreach (LeagueAwardData awardData in awardDatas) {
			ListItemParam itemParam = new ListItemParam(awardData.item_id, awardData.cnt);
			itemParams.Add(itemParam);
		}

		// With no award rows there is nothing to preview, so the caller gets null instead of an
		// empty dialog.
		if (itemParams.Count <= 0) return null;
		return new LevelUpReportData(ReportType.LeagueUp, message, itemParams);
	}

	/// <summary>
	/// Only background ids 2 to 4 have a text key; any other id yields null. The report is typed
	/// ClubLevelUp, so it also triggers the level-up image screen.
	/// </summary>
	public static LevelUpReportData CreateHomeTownLevelUp(int newLevel) {
		string message = null;
		switch(newLevel) {
		case 2: 
		case 3: 
		case 4:
			message = string.Format(TextDataManager.Change("C_LEVELUP_MESSAGE_LEVELUP_HOMETOWN_"+ newLevel));
			break;
		}

		if (string.IsNullOrEmpty(message)) return null;
		return new LevelUpReportData(ReportType.ClubLevelUp, message);
	}
	
	/// <summary>
	/// Same pattern as CreateHomeTownLevelUp, but for stadium ids 2 to 5.
	/// </summary>
	public static LevelUpReportData CreateStadiumLevelUp(int newID) {
		string message = null;
		switch(newID) {
		case 2: 
		case 3: 
		case 4:
		case 5:
			message = string.Format(TextDataManager.Change("C_LEVELUP_MESSAGE_LEVELUP_STADIUM_"+ newID));
			break;
		}
		
		if (string.IsNullOrEmpty(message)) return null;
		return new LevelUpReportData(ReportType.ClubLevelUp, message);
	}

}

/// <summary>
/// Collects reports in the order they are added; LevelUpReport later shows them as dialogs in that
/// order.
/// </summary>
public class LevelUpReportList
{
	List<LevelUpReportData> list = new List<LevelUpReportData>();

	public LevelUpReportList()
	{
	}

	public void Add(LevelUpReportData data)
	{
		list.Add(data);
	}

	public int Count {
		get {
			return list.Count;
		}
	}
	
	public LevelUpReportData this[int index] {
		get {
			return list[index];
		}
		set {
			list[index] = value;
		}
	}

	public void StartReport(LevelUpReport.Callback callback = null)
	{
		LevelUpReport.StartReport(this, callback);
	}

	/// <summary>
	/// Only footballers present in both dictionaries are compared, so newly gained or removed ones
	/// are ignored. Every raised footballer goes into a single combined report, and the method
	/// returns true only if at least one row was added.
	/// </summary>
	public bool AutoAddFootballerLevelUp(Dictionary<long, OwnedFootballerData> oldOwnedFootballerData, Dictionary<long, OwnedFootballerData> newOwnedFootballerData)
	{
		List<LevelUpReportData.ListItemParam> itemParams = new List<LevelUpReportData.ListItemParam>();

		bool isUp = false;

		foreach (OwnedFootballerData nData in newOwnedFootballerData.Values) {
			if (!oldOwnedFootballerData.ContainsKey(nData.id)) continue;
			OwnedFootballerData oData = oldOwnedFootballerData[nData.id];
			if (oData.level < nData.level) {
				LevelUpReportData.ListItemParam item = new LevelUpReportData.ListItemParam(nData.commonData.name, oData.level, nData.level);
				itemParams.Add(item);
				isUp = true;
			}
		}

		if (itemParams.Count > 0) {
			LevelUpReportData data = LevelUpReportData.CreateFootballerLevelUp(itemParams);
			Add(data);
			isUp = true;
		}

		return isUp;
	}

	/// <summary>
	/// Adds a report only when the club level rose; a drop or no change adds nothing and returns
	/// false.
	/// </summary>
	public bool AutoAddClubLevelUp(UserData oldUserData, UserData newUserData)
	{
		if (oldUserData.level < newUserData.level) {
			LevelUpReportData data = LevelUpReportData.CreateClubLevelUp(oldUserData.level, newUserData.level);
			Add(data);
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Any change of league id adds a report, whichever way the league moved.
	/// </summary>
	public void AutoAddLeagueUp(UserData oldUserData, UserData newUserData)
	{
		if (oldUserData.league_id != newUserData.league_id) {
			LevelUpReportData data = LevelUpReportData.CreateLeagueUp(oldUserData.league_id, newUserData.league_id);
			Add(data);
		}
	}

	/// <summary>
	/// Compares the club level table rows for the old and new levels. A changed background or
	/// stadium id adds a report only when the creator returns one, so ids without text are skipped
	/// and leave the result false.
	/// </summary>
	public bool AutoAddHomeTownStadiumLevelUp(UserData oldUserData, UserData newUserData)
	{
		ClubLevelData oldClubLevelData = ClubLevelDataManager.Get(oldUserData.level);
		ClubLevelData newClubLevelData = ClubLevelDataManager.Get(newUserData.level);

		bool isUp = false;
		if (oldClubLevelData.background_id != newClubLevelData.background_id) {
			LevelUpReportData data = LevelUpReportData.CreateHomeTownLevelUp(newClubLevelData.background_id);
			if (data != null) {
				Add(data);
				isUp = true;
			}
			
		}
		if (oldClubLevelData.stadium_id != newClubLevelData.stadium_id) {
			LevelUpReportData data = LevelUpReportData.CreateStadiumLevelUp(newClubLevelData.stadium_id);
			if (data != null) {
				Add(data);
				isUp = true;
			}
		}

		return isUp;
	}

	/// <summary>
	/// True when any non-null report is ClubLevelUp, which includes hometown and stadium reports.
	/// StartReport uses this to decide whether to show the level-up image screen first.
	/// </summary>
	public bool IsExistLvUpTeam()
	{
		bool IsFlag = false;

		for ( int i = 0; i < list.Count; i++) 
		{
			LevelUpReportData data = list[i];
			if(data == null)
				continue;

			if(data.type == LevelUpReportData.ReportType.ClubLevelUp)
			{
				IsFlag = true;
				break;
			}
		}

		return IsFlag;
	}
}

public class LevelUpReport : MonoBehaviour
{
	public delegate void Callback();

	int index;
	LevelUpReportList list;
	Callback callback;

	/// <summary>
	/// Creates a host object that walks through the list. Without a club-level report it plays the
	/// jingle, but only if the list has reports, and goes straight to the dialogs. An empty list
	/// makes CallbackDialogLevelup run the callback and destroy the host at once.
	/// </summary>
	public static void StartReport(LevelUpReportList list, Callback callback = null)
	{
		GameObject gameObject = new GameObject();
		gameObject.name = "LevelUpReport";
		LevelUpReport reporter = gameObject.AddComponent<LevelUpReport>();
		reporter.index    = 0;
		reporter.list     = list;
		reporter.callback = callback;

		if(!list.IsExistLvUpTeam())
		{
			if(list.Count > 0)
			{
				Sound.PlayJingle("08_levelup");
			}
			reporter.CallbackDialogLevelup(null, 0);

		}
		else
		{
			
			GameStateManager gameStateManager = GameStateManager.GetInstance();
			ImageScreenForLevelUp imageScreen = Instantiate(gameStateManager.prefabImageScreenLevelUp) as ImageScreenForLevelUp;
			imageScreen.SetReporter(reporter);
			// The screen's start handler removes the screen and then begins the dialogs. The null
			// check skips them if the reporter object has already been destroyed by then.
			imageScreen.SetStart(delegate(ImageScreenForLevelUp instance) {

				Destroy(instance.gameObject);
				if( reporter != null )
				{
					Sound.PlayJingle("08_levelup");
					reporter.CallbackDialogLevelup(null, 0);
				}
			}
			);	
		}
	}
	
	/// <summary>
	/// Serves both as the starting call and as the OK handler of every dialog it opens. Each call
	/// shows the next non-null report and returns, and closing that dialog calls this method again.
	/// Once index passes the end, the callback runs and the host object is destroyed.
	/// </summary>
	void CallbackDialogLevelup(Dialog dialog, int result)
	{
		while (index < list.Count) {
			// index is advanced before the dialog opens, so the re-entry from its OK button moves
			// on to the next report. The local name shadows the field, which is why this.list is
			// used here.
			LevelUpReportData list = this.list[index++];
			if (list == null) continue;

			SystemDialog.AppearanceType appearanceType;
			switch (list.type) {
			// All four report types are mapped, so this throw can only be reached by a value
			// outside the enum.
			default:                                throw new Exception("wrong report type=" + list.type);
			case LevelUpReportData.ReportType.FootballerLevelUp:  appearanceType = SystemDialog.AppearanceType.FootballerLevelUp;  break;
			case LevelUpReportData.ReportType.ClubLevelUp:        appearanceType = SystemDialog.AppearanceType.ClubLevelUp;        break;
			case LevelUpReportData.ReportType.FormationGet:       appearanceType = SystemDialog.AppearanceType.FormationGet;       break;
			case LevelUpReportData.ReportType.LeagueUp:           appearanceType = SystemDialog.AppearanceType.LeagueUp;           break;
			}

			SystemDialog systemDialog = DialogManager.Instance.CallAppliDialog(
				list.message, appearanceType, SystemDialog.ButtonType.Ok, CallbackDialogLevelup);

			ScrollList listInfo = systemDialog.listInfo;
			switch (list.type) {
			default:                                throw new Exception("wrong report type=" + list.type);
			case LevelUpReportData.ReportType.ClubLevelUp:        
			case LevelUpReportData.ReportType.FormationGet:        break;
			case LevelUpReportData.ReportType.FootballerLevelUp:
			{
				LevelUpReportListItem prefab = systemDialog.prefabLevelUpListItemForFootballer;
				if (list.itemParams != null) {
					for (int i = 0; i < list.itemParams.Count; ++i) {
						LevelUpReportData.ListItemParam param = list.itemParams[i];
						// Adds one list row per footballer, showing the name followed by the old
						// and new levels.
						LevelUpReportListItem item = (LevelUpReportListItem)listInfo.CreateItem(prefab.gameObject);
						item.viewName.Text     = param.name;
						item.viewOldLevel.Text = param.oldLevel.ToString();
						item.viewNewLevel.Text = param.newLevel.ToString();
					}
				}
			} break;
			case LevelUpReportData.ReportType.LeagueUp:
			{
				LevelUpReportListItem prefab = systemDialog.prefabLevelUpListItemForLeagueAward;
				if (list.itemParams != null) {
					for (int i = 0; i < list.itemParams.Count; ++i) {
						LevelUpReportData.ListItemParam param = list.itemParams[i];
						LevelUpReportListItem item = (LevelUpReportListItem)listInfo.CreateItem(prefab.gameObject);
						ItemData itemData = ItemDataManager.Get(param.itemId);
                        // Each award row shows the item's icon and a label; friend point items get
                        // their own text key, and both keys receive the item name and count.
                        item.viewIcon.renderer.material.mainTexture = itemData.LoadIcon();

						if( itemData.category_id == ItemCategoryId.FRIEND_POINT )
						{
							item.viewLabel.Text = string.Format(TextDataManager.Change("C_LEVELUP_LABEL_LEAGUE_AWARD_FRIENDPOINT"),itemData.name,param.itemCount) ;
						}
						else
						{
							item.viewLabel.Text = string.Format(TextDataManager.Change("C_LEVELUP_LABEL_LEAGUE_AWARD_ITEM"),itemData.name,param.itemCount) ;
						}

					}
				}
			} break;
			}
			// Stops after opening one dialog; the next report waits until this dialog's OK calls
			// back.
			return;
		}

		if (callback != null) callback();
		Destroy(gameObject);
	}
}

/// <summary>
/// A dialog list row; CallbackDialogLevelup fills the name and level labels for footballer rows,
/// and the icon and label for award rows.
/// </summary>
public class LevelUpReportListItem : UIListItem
{
	public Label viewName;
	public Label viewOldLevel;
	public Label viewLevelSpace;
	public Label viewNewLevel;
	public GameObject viewIcon;
	public Label viewLabel;
}
