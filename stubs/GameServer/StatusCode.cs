// Game server stand-in: the result codes it answers (the game's Network.StatusCode values) and the error that carries one.
using System;

namespace GameServer
{
	/// <summary>The result_code values used here, as the game's Network.StatusCode numbers them.</summary>
	public static class StatusCode
	{
		public const int Success = 0;
		public const int UNKNOWN_ERROR = 1;
		public const int INVALID_JSON = 2;
		public const int SESSION_ERROR = 3;
		public const int INVALID_REQUEST_PARAMETER = 5;
		public const int USER_NOT_FOUND = 6;
		public const int USER_ALREADY_EXISTS = 7;
		public const int NOT_SUPPORTED_CHARACTER = 51;
		public const int MAINTAINANCE = 100;
	}

	/// <summary>Thrown by a command to answer a result_code other than success (the reply then holds time, result_code and the Payload fields, if any).</summary>
	public sealed class ApiError : Exception
	{
		public ApiError(int code) : base("result_code " + code)
		{
			Code = code;
		}

		public int Code { get; }

		/// <summary>Fields the reply carries beside time and result_code (ALREADY_PURCHASED's money, ALREADY_SPREAD's release_time ...); null for none.</summary>
		public System.Text.Json.Nodes.JsonObject Payload { get; set; }
	}
}
