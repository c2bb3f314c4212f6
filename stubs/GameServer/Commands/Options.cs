// Game server stand-in: the device change: the take-over password set in the options (save_user_password) and the
// title's change_user_terminal, both sent through NetManager.
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;

namespace GameServer.Commands
{
	public static class Options
	{
		/// <summary>What change_user_terminal answers besides success (the game's Login_DeviceChangeView reads these).</summary>
		public const int DOUBLE_ACCOUNT = 312;
		public const int PASSWORD_NOT_REGISTERED = 313;
		public const int PASSWORD_ERROR = 316;
		public const int INVITATION_NOT_FOUND = 500;

		/// <summary>What the game mixes into the take-over password before hashing it (Login_DeviceChangeView).</summary>
		const string PasswordSalt = "PASSWORD_SALT_PLACEHOLDER";

		/// <summary>A user's take-over password as sha256(password + salt) in lower-case hex; absent until save_user_password.</summary>
		static readonly ConditionalWeakTable<Player, string> passwords = new ConditionalWeakTable<Player, string>();

		public static bool HasPassword(Player player)
		{
			return passwords.TryGetValue(player, out _);
		}

		/// <summary>NetManager save_user_password (OP_DeviceChangeView): body password, as typed. Keeps its salted hash.</summary>
		[Command("save_user_password")]
		static JsonObject SaveUserPassword(Call call)
		{
			string password = call.Str("password");
			if (string.IsNullOrEmpty(password))
			{
				throw new ApiError(StatusCode.INVALID_REQUEST_PARAMETER);
			}
			passwords.AddOrUpdate(call.Player, Hash(password + PasswordSalt));
			return null;
		}

		/// <summary>
		/// NetManager change_user_terminal (Login_DeviceChangeView, no session): body uuid, cy_uuid, invitation_id,
		/// password (sha256(password + salt) in hex), client_edition. Moves the club with that invitation id to this device.
		/// </summary>
		[Command("change_user_terminal", Session = false)]
		static JsonObject ChangeUserTerminal(Call call)
		{
			string uuid = call.RequireUuid();
			string invitationId = call.Str("invitation_id");
			Player player = call.State.Players.FirstOrDefault(p => p.User.invitation_id == invitationId);
			if (string.IsNullOrEmpty(invitationId) || player == null)
			{
				throw new ApiError(INVITATION_NOT_FOUND);
			}
			string hash;
			if (!passwords.TryGetValue(player, out hash))
			{
				throw new ApiError(PASSWORD_NOT_REGISTERED);
			}
			if (!string.Equals(hash, call.Str("password"), StringComparison.OrdinalIgnoreCase))
			{
				throw new ApiError(PASSWORD_ERROR);
			}
			Player here = call.State.FindUuid(uuid);
			if (here == player)
			{
				return null;
			}
			if (here != null && !here.IsDummy)
			{
				throw new ApiError(DOUBLE_ACCOUNT);
			}
			if (here != null)
			{
				call.State.Rebind(here, null);
			}
			call.State.Rebind(player, uuid);
			player.CyUuid = call.Str("cy_uuid");
			// the old device's session ends: the club now logs in from this device
			call.State.StartSession(player);
			return null;
		}

		static string Hash(string text)
		{
			byte[] bytes = SHA256.HashData(Encoding.UTF8.GetBytes(text));
			return Convert.ToHexString(bytes).ToLowerInvariant();
		}
	}
}
