/*
 * Response models, one per server reply, each filled from the reply dictionary by JsonHelper.
 * Every AfterSetup passes each of its fields to AfterSetupIfRequired. Nested objects implementing
 * IDataAfterSetup get set up, and lists are walked element by element. Ints, enums, nulls and
 * empty nullable values match no branch and do nothing, while strings are only walked character by
 * character. A field left out of AfterSetup never gets any nested setup it may need.
 */
using System.Collections.Generic;

namespace Miladex.Bfb.Network {

    /// <summary>
    /// A listing of public rooms. Setup only walks public_rooms, and a null list is skipped.
    /// </summary>
    [JsonSerializable]
    public class ResponseBrowseRealtimeMatchRooms : SwaggerBasedModel {
        public List<BrowsableRoom> public_rooms;

        public override void AfterSetup() {
            public_rooms.AfterSetupIfRequired();
        }
    }

    /// <summary>
    /// Every field here is a string, int or enum. The setup calls therefore only log and walk
    /// room_name's characters, and change nothing.
    /// </summary>
    [JsonSerializable]
    public class ResponseConfirmRealtimeMatchRoomEntrance : SwaggerBasedModel {
        public string room_name;
        public int bet_item_cnt;
        public RegulationType regulation_type;
        public RoomState room_state;

        public override void AfterSetup() {
            room_name.AfterSetupIfRequired();
            bet_item_cnt.AfterSetupIfRequired();
            regulation_type.AfterSetupIfRequired();
            room_state.AfterSetupIfRequired();
        }
    }

    /// <summary>
    /// user is the only field that can carry nested setup. room_key, room_session_id and the int
    /// flag pass through with no effect.
    /// </summary>
    [JsonSerializable]
    public class ResponseCreateRealtimeMatchRoom : SwaggerBasedModel {
        public UserData user;
        public int room_key;
        public string room_session_id;
        public int rtcoin_upper_limit_flag;

        public override void AfterSetup() {
            user.AfterSetupIfRequired();
            room_key.AfterSetupIfRequired();
            room_session_id.AfterSetupIfRequired();
            rtcoin_upper_limit_flag.AfterSetupIfRequired();
        }
    }

    /// <summary>
    /// rtcoin_upper_limit_flag is an int, as in ResponseCreateRealtimeMatchRoom, not a bool. It
    /// keeps whatever number the server sent.
    /// </summary>
    [JsonSerializable]
    public class ResponseEnterRealtimeMatchRoom : SwaggerBasedModel {
        public string room_session_id;
        public RoomState room_state;
        public TournamentType tournament_type;
        public int rtcoin_upper_limit_flag;

        public override void AfterSetup() {
            room_session_id.AfterSetupIfRequired();
            room_state.AfterSetupIfRequired();
            tournament_type.AfterSetupIfRequired();
            rtcoin_upper_limit_flag.AfterSetupIfRequired();
        }
    }

    /// <summary>
    /// The only content is the updated user.
    /// </summary>
    [JsonSerializable]
    public class ResponseExchangeItem : SwaggerBasedModel {
        public UserData user;

        public override void AfterSetup() {
            user.AfterSetupIfRequired();
        }
    }

    /// <summary>
    /// These are the same four fields, in the same order, as the first four of
    /// ResponseGetRealtimeMatchUserTeam and ResponseUseItemFootballerExperienceUp. formation_ids is
    /// a List&lt;int&gt;, so setup walks it, but no element matches a branch.
    /// </summary>
    [JsonSerializable]
    public class ResponseExtractSkillBall : SwaggerBasedModel {
        public UserData user;
        public TeamData user_team;
        public List<OwnedFootballerData> user_footballers;
        public List<int> formation_ids;

        public override void AfterSetup() {
            user.AfterSetupIfRequired();
            user_team.AfterSetupIfRequired();
            user_footballers.AfterSetupIfRequired();
            formation_ids.AfterSetupIfRequired();
        }
    }

    /// <summary>
    /// Setup visits each CampaignActivity in the list, and a null list is skipped.
    /// </summary>
    [JsonSerializable]
    public class ResponseGetCampaignActivities : SwaggerBasedModel {
        public List<CampaignActivity> campaign_activities;

        public override void AfterSetup() {
            campaign_activities.AfterSetupIfRequired();
        }
    }

    /// <summary>
    /// One page of exchange history. current_page, max_page and count_per_page are kept as sent,
    /// and nothing checks the list length against count_per_page.
    /// </summary>
    [JsonSerializable]
    public class ResponseGetExchangeHistories : SwaggerBasedModel {
        public int current_page;
        public int max_page;
        public int count_per_page;
        public List<ExchangeHistory> user_exchange_histories;

        public override void AfterSetup() {
            current_page.AfterSetupIfRequired();
            max_page.AfterSetupIfRequired();
            count_per_page.AfterSetupIfRequired();
            user_exchange_histories.AfterSetupIfRequired();
        }
    }

    /// <summary>
    /// rtcoin_cnt is a plain count. Only exchange_states can hold elements needing setup.
    /// </summary>
    [JsonSerializable]
    public class ResponseGetExchangeStatus : SwaggerBasedModel {
        public int rtcoin_cnt;
        public List<ExchangeState> exchange_states;

        public override void AfterSetup() {
            rtcoin_cnt.AfterSetupIfRequired();
            exchange_states.AfterSetupIfRequired();
        }
    }

    /// <summary>
    /// This is a single nested regulation object, set up only if its type implements
    /// IDataAfterSetup.
    /// </summary>
    [JsonSerializable]
    public class ResponseGetRealtimeMatchRegulation : SwaggerBasedModel {
        public TournamentRegulation tournament_regulation;

        public override void AfterSetup() {
            tournament_regulation.AfterSetupIfRequired();
        }
    }

    /// <summary>
    /// This is the widest response. is_room_owner, is_team_registered and is_private_room are ints
    /// rather than bools. room_lifetime is kept as a string, not parsed into a time. room_entries
    /// is the only field with nested content.
    /// </summary>
    [JsonSerializable]
    public class ResponseGetRealtimeMatchRoomInfo : SwaggerBasedModel {
        public string room_hash_value;
        public RoomType room_type;
        public TournamentState tournament_state;
        public RoomEntries room_entries;
        public int is_room_owner;
        public int is_team_registered;
        public int room_key;
        public string room_name;
        public TournamentType tournament_type;
        public RegulationType regulation_type;
        public string regulation_name;
        public int bet_item_cnt;
        public string room_lifetime;
        public int is_private_room;

        public override void AfterSetup() {
            room_hash_value.AfterSetupIfRequired();
            room_type.AfterSetupIfRequired();
            tournament_state.AfterSetupIfRequired();
            room_entries.AfterSetupIfRequired();
            is_room_owner.AfterSetupIfRequired();
            is_team_registered.AfterSetupIfRequired();
            room_key.AfterSetupIfRequired();
            room_name.AfterSetupIfRequired();
            tournament_type.AfterSetupIfRequired();
            regulation_type.AfterSetupIfRequired();
            regulation_name.AfterSetupIfRequired();
            bet_item_cnt.AfterSetupIfRequired();
            room_lifetime.AfterSetupIfRequired();
            is_private_room.AfterSetupIfRequired();
        }
    }

    /// <summary>
    /// npc_id is int?. When it holds no value it is boxed as null and skipped; otherwise it is a
    /// plain int, which also does nothing. current_opponent_user and realtime_match_tournament_info
    /// can carry nested setup.
    /// </summary>
    [JsonSerializable]
    public class ResponseGetRealtimeMatchTournamentInfo : SwaggerBasedModel {
        public string room_hash_value;
        public TournamentType tournament_type;
        public TournamentState tournament_state;
        public int current_phase;
        public OpponentData current_opponent_user;
        public int? npc_id;
        public int is_rematch;
        public TournamentArrangement realtime_match_tournament_info;

        public override void AfterSetup() {
            room_hash_value.AfterSetupIfRequired();
            tournament_type.AfterSetupIfRequired();
            tournament_state.AfterSetupIfRequired();
            current_phase.AfterSetupIfRequired();
            current_opponent_user.AfterSetupIfRequired();
            npc_id.AfterSetupIfRequired();
            is_rematch.AfterSetupIfRequired();
            realtime_match_tournament_info.AfterSetupIfRequired();
        }
    }

    /// <summary>
    /// This shares its first four fields with ResponseExtractSkillBall and adds campaign and rtcoin
    /// counts. Those added fields are plain ints, so setup does nothing with them.
    /// </summary>
    [JsonSerializable]
    public class ResponseGetRealtimeMatchUserTeam : SwaggerBasedModel {
        public UserData user;
        public TeamData user_team;
        public List<OwnedFootballerData> user_footballers;
        public List<int> formation_ids;
        public int campaign_id;
        public int campaign_success_flag;
        public int user_campaign_progress;
        public int rtcoin_cnt;

        public override void AfterSetup() {
            user.AfterSetupIfRequired();
            user_team.AfterSetupIfRequired();
            user_footballers.AfterSetupIfRequired();
            formation_ids.AfterSetupIfRequired();
            campaign_id.AfterSetupIfRequired();
            campaign_success_flag.AfterSetupIfRequired();
            user_campaign_progress.AfterSetupIfRequired();
            rtcoin_cnt.AfterSetupIfRequired();
        }
    }

    /// <summary>
    /// The only content is a room_key int, so AfterSetup has no effect.
    /// </summary>
    [JsonSerializable]
    public class ResponseGetRealtimeQuickMatchInfo : SwaggerBasedModel {
        public int room_key;

        public override void AfterSetup() {
            room_key.AfterSetupIfRequired();
        }
    }

    /// <summary>
    /// slot_id is an int, so AfterSetup has no effect.
    /// </summary>
    [JsonSerializable]
    public class ResponsePlaySlotGacha : SwaggerBasedModel {
        public int slot_id;

        public override void AfterSetup() {
            slot_id.AfterSetupIfRequired();
        }
    }

    /// <summary>
    /// user and the user_footballers list are the parts that can carry nested setup.
    /// </summary>
    [JsonSerializable]
    public class ResponseSaveRealtimeMatch : SwaggerBasedModel {
        public UserData user;
        public List<OwnedFootballerData> user_footballers;

        public override void AfterSetup() {
            user.AfterSetupIfRequired();
            user_footballers.AfterSetupIfRequired();
        }
    }

    /// <summary>
    /// MessageStartRealtimeMatch keeps this as its Response. Setup only walks transaction_id's
    /// characters.
    /// </summary>
    [JsonSerializable]
    public class ResponseStartRealtimeMatch : SwaggerBasedModel {
        public string transaction_id;

        public override void AfterSetup() {
            transaction_id.AfterSetupIfRequired();
        }
    }

    /// <summary>
    /// MessageStartRealtimeMatchTournament keeps this as its Response. If parsing yields null, that
    /// message reports ErrorServer.
    /// </summary>
    [JsonSerializable]
    public class ResponseStartRealtimeMatchTournament : SwaggerBasedModel {
        public UserData user;
        public TournamentType tournament_type;

        public override void AfterSetup() {
            user.AfterSetupIfRequired();
            tournament_type.AfterSetupIfRequired();
        }
    }

    /// <summary>
    /// status is a single OwnedFootballerData alongside the user_footballers list, and both go
    /// through setup.
    /// </summary>
    [JsonSerializable]
    public class ResponseUseItemFootballerExperienceUp : SwaggerBasedModel {
        public UserData user;
        public TeamData user_team;
        public List<OwnedFootballerData> user_footballers;
        public List<int> formation_ids;
        public OwnedFootballerData status;

        public override void AfterSetup() {
            user.AfterSetupIfRequired();
            user_team.AfterSetupIfRequired();
            user_footballers.AfterSetupIfRequired();
            formation_ids.AfterSetupIfRequired();
            status.AfterSetupIfRequired();
        }
    }
}
