// Game server stand-in: the commands of the title screen before login (application status, URL redirect, master versions and tables, first boot).
using System.Text.Json.Nodes;

namespace GameServer.Commands
{
	static class Boot
	{
		/// <summary>MessageGetApplicationStatus (body uuid, cy_uuid; &amp;client_edition=).</summary>
		[Command("get_application_status", Session = false)]
		static JsonObject GetApplicationStatus(Call call)
		{
			Settings settings = call.Settings;
			return new JsonObject
			{
				["newest_client_version"] = settings.NewestClientVersion ?? call.Int("client_version"),
				["client_update_location"] = settings.ClientUpdateLocation ?? "",
				["invitation_enable_flag"] = settings.InvitationEnabled ? 1 : 0,
				["device_migration_dialog_enable_flag"] = settings.DeviceMigrationDialogEnabled ? 1 : 0,
				["server_based_time_flag"] = settings.ServerBasedTime ? 1 : 0,
				["application_pending_flag"] = settings.ApplicationPending ? 1 : 0,
			};
		}

		/// <summary>MessageGetURLRedirect (&amp;is_built_for_store_release=; body uuid, cy_uuid): the server to use from now on.</summary>
		[Command("get_url_redirect", Session = false)]
		static JsonObject GetUrlRedirect(Call call)
		{
			return new JsonObject { ["url"] = call.Settings.RedirectUrl ?? call.Server.BaseUrl };
		}

		/// <summary>MessageGetMasterVersions: versions {table: version}.</summary>
		[Command("get_master_versions", Session = false)]
		static JsonObject GetMasterVersions(Call call)
		{
			return new JsonObject { ["versions"] = Versions(call.Masters) };
		}

		/// <summary>MessageGetMasters: versions {table: version} and masters {table: CSV text}.</summary>
		[Command("get_masters", Session = false)]
		static JsonObject GetMasters(Call call)
		{
			var masters = new JsonObject();
			foreach (Masters.Table table in call.Masters.Tables)
			{
				masters[table.Name] = table.Text;
			}
			return new JsonObject { ["versions"] = Versions(call.Masters), ["masters"] = masters };
		}

		/// <summary>MessageSaveFirstBoot (body uuid, cy_uuid): notes the device's first start.</summary>
		[Command("save_first_boot", Session = false)]
		static JsonObject SaveFirstBoot(Call call)
		{
			call.State.FirstBoots.Add(call.RequireUuid());
			return null;
		}

		/// <summary>NetManager's log_assets_download_completed (a dummy field): notes that the first asset download finished.</summary>
		[Command("log_assets_download_completed", Session = false)]
		static JsonObject LogAssetsDownloadCompleted(Call call)
		{
			return null;
		}

		static JsonObject Versions(Masters masters)
		{
			var versions = new JsonObject();
			foreach (Masters.Table table in masters.Tables)
			{
				versions[table.Name] = table.Version;
			}
			return versions;
		}
	}
}
