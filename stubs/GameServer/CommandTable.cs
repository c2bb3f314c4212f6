// Game server stand-in: the dispatch table, command URL name -> handler, gathered from the [Command] methods in this assembly.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json.Nodes;

namespace GameServer
{
	/// <summary>A command's answer: the payload fields (null for none); throw ApiError for a result_code other than success.</summary>
	public delegate JsonObject Handler(Call call);

	/// <summary>
	/// Marks a static method `JsonObject Name(Call call)` as the handler of one command, by its URL name
	/// (the [Url("...")] of the game's Network.Command). Session: the request must carry a live session id.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class CommandAttribute : Attribute
	{
		public CommandAttribute(string url)
		{
			Url = url;
		}

		public string Url { get; }
		public bool Session { get; set; } = true;
	}

	public static class CommandTable
	{
		public sealed class Entry
		{
			public string Url;
			public bool Session;
			public Handler Handler;
		}

		static readonly Dictionary<string, Entry> entries = Gather();

		public static IEnumerable<string> Urls { get { return entries.Keys; } }

		public static bool TryGet(string url, out Entry entry)
		{
			return entries.TryGetValue(url, out entry);
		}

		static Dictionary<string, Entry> Gather()
		{
			var table = new Dictionary<string, Entry>(StringComparer.Ordinal);
			foreach (Type type in typeof(CommandTable).Assembly.GetTypes())
			{
				foreach (MethodInfo method in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				{
					var attribute = method.GetCustomAttribute<CommandAttribute>();
					if (attribute == null)
					{
						continue;
					}
					if (table.ContainsKey(attribute.Url))
					{
						throw new InvalidOperationException("command answered twice: " + attribute.Url);
					}
					table.Add(attribute.Url, new Entry
					{
						Url = attribute.Url,
						Session = attribute.Session,
						Handler = (Handler)Delegate.CreateDelegate(typeof(Handler), method),
					});
				}
			}
			return table;
		}
	}
}
