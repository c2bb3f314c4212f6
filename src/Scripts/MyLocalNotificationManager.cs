/*
 * Schedules and cancels device-local reminders for stamina recovery, returning to the game and cup
 * deadlines. The constructor creates the binding and calls initialize, which loads game constants
 * and text into fields and, on first run, seeds the user's allowed-hours window in save data.
 * registAll then reads user and cup state, works out delays, and passes each reminder to regist,
 * which forwards it to the binding. Recovery and comeback delays are pushed forward into the
 * allowed window by calcFixSpan. Cup reminders are dropped instead if they fall outside that
 * window or in the past.
 */
using System;
using UnityEngine;

public class LocalNotificationManager
{
	//フラグ
	public const int FLAG_INITIALIZE = 0;		// 初期状態
	public const int FLAG_ON = 1;				//	有効
	/// <summary>
	/// Only FLAG_OFF stops registAll. The initial value is replaced on construction by the
	/// game-constant default, so both FLAG_INITIALIZE and FLAG_ON let reminders be registered.
	/// </summary>
	public const int FLAG_OFF = 2;				// 無効
    
    /// <summary>
    /// Every register and cancel goes through this binding, created in the constructor before any
    /// other work.
    /// </summary>
    private BindLocalNotification bindLocalNotification = null;

    //ゲーム定数
    private int comebackNotificationCount = 0;
    /// <summary>
    /// These two arrays run in parallel, indexed 0 to comebackNotificationCount-1: the interval in
    /// days and the text for each comeback reminder. Both are null after a failed initialize, when
    /// the count is also 0, so the loop in registAll never indexes them.
    /// </summary>
    private int[] comebackNotificationInterval;
    private string[] comebackNotificationMessage;
    /// <summary>
    /// Minutes before an event. The value 60 is what these keep if loading the constants throws.
    /// </summary>
    private int cupGroupingStartBeforeTime = 60;
    private int cupRegistNotificationBeforeTime = 60;
    private int cupPhaseEndNotificationBeforeTime = 60;

    private string trainingCostNotificationMessage = string.Empty;
    private string matchCostNotificationMessage = string.Empty;
    private string legendCostNotificationMessage = string.Empty;
    private string cupRegistNotificationMessage = string.Empty;
    private string cupNormalPhaseEndNotificationMessage = string.Empty;
    private string cupJapanPhaseEndNotificationMessage = string.Empty;

    /// <summary>
    /// Each value forms the last two digits of a notification ID: domain_id * 100 + value. For
    /// example, domain 3 with MATCH_COST gives 301. All values stay below 100, so IDs from
    /// different domains do not overlap.
    /// </summary>
    public enum NotificationType
    {
        TRAINING_COST           = ( 0 ),
        MATCH_COST              = ( 1 ),
        LEGEND_COST             = ( 2 ),
        COMEBACK_1              = ( 3 ),
        COMEBACK_2              = ( 4 ),
        COMEBACK_3              = ( 5 ),
        COMEBACK_4              = ( 6 ),
        COMEBACK_5              = ( 7 ),
        COMEBACK_6              = ( 8 ),
        COMEBACK_7              = ( 9 ),
        COMEBACK_8              = ( 10 ),
        COMEBACK_9              = ( 11 ),
        COMEBACK_10             = ( 12 ),
        CUP_REGIST              = ( 13 ),
        CUP_NORMAL_PHASE_START  = ( 14 ),
        CUP_JAPAN_PHASE_START   = ( 15 ),
        CUP_NORMAL_PHASE_END    = ( 16 ),
        CUP_JAPAN_PHASE_END     = ( 17 ),
        CUP_ONEDAY_PHASE_END    = ( 18 ),
    };
    
	public LocalNotificationManager()
	{
        bindLocalNotification = new BindLocalNotification( "BFB" );
        
		// Runs after the binding exists and fills every field that registAll reads.
		initialize();

	}
    
    private void initialize()
    {
        try
        {
            // The count is read first because it sizes both comeback arrays below.
            comebackNotificationCount = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get( "COMEBACK_NOTIFICATION_INTERVAL_COUNT" ).intValue;
            
            trainingCostNotificationMessage = TextDataManager.Change( "C_NOTIFICATION_TRAINING_COST_HEALED_MESSAGE") ;
            matchCostNotificationMessage = TextDataManager.Change( "C_NOTIFICATION_MATCH_COST_HEALED_MESSAGE") ;
            legendCostNotificationMessage = TextDataManager.Change( "C_NOTIFICATION_LEGEND_COST_HEALED_MESSAGE") ;
            
            comebackNotificationInterval = new int[ comebackNotificationCount ];
            comebackNotificationMessage = new string[ comebackNotificationCount ];
            // Keys are numbered from 1, so index 0 reads COMEBACK_NOTIFICATION_INTERVAL_1 and
            // C_NOTIFICATION_COMEBACK_MESSAGE_1.
            for( int i=0; i<comebackNotificationCount; i++ )
            {
                comebackNotificationInterval[ i ] = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get( "COMEBACK_NOTIFICATION_INTERVAL_" + ( i + 1 ) ).intValue;
                comebackNotificationMessage[ i ] = TextDataManager.Change( "C_NOTIFICATION_COMEBACK_MESSAGE_" + ( i + 1 ) );
            }
            
            cupGroupingStartBeforeTime = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get( "CUP_GROUPING_START_BEFORE_TIME" ).intValue;
            cupRegistNotificationBeforeTime = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get( "CUP_REGIST_NOTIFICATION_BEFORE_TIME" ).intValue;
            cupPhaseEndNotificationBeforeTime = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get( "CUP_PHASE_END_NOTIFICATION_BEFORE_TIME" ).intValue;
            cupRegistNotificationMessage = TextDataManager.Change( "C_NOTIFICATION_CUP_REGIST_MESSAGE") ;
            cupNormalPhaseEndNotificationMessage = TextDataManager.Change( "C_NOTIFICATION_CUP_NORMAL_PHASE_END_MESSAGE") ;
            cupJapanPhaseEndNotificationMessage = TextDataManager.Change( "C_NOTIFICATION_CUP_JAPAN_PHASE_END_MESSAGE") ;

            // Defaults are written only while the flag is still initial, so later choices stored
            // in save data survive each construction.
            if( SaveDataManager.Data.localNotificationFlag == FLAG_INITIALIZE )
            {
                SaveDataManager.Data.localNotificationFlag = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get( "LOCAL_NOTIFICATION_DEFAULT_FLAG" ).intValue;
                
                // The time is stored as an HHMM integer, with hour and minute clamped. For
                // example, 2130 gives 21:30, and 2575 gives hour min(25,23)=23 and minute
                // min(75,59)=59.
                int defaultStartTime = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get( "LOCAL_NOTIFICATION_DEFAULT_START_TIME" ).intValue;
                SaveDataManager.Data.localNotificationStartHour = Math.Min( ( defaultStartTime / 100 ), 23 );
                SaveDataManager.Data.localNotificationStartMinute = Math.Min( ( defaultStartTime % 100 ), 59 );
                int defaultEndTime = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get( "LOCAL_NOTIFICATION_DEFAULT_END_TIME" ).intValue;
                SaveDataManager.Data.localNotificationEndHour = Math.Min( ( defaultEndTime / 100 ), 23 );
                SaveDataManager.Data.localNotificationEndMinute = Math.Min( ( defaultEndTime % 100 ), 59 );

                // Saving happens only on this first-run path.
                SaveDataManager.Save();
            }
        }
        catch( Exception )
        {
            // Any exception while loading resets every field to its declared default, which turns
            // off comeback reminders with count 0 and empties the texts.
            comebackNotificationCount = 0;
            trainingCostNotificationMessage = string.Empty;
            matchCostNotificationMessage = string.Empty;
            legendCostNotificationMessage = string.Empty;
            comebackNotificationInterval = null;
            comebackNotificationMessage = null;
            cupGroupingStartBeforeTime = 60;
            cupRegistNotificationBeforeTime = 60;
            cupPhaseEndNotificationBeforeTime = 60;
            cupRegistNotificationMessage = string.Empty;
            cupNormalPhaseEndNotificationMessage = string.Empty;
            cupJapanPhaseEndNotificationMessage = string.Empty;
            // The flag goes back to initial, so the next construction tries the defaults again.
            // The window becomes 00:00 to 23:59. None of this is saved here.
            SaveDataManager.Data.localNotificationFlag = FLAG_INITIALIZE;
            SaveDataManager.Data.localNotificationStartHour = 0;
            SaveDataManager.Data.localNotificationStartMinute = 0;
            SaveDataManager.Data.localNotificationEndHour = 23;
            SaveDataManager.Data.localNotificationEndMinute = 59;
        }
    }

    //復帰リマインド種別
    private LocalNotificationManager.NotificationType getCombackNotificationType( int index )
    {
        // Indexes 0 to 9 map to COMEBACK_1 to COMEBACK_10. Any other index falls through to
        // COMEBACK_1 and so gets the same ID as index 0.
        switch( index )
        {
        case 0:
            return( NotificationType.COMEBACK_1 );
        case 1:
            return( NotificationType.COMEBACK_2 );
        case 2:
            return( NotificationType.COMEBACK_3 );
        case 3:
            return( NotificationType.COMEBACK_4 );
        case 4:
            return( NotificationType.COMEBACK_5 );
        case 5:
            return( NotificationType.COMEBACK_6 );
        case 6:
            return( NotificationType.COMEBACK_7 );
        case 7:
            return( NotificationType.COMEBACK_8 );
        case 8:
            return( NotificationType.COMEBACK_9 );
        case 9:
            return( NotificationType.COMEBACK_10 );
        }
        
        return( NotificationType.COMEBACK_1 );
    }
    
    /// <summary>
    /// Registers every reminder that applies to this user. It returns early on a null user, on
    /// FLAG_OFF, on an unfinished tutorial, or when the user's domain has no data. The cup step is
    /// skipped when there is no cup info.
    /// </summary>
    public void registAll( UserData userData )
    {
        if ( userData == null )
        {
            return;
        }
        if ( SaveDataManager.Data.localNotificationFlag == FLAG_OFF || !userData.IsCompletedTutorial() )
        {
            return;
        }

        DomainData domainData = DataBase.ManagerBase<DomainDataManager, DomainData>.Get( userData.domain_id );
        if( domainData == null )
        {
            return;
        }

        DivisionData divisionData = DataBase.ManagerBase<DivisionDataManager, DivisionData>.Get( domainData.division_id );
        
        TimeSpan targetSpan  = TimeSpan.Zero;
        TimeSpan fixSpan  = TimeSpan.Zero;

        //Training回復
        if( userData.training_point < userData.max_training_point )
        {
            // A reminder is made only while points are below max, with the delay the user data
            // gives for full recovery. For example, 3600 seconds becomes one hour and is then
            // shifted into the allowed window.
            targetSpan = TimeSpan.FromSeconds( (double)userData.seconds_to_recover_training_point );
            fixSpan = calcFixSpan(targetSpan);
            // The delay is cut to whole seconds. The division name in parentheses is appended to
            // the text.
            regist( ( userData.domain_id * 100 ) + (int)NotificationType.TRAINING_COST, (int)fixSpan.TotalSeconds, ( trainingCostNotificationMessage + "(" + divisionData.name + ")" ) );
        }

        //Gym回復
        if( userData.match_point < userData.max_match_point )
        {
            targetSpan = TimeSpan.FromSeconds( (double)userData.seconds_to_recover_match_point );
            fixSpan = calcFixSpan(targetSpan);
            regist( ( userData.domain_id * 100 ) + (int)NotificationType.MATCH_COST, (int)fixSpan.TotalSeconds, ( matchCostNotificationMessage + "(" + divisionData.name + ")" ) );
        }

        //伝説Gym回復
        if( userData.legend_point < userData.max_legend_point )
        {
            targetSpan = TimeSpan.FromSeconds( (double)userData.seconds_to_recover_legend_point );
            fixSpan = calcFixSpan(targetSpan);
            regist( ( userData.domain_id * 100 ) + (int)NotificationType.LEGEND_COST, (int)fixSpan.TotalSeconds, ( legendCostNotificationMessage + "(" + divisionData.name + ")" ) );
        }

        //復帰１～１０
        for( int i=0; i<comebackNotificationCount; i++ )
        {
            // Intervals are in days from now. For example, an interval of 3 with "now" at 23:00
            // lands at 23:00 three days later, and calcFixSpan then shifts it to the next allowed
            // start.
            targetSpan  = TimeSpan.FromDays( (double)comebackNotificationInterval[ i ] );
            fixSpan = calcFixSpan(targetSpan);
            regist( ( userData.domain_id * 100 ) + (int)getCombackNotificationType( i ), (int)fixSpan.TotalSeconds, ( comebackNotificationMessage[ i ] + "(" + divisionData.name + ")" ) );
        }

        //Cup状態による処理
        CupScheduleData currentScheduleData = null;
        CupSchedulePhaseData currentSchedulePhaseData = null;
        // Cup info is read from game state, not from userData.
        CupInfo cupInfoData = GameStateManager.CupInfo.Value;
        // ゲーム開始の途中で通信に失敗した時は大会情報が無い
        if( cupInfoData == null )
        {
            return;
        }
        
        // The current schedule and phase take priority. The next ones are used only when the
        // current schedule ID or phase number is not positive.
        if( 0 < cupInfoData.current_cup_schedule_id && 0 < cupInfoData.current_cup_phase_number )
        {
            currentScheduleData = DataBase.ManagerBase<CupScheduleDataManager, CupScheduleData>.Get(  cupInfoData.current_cup_schedule_id );
            if( currentScheduleData != null )
            {
                currentSchedulePhaseData = CupSchedulePhaseDataManager.GetData( currentScheduleData.cup_schedule_phase_group_id, cupInfoData.current_cup_phase_number );
            }
        }
        else if( 0 < cupInfoData.next_cup_schedule_id && 0 < cupInfoData.next_cup_phase_number )
        {
            currentScheduleData = DataBase.ManagerBase<CupScheduleDataManager, CupScheduleData>.Get(  cupInfoData.next_cup_schedule_id );
            if( currentScheduleData != null )
            {
                currentSchedulePhaseData = CupSchedulePhaseDataManager.GetData( currentScheduleData.cup_schedule_phase_group_id, cupInfoData.next_cup_phase_number );
            }
        }
        
        // Cup reminders need both the schedule and its phase row. Cups are also gated on the
        // regulation's minimum level below.
        if( currentScheduleData != null && currentSchedulePhaseData != null )
        {
            CupRegulationData currentRegulationData = DataBase.ManagerBase<CupRegulationDataManager, CupRegulationData>.Get( currentScheduleData.cup_regulation_id );
            CupScheduleGroupData cupScheduleGroupData = DataBase.ManagerBase<CupScheduleGroupDataManager, CupScheduleGroupData>.Get( currentScheduleData.cup_schedule_group_id );

            //リアタイCup
            if( currentRegulationData.min_level <= userData.level )
            {
                // This repeats the current/next choice made above, so the branch matches where the
                // schedule data came from.
                if( 0 < cupInfoData.current_cup_schedule_id && 0 < cupInfoData.current_cup_phase_number )
                {
                    //非団体戦
                    if( currentRegulationData.registration_flag == 0 )
                    {
                        registCupPhaseCheck( userData, divisionData, cupInfoData, currentRegulationData, currentSchedulePhaseData );
                    }
                    //団体戦
                    else
                    {
                        // Bit 2 of the registration state marks a team as registered. Without it,
                        // no phase reminder is set for the current cup.
                        if( ( cupInfoData.current_cup_schedule_registration_state & 2 ) != 0 )     //Team登録済？
                        {
                            registCupPhaseCheck( userData, divisionData, cupInfoData, currentRegulationData, currentSchedulePhaseData );
                        }
                    }
                }
                else if( 0 < cupInfoData.next_cup_schedule_id && 0 < cupInfoData.next_cup_phase_number )
                {
                    //非団体戦
                    if( currentRegulationData.registration_flag == 0 )
                    {
                        registCupPhaseCheck( userData, divisionData, cupInfoData, currentRegulationData, currentSchedulePhaseData );
                    }
                    else
                    {
                        //登録完了している
                        if( ( cupInfoData.next_cup_schedule_registration_state & 4 ) != 0 )
                        {
                            //Team登録済？
                            if( ( cupInfoData.next_cup_schedule_registration_state & 2 ) != 0 )
                            {
                                // For the next cup, bit 4 (registration complete) and bit 2 (team
                                // registered) must both be set.
                                registCupPhaseCheck( userData, divisionData, cupInfoData, currentRegulationData, currentSchedulePhaseData );
                            }
                        }
                        else
                        {
                            //登録未実施
                            if( ( cupInfoData.next_cup_schedule_registration_state & 2 ) == 0
                                && ( GameStateManager.cupTeamRegistFlag != cupInfoData.next_cup_schedule_id ) )
                            {
                                // A registration reminder is set only when no team is registered
                                // and the game state's team-registration ID differs from the next
                                // schedule ID. The reminder targets the schedule group's start
                                // time.
                                registRemaindNotification( userData, divisionData, NotificationType.CUP_REGIST, cupScheduleGroupData.start_at );
                            }
                            else
                            {
                                registCupPhaseCheck( userData, divisionData, cupInfoData, currentRegulationData, currentSchedulePhaseData );
                            }
                        }
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Chooses which phase-end reminder to set, using the same current-over-next order as
    /// registAll. Normal leagues (JapanCupFlag 0) reach phases 2 to 4 only after winning the
    /// previous phase. Other cups get the Japan or one-day reminder with no result check.
    /// </summary>
    private void registCupPhaseCheck( UserData userData, DivisionData divisionData, CupInfo infoData, CupRegulationData regulationData, CupSchedulePhaseData schedulePhaseData )
    {
        if ( 0 < infoData.current_cup_schedule_id && 0 < infoData.current_cup_phase_number )
        {
            if( regulationData.JapanCupFlag == 0 )
            {
                //通常リーグ
                if( cupNormalPhaseEndNotificationMessage != string.Empty )
                {
                    // Fills the phase number into the stored normal-league text. This is skipped
                    // when the text failed to load as empty, so regist later drops the reminder.
                    cupNormalPhaseEndNotificationMessage = string.Format( TextDataManager.Change( "C_NOTIFICATION_CUP_NORMAL_PHASE_END_MESSAGE" ), infoData.current_cup_phase_number );
                }
                
                // Phase 1 always gets a reminder. For phases 2 to 4, the previous phase's result
                // must be WIN or WIN_BY_DEFAULT. Phases above 4 get nothing.
                if( infoData.current_cup_phase_number == 1 )
                {
                    registRemaindNotification( userData, divisionData, NotificationType.CUP_NORMAL_PHASE_END, schedulePhaseData.end_at );
                }
                else if( infoData.current_cup_phase_number == 2 )
                {
                    // passed is indexed by phase number minus 2. Phase 2 checks passed[0], the
                    // result of phase 1.
                    if( infoData.current_cup_result.passed[ 0 ] == CupResultInfo.PASSED.WIN || infoData.current_cup_result.passed[ 0 ] == CupResultInfo.PASSED.WIN_BY_DEFAULT )
                    {
                        registRemaindNotification( userData, divisionData, NotificationType.CUP_NORMAL_PHASE_END, schedulePhaseData.end_at );
                    }
                }
                else if( infoData.current_cup_phase_number == 3 )
                {
                    if( infoData.current_cup_result.passed[ 1 ] == CupResultInfo.PASSED.WIN || infoData.current_cup_result.passed[ 1 ] == CupResultInfo.PASSED.WIN_BY_DEFAULT )
                    {
                        registRemaindNotification( userData, divisionData, NotificationType.CUP_NORMAL_PHASE_END, schedulePhaseData.end_at );
                    }
                }
                else if( infoData.current_cup_phase_number == 4 )
                {
                    if( infoData.current_cup_result.passed[ 2 ] == CupResultInfo.PASSED.WIN || infoData.current_cup_result.passed[ 2 ] == CupResultInfo.PASSED.WIN_BY_DEFAULT )
                    {
                        registRemaindNotification( userData, divisionData, NotificationType.CUP_NORMAL_PHASE_END, schedulePhaseData.end_at );
                    }
                }
            }
            else
            {
                // A one-day cup gets its own type, and so its own ID. All other non-normal cups
                // share CUP_JAPAN_PHASE_END.
                registRemaindNotification( userData, divisionData, ( regulationData.IsOnedayCup ? NotificationType.CUP_ONEDAY_PHASE_END : NotificationType.CUP_JAPAN_PHASE_END ), schedulePhaseData.end_at );
            }
        }
        else if ( 0 < infoData.next_cup_schedule_id && 0 < infoData.next_cup_phase_number )
        {
            // This mirrors the current-cup branch with the next phase number. It reads the pass
            // results from current_cup_result.
            if( regulationData.JapanCupFlag == 0 )
            {
                //通常リーグ
                if( cupNormalPhaseEndNotificationMessage != string.Empty )
                {
                    cupNormalPhaseEndNotificationMessage = string.Format( TextDataManager.Change( "C_NOTIFICATION_CUP_NORMAL_PHASE_END_MESSAGE" ), infoData.next_cup_phase_number );
                }
                
                if( infoData.next_cup_phase_number == 1 )
                {
                    registRemaindNotification( userData, divisionData, NotificationType.CUP_NORMAL_PHASE_END, schedulePhaseData.end_at );
                }
                else if( infoData.next_cup_phase_number == 2 )
                {
                    if( infoData.current_cup_result.passed[ 0 ] == CupResultInfo.PASSED.WIN || infoData.current_cup_result.passed[ 0 ] == CupResultInfo.PASSED.WIN_BY_DEFAULT )
                    {
                        registRemaindNotification( userData, divisionData, NotificationType.CUP_NORMAL_PHASE_END, schedulePhaseData.end_at );
                    }
                }
                else if( infoData.next_cup_phase_number == 3 )
                {
                    if( infoData.current_cup_result.passed[ 1 ] == CupResultInfo.PASSED.WIN || infoData.current_cup_result.passed[ 1 ] == CupResultInfo.PASSED.WIN_BY_DEFAULT )
                    {
                        registRemaindNotification( userData, divisionData, NotificationType.CUP_NORMAL_PHASE_END, schedulePhaseData.end_at );
                    }
                }
                else if( infoData.next_cup_phase_number == 4 )
                {
                    if( infoData.current_cup_result.passed[ 2 ] == CupResultInfo.PASSED.WIN || infoData.current_cup_result.passed[ 2 ] == CupResultInfo.PASSED.WIN_BY_DEFAULT )
                    {
                        registRemaindNotification( userData, divisionData, NotificationType.CUP_NORMAL_PHASE_END, schedulePhaseData.end_at );
                    }
                }
            }
            else
            {
                registRemaindNotification( userData, divisionData, ( regulationData.IsOnedayCup ? NotificationType.CUP_ONEDAY_PHASE_END : NotificationType.CUP_JAPAN_PHASE_END ), schedulePhaseData.end_at );
            }
        }
    }
    
    /// <summary>
    /// Parses the event time string and moves it earlier by the configured minutes. It registers
    /// only when the reminder falls inside the allowed window and in the future. Unlike
    /// calcFixSpan, it drops the reminder instead of shifting it. Types without a case here
    /// register nothing.
    /// </summary>
    private void registRemaindNotification( UserData userData, DivisionData divisionData, NotificationType type, string time )
    {
        //リマインド時間
        TimeSpan span = new TimeSpan();

        //対象日時
        DateTime targetTime = DateTime.Parse( time );

        switch( type )
        {
        case NotificationType.CUP_REGIST:
            // The registration reminder comes before grouping starts. With both leads at 60, a
            // start_at of 20:00 gives 18:00.
            targetTime = targetTime.AddMinutes( -( cupGroupingStartBeforeTime + cupRegistNotificationBeforeTime ) );
            span = targetTime - DateTime.Now;
            // The delay is measured from now. A target already passed gives a span that is not
            // positive, so nothing is registered.
            if( isInReceiveTime( targetTime ) && TimeSpan.Zero < span )
            {
                regist( ( userData.domain_id * 100 ) + (int)type, (int)span.TotalSeconds, ( cupRegistNotificationMessage + "(" + divisionData.name + ")" ) );
            }
            break;
        case NotificationType.CUP_NORMAL_PHASE_END:
            targetTime = targetTime.AddMinutes( -( cupPhaseEndNotificationBeforeTime ) );
            span = targetTime - DateTime.Now;
            if( isInReceiveTime( targetTime ) && TimeSpan.Zero < span )
            {
                regist( ( userData.domain_id * 100 ) + (int)type, (int)span.TotalSeconds, ( cupNormalPhaseEndNotificationMessage + "(" + divisionData.name + ")" ) );
            }
            break;
        case NotificationType.CUP_JAPAN_PHASE_END:
        case NotificationType.CUP_ONEDAY_PHASE_END:
            targetTime = targetTime.AddMinutes( -( cupPhaseEndNotificationBeforeTime ) );
            span = targetTime - DateTime.Now;
            if( isInReceiveTime( targetTime ) && TimeSpan.Zero < span )
            {
                string message = cupJapanPhaseEndNotificationMessage;
                if( type == NotificationType.CUP_ONEDAY_PHASE_END )
                {
                    // The one-day text is fetched fresh. If it is null or empty, break leaves the
                    // switch without registering.
                    message = TextDataManager.Change( "C_NOTIFICATION_CUP_ONEDAY_PHASE_END_MESSAGE" );
                    if( string.IsNullOrEmpty( message ) )
                    {
                        break;
                    }
                }
                regist( ( userData.domain_id * 100 ) + (int)type, (int)span.TotalSeconds, ( message + "(" + divisionData.name + ")" ) );
            }
            break;
        }
    }

    /// <summary>
    /// An empty message is dropped without calling the binding. The span is the delay in seconds
    /// from now.
    /// </summary>
    public void regist( int notificationID, int span, string message )
    {
        if( message == string.Empty )
        {
            return;
        }

        bindLocalNotification.registerLocalNotification( notificationID, span, message );
    }
    
    /// <summary>
    /// For every enum value, cancels both the bare value and the domain-scoped ID. For example,
    /// TRAINING_COST in domain 3 cancels IDs 0 and 300. Reminders from other domains are left
    /// alone.
    /// </summary>
    public void cancelAll( UserData userData )
    {
        foreach ( NotificationType idx in Enum.GetValues( typeof( NotificationType ) ) )
        {
            cancel( (int)idx );
            cancel( ( userData.domain_id * 100 ) + (int)idx );
        }
    }

    public void cancel( int notificationID )
    {
        bindLocalNotification.cancelLocalNotification( notificationID );
    }
    
    /// <summary>
    /// Takes the moment now + targetSpan, builds the allowed window on that day, and adds whatever
    /// shift moves the moment into the window. For example, at 20:00 with 3 hours, the moment is
    /// 23:00. With a 09:00:01 to 21:00:00 window, the shift is 10:00:01, so the result is 13:00:01.
    /// </summary>
    private TimeSpan calcFixSpan( TimeSpan targetSpan )
    {
        DateTime time = DateTime.Now.Add( targetSpan );
        DateTime startTime = getDateTime( time, SaveDataManager.Data.localNotificationStartHour, SaveDataManager.Data.localNotificationStartMinute, 1 );
        DateTime endTime = getDateTime( time, SaveDataManager.Data.localNotificationEndHour, SaveDataManager.Data.localNotificationEndMinute, 0 );
        TimeSpan reviseSpan = calcReviseReceiveSpan( startTime, endTime, time );

        return( targetSpan + reviseSpan );
    }

    //受信可能時間から補正値を出す
    public TimeSpan calcReviseReceiveSpan( DateTime receiveStart, DateTime receiveEnd, DateTime target )
    {
        // When start is before end, the window lies within one day. Otherwise it wraps past
        // midnight, for example 22:00 to 06:00.
        if( receiveStart < receiveEnd )
        {
            //開始の前
            if( target < receiveStart )
            {
                return( receiveStart - target );
            }
            //終了を超えている
            else if( receiveEnd < target )
            {
                // Past the end, the shift goes to the next day's start. For example, with 09:00:01
                // to 21:00:00 and a target of 23:00, the shift is 10:00:01.
                return( receiveStart.AddDays( 1 ) - target );
            }
        }
        else
        {
            // In a wrapped window, only the gap between end and start is outside, and the shift
            // moves the target to that day's start.
            if( receiveEnd < target && target < receiveStart )
            {
                return( receiveStart - target );
            }
        }

        // Zero means the target is already inside the window, which isInReceiveTime relies on.
        return TimeSpan.Zero;
    }

    //通知時間内であるか？
    public bool isInReceiveTime( DateTime target )
    {
        // The start uses second 1 and the end second 0. So with equal hour and minute settings,
        // the start is later than the end, and the wrapped branch leaves only the one second
        // between them outside the window.
        DateTime receiveStart = getDateTime( target, SaveDataManager.Data.localNotificationStartHour, SaveDataManager.Data.localNotificationStartMinute, 1 );
        DateTime receiveEnd = getDateTime( target, SaveDataManager.Data.localNotificationEndHour, SaveDataManager.Data.localNotificationEndMinute, 0 );
        TimeSpan span = calcReviseReceiveSpan( receiveStart, receiveEnd, target );
        return span == TimeSpan.Zero ? true : false;
    }
    
    public DateTime getDateTime( DateTime dateTime, int hour = 0, int minute = 0, int second = 0 )
    {
        // Builds a "year/month/day hour:minute:second" string and parses it. The date comes from
        // dateTime, and its own time of day is discarded.
        return( DateTime.Parse( dateTime.Year + "/" + dateTime.Month + "/" + dateTime.Day + " " + hour + ":" + minute + ":" + second ) );
    }
        
    /// <summary>
    /// Same string parse from separate parts. Any part not given defaults to midnight on
    /// 1970-01-01.
    /// </summary>
    public DateTime getDateTime( int year = 1970, int month = 1, int day = 1, int hour = 0, int minute = 0, int second = 0 )
    {
        return( DateTime.Parse( year + "/" + month + "/" + day + " " + hour + ":" + minute + ":" + second ) );
    }
}
