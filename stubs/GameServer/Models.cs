// Game server stand-in: the data the game reads from replies (UserData, TeamData, OwnedFootballerData ...), field for field under the game's names.
using System.Collections.Generic;

namespace GameServer
{
	/// <summary>The game's UserData ("user" in replies).</summary>
	public sealed class UserData
	{
		public int id;
		public string application_username;
		public string invitation_id;
		public string facebook_id;
		public string twitter_id;
		public int domain_id;
		public string club_name = "";
		public int level;
		public long supporter_cnt;
		public int level_supporter_cnt;
		public int max_footballer_cnt;
		public int emblem_id;
		public int hometown_id;
		public int league_id;
		public int club_phrases_id1;
		public int club_phrases_id2;
		public int club_phrases_id3;
		public long game_point;
		public int money;
		public int invitation_point;
		public int greeting_point;
		public int tactical_training_id;
		public int training_point;
		public int max_training_point;
		public int seconds_to_recover_training_point;
		public int match_point;
		public int max_match_point;
		public int seconds_to_recover_match_point;
		public int legend_point;
		public int max_legend_point;
		public int seconds_to_recover_legend_point;
		public UniformItemSet field_uniform_items = new UniformItemSet();
		public UniformItemSet keeper_uniform_items = new UniformItemSet();
		public int friend_count;
		public int friend_inviting_count;
		public int friend_invited_count;
		public int invitation_count;
		public int was_invited;
		public int user_box_cnt;
		/// <summary>Private in the game's UserData: low 16 bits the tutorial, next bits the short tutorial, negative when all done.</summary>
		public int tutorial;
		public Tutorial2State tutorial2 = new Tutorial2State();
		public int help;
		public string greeted_list = "";
		public string friend_list = "";
		public string inviting_list = "";
		public string invited_list = "";
		public int notified_cup_schedule_id;
		public int notified_cup_schedule_phase_number;
		public string played_at;
		public int use_agreement;
		public string nickname = "";
		public int? user_nickname_id;
	}

	public sealed class UniformItemSet
	{
		public int shirt_item_id;
		public int pants_item_id;
		public int socks_item_id;
		public int shoes_item_id;
		public int gloves_item_id;
	}

	public sealed class Tutorial2State
	{
		public int progress;
		public int status;
		public int effect_status;
	}

	/// <summary>The game's TeamData ("user_team"): formation and the owned-footballer ids in each place.</summary>
	public sealed class TeamData
	{
		public int user_id;
		public int formation_id;
		public long? user_footballer_id1;
		public long? user_footballer_id2;
		public long? user_footballer_id3;
		public long? user_footballer_id4;
		public long? user_footballer_id5;
		public long? user_footballer_id6;
		public long? user_footballer_id7;
		public long? user_footballer_id8;
		public long? user_footballer_id9;
		public long? user_footballer_id10;
		public long? user_footballer_id_keeper;
		public long? user_footballer_id_bench1;
		public long? user_footballer_id_bench2;
		public long? user_footballer_id_bench3;
		public long? user_footballer_id_bench4;
		public long? user_footballer_id_bench5;
	}

	/// <summary>The game's OwnedFootballerData (an element of "user_footballers"); footballer_type as the game's OwnedFootballerType number.</summary>
	public sealed class OwnedFootballer
	{
		public long id;
		public int user_id;
		public int footballer_type;
		public int footballer_id;
		public int level;
		public long experience;
		public int level_experience;
		public int bonus_point;
		public int kick;
		public int heading;
		public int speed;
		public int toughness;
		public int finish;
		public int assist;
		public int control;
		public int defense;
		public int strategy;
		public int stamina;
		public int jump;
		public int saving;
		public int trade;
		public int is_cup_helper;
		public int is_legend_helper;
		public int can_gift;
		public int skill_id1;
		public int skill_id2;
		public int skill_id3;
		public int skill_slot_number;
	}

	/// <summary>The game's ItemStack (an element of "items").</summary>
	public sealed class ItemStack
	{
		public int item_id;
		public int cnt;
	}

	/// <summary>An element of login_bonus_items / login_bonus_footballers.</summary>
	public sealed class LoginBonusItem
	{
		public int item_id;
		public int footballer_id;
		public int cnt;
	}
}
