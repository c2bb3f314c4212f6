/*
 * Enumerations whose attributes map avatar parts, player types, colours and animations to resource
 * name patterns, material names and indices, and animation labels. The data sits in attributes
 * rather than code, so whatever reads them gets a format string per member and fills it with
 * numeric indices. Most enums end in a Kind member whose value equals the count of members before
 * it, usable as an array size or loop bound; ColorType sets its own values instead.
 */
using UnityEngine;

namespace PlayerAvatar {
	/// <summary>
	/// パーツ.
	/// </summary>
	public enum BodyPart {

		/// <summary>
		/// Each attribute takes two values; the keeper paths (KeeperShirt, keeper glove) appear
		/// only in the second slot, so the first serves field players and the second keepers,
		/// matching the PlayerType order. The d2 format pads to two digits, so index 3 gives
		/// "skin_03".
		/// </summary>
		[PlayerNameFormat("skin_{0:d2}", "skin_{0:d2}")]
		[PlayerMaterialName("body_skin", "body_skin")]
		[PlayerMaterialIndex(0, 2)]
		Skin,

		[PlayerNameFormat("FieldShirt/field_shirt_{0:d2}_{1:d2}", "KeeperShirt/keeper_shirt_{0:d2}_{1:d2}")]
		[PlayerMaterialName("body_top", "body_keeper_top")]
		[PlayerMaterialIndex(4, 0)]
		Shirt,

		[PlayerNameFormat("Pants/pants_{0:d2}_{1:d2}", "Pants/pants_{0:d2}_{1:d2}")]
		[PlayerMaterialName("body_bottom", "body_bottom")]
		[PlayerMaterialIndex(3, 4)]
		Pants,

		[PlayerNameFormat("Socks/socks_{0:d2}_{1:d2}", "Socks/socks_{0:d2}_{1:d2}")]
		[PlayerMaterialName("body_sox", "body_sox")]
		[PlayerMaterialIndex(2, 3)]
		Socks,

		[PlayerNameFormat("Shoes/shoes_{0:d2}_{1:d2}", "Shoes/shoes_{0:d2}_{1:d2}")]
		[PlayerMaterialName("body_shoes", "body_shoes")]
		[PlayerMaterialIndex(1, 1)]
		Shoes,

		/// <summary>
		/// The first slot holds "dummy" names and material index -1, marking that field players
		/// have no glove material; anything reading the first index must handle -1.
		/// </summary>
		[PlayerNameFormat("dummy", "KeeperGlove/keeper_glove_{0:d2}_{1:d2}")]
		[PlayerMaterialName("dummy", "body_keeper_glove")]
		[PlayerMaterialIndex(-1, 5)]
		Gloves,
		
		/// <summary>
		/// Placeholder {2} comes first, so the third format argument leads the name: arguments (7,
		/// x, 1) give "Number/number_01_07".
		/// </summary>
		[PlayerNameFormat("Number/number_{2:d2}_{0:d2}", "Number/number_{2:d2}_{0:d2}")]
		[PlayerMaterialName("body_number", "body_number")]
		[PlayerMaterialIndex(5, 6)]
		Number,

		/// <summary>
		/// Kind is 7, the number of parts above it.
		/// </summary>
		Kind,
		
	}

	/// <summary>
	/// プレイヤータイプ.
	/// </summary>
	public enum PlayerType {
		FieldPlayer,
		GoalKeeper,
		
		/// <summary>
		/// Kind is 2, so it can size per-type arrays indexed by FieldPlayer and GoalKeeper.
		/// </summary>
		Kind,
	}

	/// <summary>
	/// メインパーツ.
	/// </summary>
	public enum MainPart {
		/// <summary>
		/// Body pads to two digits while Head and Hair pad to three: index 5 gives "body05" but
		/// "head005".
		/// </summary>
		[Idnt("body")]
		[NameFormat("body{0:d2}")]
		Body,
		[Idnt("head")]
		[NameFormat("head{0:d3}")]
		Head,
		[Idnt("hair")]
		[NameFormat("hair{0:d3}")]
		Hair,

		Kind,
	}

	/// <summary>
	/// 顔パーツ.
	/// </summary>
	public enum FacePart {
		[NameFormat("FaceBase/face_base_{0:d3}")]
		Base,
		[NameFormat("FaceWrinkle/face_wrinkle_{0:d3}")]
		Wrinkle,
		[NameFormat("FaceEye/face_eye_{0:d3}")]
		Eye,
		[NameFormat("FaceEyebrow/face_eyebrow_{0:d3}")]
		Eyebrow,
		[NameFormat("FaceMouth/face_mouth_{0:d3}")]
		Mouth,
		[NameFormat("FaceBeard/face_beard_{0:d3}")]
		Beard,
		
		/// <summary>
		/// Kind is 6, one past Beard.
		/// </summary>
		Kind,
	}

	/// <summary>
	/// カラー名.
	/// インデックス番号はオプションより.
	/// </summary>
	public enum ColorType {
		Red,
		Blue,
		Green,
		Yellow,
		White,
		Black,
		Purple,
		Orange,
		Aquamarine,
		Pink,
		NavyBlue,
		Gray,
		Gold,
		
		/// <summary>
		/// Named colours take 0 through 12 (Gold); EtcStart jumps to 30, leaving 13 to 29 unnamed,
		/// and Kind is fixed at 40 rather than being a member count.
		/// </summary>
		EtcStart = 30,
		
		Kind = 40,
	}
	
	/// <summary>
	/// アニメーションID.
	/// </summary>
	public enum AnimationId {
		// フィールド
		[Label("stand")]
		F_Stand,
		[Label("walk")]
		F_Walk,
		[Label("halfspeed")]
		F_Halfspeed,
		[Label("fullspeed")]
		F_Fullspeed,
		[Label("slidingRight")]
		F_SlidingRight,
		[Label("slidingLeft")]
		F_SlidingLeft,
		[Label("jumpA")]
		F_JumpA,
		[Label("jumpB")]
		F_JumpB,
		[Label("trapARight")]
		F_TrapARight,
		[Label("trapALeft")]
		F_TrapALeft,
		[Label("trapBRight")]
		F_TrapBRight,
		[Label("trapBLeft")]
		F_TrapBLeft,
		[Label("directshotRight")]
		F_DirectshotRight,
		[Label("directshotLeft")]
		F_DirectshotLeft,
		[Label("VolleyshotRight")]
		F_VolleyshotRight,
		[Label("VolleyshotLeft")]
		F_VolleyshotLeft,
		[Label("heading")]
		F_Heading,
		[Label("divinghead")]
		F_Divinghead,
		[Label("dribbleA")]
		F_DribbleA,
		[Label("dribbleB")]
		F_DribbleB,
		[Label("dribbleshotRight")]
		F_DribbleshotRight,
		[Label("dribbleshotLeft")]
		F_DribbleshotLeft,
		[Label("turnRight")]
		F_TurnRight,
		[Label("turnLeft")]
		F_TurnLeft,
		[Label("pathRight")]
		F_PathRight,
		[Label("pathLeft")]
		F_PathLeft,
		[Label("crossshotRight")]
		F_CrossshotRight,
		[Label("crossshotLeft")]
		F_CrossshotLeft,
		[Label("trip")]
		F_Trip,
		[Label("playsetRight")]
		F_PlaysetRight,
		[Label("playsetLeft")]
		F_PlaysetLeft,
		[Label("standB")]
		F_StandB,
		[Label("joy")]
		F_Joy,
		[Label("decline")]
		F_Decline,
		[Label("applause")]
		F_Applause,
		// キーパー
		[Label("jumpRightGK")]
		G_JumpRight,
		[Label("jumpLeftGK")]
		G_JumpLeft,
		[Label("highjumpRightGK")]
		G_HighjumpRight,
		[Label("highjumpLeftGK")]
		G_HighjumpLeft,
		[Label("verticaljumpGK")]
		G_Verticaljump,
		[Label("catchFrontGK")]
		G_CatchFront,
		[Label("catchRightGK")]
		G_CatchRight,
		[Label("catchLeftGK")]
		G_CatchLeft,
		[Label("pratfallGK")]
		G_Pratfall,
		[Label("frustratedGK")]
		G_Frustrated,
		[Label("applauseGK")]
		G_Applause,
		/// <summary>
		/// "walk" is also the label of F_Walk and C_Walk, so a label alone does not pick a single
		/// id; the F_, G_ and C_ prefixes separate field, keeper and lobby sets.
		/// </summary>
		[Label("walk")]
		G_Walk,
		[Label("ready")]
		G_Ready,
		[Label("lieGK")]
		G_Lie,
		[Label("jumpout")]
		G_Jumpout,
		[Label("standupGK")]
		G_Standup,
		//ロビー
		//共通

		[Label("walk")]
		C_Walk,

		[Label("select")]
		C_Select,
		//フィールドプレイヤー
		[Label("trophy_A")]
		C_TrophyA,
		[Label("trophy_B")]
		C_TrophyB,
		[Label("trophy_hurrayA")]
		C_TrophyHurrayA,
		[Label("trophy_hurrayB")]
		C_TrophyHurrayB,
		[Label("trophy_jumpA")]
		C_TrophyJumpA,
		[Label("trophy_jumpB")]
		C_TrophyJumpB,
		[Label("trophy_onehand")]
		C_TrophyOnehand,

		/// <summary>
		/// Kind is 60: 35 field, 16 keeper and 9 lobby ids.
		/// </summary>
		Kind,
	}
}
