// Game server stand-in: what the server answers about itself (application status, redirect, maintenance), set from the command line or by a test.
namespace GameServer
{
	public sealed class Settings
	{
		/// <summary>newest_client_version; null answers the client_version the request carries.</summary>
		public int? NewestClientVersion { get; set; }

		/// <summary>client_update_location: where the game sends the user for a newer version.</summary>
		public string ClientUpdateLocation { get; set; } = "";

		public bool InvitationEnabled { get; set; } = true;
		public bool DeviceMigrationDialogEnabled { get; set; } = true;
		public bool ServerBasedTime { get; set; } = true;
		public bool ApplicationPending { get; set; }

		/// <summary>get_url_redirect's url; null answers this server's own base URL.</summary>
		public string RedirectUrl { get; set; }

		/// <summary>When set, every command answers MAINTAINANCE (100).</summary>
		public bool Maintenance { get; set; }

		/// <summary>domain_id of new users.</summary>
		public int DomainId { get; set; } = 1;

		/// <summary>login's payment_transaction_type (the game's PaymentTransactionType: 0 Invalid, 1 Improper, 2 Proper ...).</summary>
		public int PaymentTransactionType { get; set; } = 2;
	}
}
