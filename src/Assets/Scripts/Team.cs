/*
 * Holds one side's roster: ten field players, a goalkeeper, up to five substitutes and optional
 * reserves, all as GameObjects. The object survives scene loads and destroys its players and then
 * itself in ResetTeamAndPlayers. DefineTheRole must run before UpdateDefenseLines, because it
 * builds roleIndex from a formation ID. That table maps each role to field-player indices. Other
 * methods show or hide players, count roster traits, or write player numbers and formation back
 * into saved team data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Team : MonoBehaviour
{
	/*--- 変数宣言 ----*/
	// 基本
	public string teamName;	// チームの名前
	public int emblermID;
	public List<int> formationList = null;
	public OpponentData		teamSource;	// チームステータス
	public NpcClubData npcTeamSource;
	public LegendClubData legendSource;
	/// <summary>
	/// Methods below index and dereference all ten slots without null checks, so every slot must be
	/// filled.
	/// </summary>
	public GameObject[] fieldPlayers = new GameObject[10];	// フィールドプレイヤーのポインタリスト
	public GameObject	goalKeeper;							// ゴールキーパーのポインタ
	public GameObject[]	subPlayers = new GameObject[5];
	public GameObject[] reserves;							// リザーブ選手のポインタ
	public OpponentType userOrNPC;
	public int originalFormationID;							// 元のフォーメーションのID
	public int SelectedFormationID;							// フォーメーションのセレクト選択
	/// <summary>
	/// One flag for each of 24 formations.
	/// </summary>
	public bool[] selectableFormatons = new bool[24];
	public int total_Parameter;	// テーム合計パラメーター
	public int total_Bonus;	// テーム合計ボーナス

	// プレイヤーを取得するためのリスト
	public enum Roles{
		LeftSide,
		RightSide,
		CenterMF,
		FW,
		LeftFW,
		RightFW,
		CenterFW,
		Top,
		SecondTop,
		DeffensiveMF,
		LeftDF,
		RightDF,
		CenterBack,
		LastLine,
		ForeCheck,
		BuildUp,
		MidControl,
		MidPressure,
		LeftControl,
		RightControl,
		All
	}
	// 試合の攻防フェーズで使うグループ(Rolesの別名)
	public enum RoleGroupIndex{
		LeftWing = Roles.LeftSide,
		RightWing = Roles.RightSide,
		CenterSideAttack = Roles.FW,
		CenterForward = Roles.CenterFW,
		LastLine = Roles.LastLine,
		Front = Roles.ForeCheck,
		CenterAttack = Roles.MidControl,
		CenterPress = Roles.MidPressure,
		Left = Roles.LeftControl,
		Right = Roles.RightControl,
	}
	// ポジションのインデックス
	public int[][] roleIndex;


	/*--- 初期化処理 ---*/
	void Awake()
	{
		// 破棄されないオブジェクトにする
		DontDestroyOnLoad(gameObject);
	}
	
	
	void OnDestroy()
	{

	}
	public void ResetTeamAndPlayers()
	{
		// Field players and the keeper are destroyed without null checks; subs and reserves are
		// checked because their slots may be empty.
		Destroy( goalKeeper );
		
		foreach( GameObject p in fieldPlayers )
		{
			Destroy(p);
		}
		foreach( GameObject p in subPlayers )
		{
			if(p)
				Destroy(p);
		}
		if(reserves!=null){
		foreach( GameObject p in reserves )
		{
			if(p)
				Destroy(p);
		}
		}
		Destroy(gameObject);
	}
	#region Player Effect Methods
	// プレイヤーを表示する
	public void ShowPlayers()
	{
		// Reserves are neither shown nor hidden here or in HidePlayers.
		foreach ( GameObject p in fieldPlayers ) {
			MeshRenderer[] ms = p.GetComponentsInChildren<MeshRenderer>();
			foreach (MeshRenderer m in ms) {
				m.enabled = true;
			}
		}
		foreach ( GameObject p in subPlayers ) {
			if(p == null) continue;
			MeshRenderer[] ms = p.GetComponentsInChildren<MeshRenderer>();
			foreach (MeshRenderer m in ms) {
				m.enabled = true;
			}
		}
		MeshRenderer[] gks = goalKeeper.GetComponentsInChildren<MeshRenderer>();
		foreach (MeshRenderer m in gks) {
			m.enabled = true;
		}
	}
	
	// プレイヤーを隠す
	public void HidePlayers()
	{
		foreach ( GameObject p in fieldPlayers ) {
			MeshRenderer[] ms = p.GetComponentsInChildren<MeshRenderer>();
			foreach (MeshRenderer m in ms) {
				m.enabled = false;
			}
		}
		foreach ( GameObject p in subPlayers ) {
			if(p == null) continue;
			MeshRenderer[] ms = p.GetComponentsInChildren<MeshRenderer>();
			foreach (MeshRenderer m in ms) {
				m.enabled = false;
			}
		}
		MeshRenderer[] gks = goalKeeper.GetComponentsInChildren<MeshRenderer>();
		foreach (MeshRenderer m in gks) {
			m.enabled = false;
		}
	}
	
	// プレイヤーのレイヤー変更
	public void ChangePlayersLayer ( string layerName )
	{
		// Substitutes and reserves keep their layer.
		foreach ( GameObject p in fieldPlayers )
		{
			ChangeTargetLayer ( p.transform, layerName );
		}
		ChangeTargetLayer ( goalKeeper.transform, layerName );
	}
	
	private void ChangeTargetLayer ( Transform target, string layerName )
	{
		target.gameObject.layer = LayerMask.NameToLayer ( layerName );
		
		// Each child gets the layer and is then passed back in, so the whole hierarchy below
		// target changes.
		foreach ( Transform o in target )
		{
			o.gameObject.layer = LayerMask.NameToLayer ( layerName );
			ChangeTargetLayer ( o, layerName );
		}
	}
	#endregion

	// フォーメーションIDからポジションのインデックスを作成する
	public void DefineTheRole( int id )
	{
		// Roles.All is 20, so 21 rows are made; row All lists every field-player index 0 to 9.
		roleIndex = new int[(int)Roles.All+1][];
		roleIndex[(int)Roles.All] = new int[10]{0,1,2,3,4,5,6,7,8,9};
		for(int i = 0;i < (int)Roles.All;i++)
		{
			roleIndex[i] = TeamTacticsDataManager.roleActorsNumbers(id, i);
		}		
	}
	
	// チームデータの更新
	public void SaveUserTeamData()
	{
		TheGame theGame = FindObjectOfType( typeof(TheGame) ) as TheGame;
		// With a TheGame present, only OfficialLeague matches go further.
		if( theGame && theGame.matchType != TheGame.MatchType.OfficialLeague ){
			return;
		}
		
		
		TeamManager teamManager = (TeamManager)FindObjectOfType( typeof(TeamManager) );
		if(teamManager != null)
		{
			if(teamManager.isUpdated == false)
				teamManager.isUpdated = true;
		}
		// With TheGame present, only the isUpdated flag is set; team data is written only when no
		// TheGame exists.
		if(theGame){
			return;
		}
		
		UpdateTeamData();
	}
	
	// 選手のパラメータとタクティカルポイントを記憶する
	public IEnumerator SaveParametersAndTacticalPointsInFirstHalf()
	{
		// Each field player stores its own first-half values; the method yields once, so a caller
		// running it as a coroutine finishes after one step.
		foreach ( GameObject fieldPlayerObj in fieldPlayers )
		{
			FieldPlayer fieldPlayer = (FieldPlayer)fieldPlayerObj.GetComponent<FieldPlayer>();
			fieldPlayer.SaveParametersAndTacticalPointsInFirstHalf();
			
			GoalKeeper goalKeeper = (GoalKeeper)this.goalKeeper.GetComponent<GoalKeeper>();
			goalKeeper.SaveParametersInFirstHalf();
		}
		yield return true;
	}
	
	// チームデータのアップデートを返す
	public bool UpdateTeamData()
	{
		TeamManager teamManager = FindObjectOfType( typeof(TeamManager) ) as TeamManager;
		if (teamManager == null) {
			return false;
		}
		TeamData teamData = GameStateManager.TeamData.Value;
		// Later checks override earlier ones, so if several flags are set the priority is realtime
		// match, legend, night cup, then cup sign-up.
		if (teamManager.teamSignUp) {
			teamData = teamManager.cupSaveTeamData;
		}
		if(teamManager.teamNightCup){
			teamData = teamManager.NightCupSaveTeamData;
		}
		if(teamManager.teamLegend){
			teamData = teamManager.LegendSaveTeamData;
		}
		if(teamManager.teamRealtimeMatch){
			teamData = teamManager.RealtimeMatchSaveTeamData;
		}
		// The stored ID is one higher than originalFormationID: 3 is saved as 4.
		teamData.formation_id = originalFormationID + 1;
		teamData.goalKeeper = goalKeeper.GetComponent<Player> ().NumberInTheClub;
		int count = 0;
		for (; count < 10; count++) {
			teamData.fieldPlayers [count] = fieldPlayers [count].GetComponent<Player> ().NumberInTheClub;
		}
		
		count = 0;
		// Non-null subs are packed to the front: subs [A, null, B] give subPlayers[0]=A and [1]=B,
		// and later slots are left as they were.
		foreach( GameObject p in subPlayers )
		{
			if(p != null)
			{
				teamData.subPlayers[count] = p.GetComponent<Player>().NumberInTheClub;
				count++;
			}
		}

		count = 0;
		if(reserves!=null)
			foreach( GameObject p in reserves )
		{
			if(p != null)
			{
				teamData.reserves[count] = p.GetComponent<Player>().NumberInTheClub;
				count++;
			}
		}
		
		// Only the default team data is pushed to GameStateManager; the cup, night cup, legend and
		// realtime sources just get the changes above.
		teamData.WorkToParam();
		if (teamManager.teamSignUp) {

		}else if(teamManager.teamNightCup){

		}else if(teamManager.teamLegend){

		}else if(teamManager.teamRealtimeMatch){

		} else {
			GameStateManager.TeamData.UpdateData (teamData);

		}
		return true;
	}
	
	// フィールドプレイヤーの位置見直し
	public void UpdateDefenseLines()
	{
		// Requires roleIndex from DefineTheRole; only players in the LastLine role reposition.
		foreach( int Idx in roleIndex[(int)Roles.LastLine] )
		{
			GameObject playerobj = fieldPlayers [Idx];
			FieldPlayer p = playerobj.GetComponent<FieldPlayer>();
			p.Positioning();
		}
	}
	
	#region Team Methods
	// チーム全員のレアリティの合計を返す
	public int GetMaxRearityCost()
	{
		// Sums rarityCount over the ten field players and the keeper; substitutes are not counted.
		int maxCost = 0;
		foreach( GameObject p in fieldPlayers )
		{
			FieldPlayer fieldPlayer = p.GetComponent<FieldPlayer>();
			maxCost += fieldPlayer.rarityCount;
		}
		GoalKeeper goalKeeper = this.goalKeeper.GetComponent<GoalKeeper>();
		maxCost += goalKeeper.rarityCount;
		return maxCost;
	}
	
	// チーム全員のレアリティの最大値を返す
	public int GetMaxRearity()
	{
		// Starts at 0, so the result is never below 0 even if every rarityCount is negative.
		int maxCost = 0;
		foreach( GameObject p in fieldPlayers )
		{
			FieldPlayer fieldPlayer = p.GetComponent<FieldPlayer>();
			if(fieldPlayer.rarityCount > maxCost){
				maxCost = fieldPlayer.rarityCount;
			}
		}
		GoalKeeper goalKeeper = this.goalKeeper.GetComponent<GoalKeeper>();
		if(goalKeeper.rarityCount > maxCost){
			maxCost = goalKeeper.rarityCount;
		}
		return maxCost;
	}
	
	// バーコード選手の数を返す
	public int GetBarcodeFootBallerNum()
	{
		int barcode = 0;
		foreach( GameObject p in fieldPlayers )
		{
			FieldPlayer fieldPlayer = p.GetComponent<FieldPlayer>();
			// The else-if counts a player at most once, even if both tests would match.
			if(fieldPlayer.footballer_type == OwnedFootballerType.Barcode){
				barcode++;
			}
			else if(Utility.IsBarcodeAwards(fieldPlayer.id)){
				barcode++;
			}
		}
		GoalKeeper goalKeeper = this.goalKeeper.GetComponent<GoalKeeper>();
		if(goalKeeper.footballer_type == OwnedFootballerType.Barcode)
		{
			barcode++;
		}
		else if(Utility.IsBarcodeAwards(goalKeeper.id))
		{
			barcode++;
		}
		return barcode;
	}
	
	// レジェンド選手の数を返す
	public int GetLegendNum()
	{
		int legend = 0;
		foreach( GameObject p in fieldPlayers )
		{
			FieldPlayer fieldPlayer = p.GetComponent<FieldPlayer>();
			// Only a legend value of exactly 1 counts.
			if(fieldPlayer.legend==1)
			{
				legend++;
			}
		}
		GoalKeeper goalKeeper = this.goalKeeper.GetComponent<GoalKeeper>();
		if(goalKeeper.legend==1)
		{
			legend++;
		}
		return legend;
	}
	
	// 国籍の数を返す
	public int GetNationalityNum(int nationality)
	{
		int nationalityNum = 0;
		foreach( GameObject p in fieldPlayers )
		{
			FieldPlayer fieldPlayer = p.GetComponent<FieldPlayer>();
			if(fieldPlayer.nationalityID == nationality)
			{
				nationalityNum++;
			}
		}
		GoalKeeper goalKeeper = this.goalKeeper.GetComponent<GoalKeeper>();
		if(goalKeeper.nationalityID == nationality)
		{
			nationalityNum++;
		}
		return nationalityNum;
	}

	// サポート選手の数を返す
	public int GetFriendPlayerNum()
	{
		int friendNum = 0;
		foreach( GameObject p in fieldPlayers )
		{
			FieldPlayer fieldPlayer = p.GetComponent<FieldPlayer>();
			if(fieldPlayer.IsHelper || fieldPlayer.IsLegendHelper)
			{
				friendNum++;
			}
		}
		GoalKeeper goalKeeper = this.goalKeeper.GetComponent<GoalKeeper>();
		if(goalKeeper.IsHelper || goalKeeper.IsLegendHelper)
		{
			friendNum++;
		}
		// Unlike the rarity and nationality counts, this one also includes non-null substitutes;
		// reserves are still excluded.
		foreach( GameObject p in subPlayers )
		{
			if(p != null)
			{
				Player reserve = p.GetComponent<Player>();
				if(reserve.IsHelper || reserve.IsLegendHelper)
				{
					friendNum++;
				}
			}
		}	
		return friendNum;
	}
#endregion
	public string GetAwardPlayerName(int avatarId)
	{
		// Zero or negative IDs never match and return null at once.
		if(avatarId <= 0)
		{
			return null;
		}
		foreach(GameObject p in fieldPlayers)
		{
			FieldPlayer fieldPlayer = p.GetComponent<FieldPlayer>();
			// Field players and the keeper must be of type Pc to match, while substitutes match on
			// id alone; the first match in the order field, keeper, subs wins.
			if(fieldPlayer.footballer_type == OwnedFootballerType.Pc)
			{
				if(fieldPlayer.id == avatarId)
				{
					return fieldPlayer.name;
				}
			}
		}
		GoalKeeper goalKeeper = this.goalKeeper.GetComponent<GoalKeeper>();
		if(goalKeeper.footballer_type == OwnedFootballerType.Pc)
		{
			if(goalKeeper.id == avatarId)
			{
				return goalKeeper.name;
			}
		}
		foreach(GameObject p in subPlayers)
		{
			if(p != null)
			{
				Player reserve = p.GetComponent<Player>();
				if(reserve.id == avatarId)
				{
					return reserve.name;
				}
			}
		}

		return null;
	}

	public bool CheckAllPlayerInNationarityGroup(int nationality_group_id)
	{
		// Returns false on the first player outside the group, checking the keeper before the
		// field players; substitutes are not checked.
		GoalKeeper goalKeeper = this.goalKeeper.GetComponent<GoalKeeper>();
		if (NationalityGroupsDataManager.IsInNationaltyGroup(nationality_group_id, goalKeeper.nationalityID) == false)
		{
			return false;
		}
		foreach( GameObject p in fieldPlayers )
		{
			FieldPlayer fieldPlayer = p.GetComponent<FieldPlayer>();
			if(NationalityGroupsDataManager.IsInNationaltyGroup(nationality_group_id, fieldPlayer.nationalityID) == false)
			{
				return false;
			}
		}
		return true;
	}
	
	public bool IsExistPlayerScript()
	{
		foreach(GameObject p in fieldPlayers)
		{
			// Returns false if any slot is empty or lacks its player component, so callers can
			// test this before using the methods above, which dereference without checks.
			if(p == null)
			{
				return false;
			}
			FieldPlayer fieldPlayer = p.GetComponent<FieldPlayer>();
			if(fieldPlayer == null)
			{
				return false;
			}
		}
		if(this.goalKeeper == null)
		{
			return false;
		}
		GoalKeeper goalKeeper = this.goalKeeper.GetComponent<GoalKeeper>();
		if(goalKeeper == null)
		{
			return false;
		}
		return true;
	}

}
