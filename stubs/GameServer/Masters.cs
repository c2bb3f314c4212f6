// Game server stand-in: the master tables, read from the CSV files in data/ (the game's format: column 0 marks the row, the first row marked 9 names the columns, rows 1 and 3 hold data).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.VisualBasic.FileIO;

namespace GameServer
{
	public sealed class Masters
	{
		/// <summary>One table: its CSV text as get_masters sends it, its version, and its rows read for the server's own use.</summary>
		public sealed class Table
		{
			public string Name;
			public string Text;
			public int Version = 1;
			public string[] Columns;
			public List<string[]> Rows = new List<string[]>();

			public string Get(string[] row, string column)
			{
				int index = Array.IndexOf(Columns, column);
				return index >= 0 && index < row.Length ? row[index] : null;
			}

			public int GetInt(string[] row, string column, int fallback = 0)
			{
				int value;
				return int.TryParse(Get(row, column), out value) ? value : fallback;
			}

			/// <summary>The first row whose column holds the value, or null.</summary>
			public string[] Find(string column, string value)
			{
				return Rows.FirstOrDefault(row => Get(row, column) == value);
			}
		}

		readonly SortedDictionary<string, Table> tables = new SortedDictionary<string, Table>(StringComparer.Ordinal);

		/// <summary>Where the tables came from; null when none was found.</summary>
		public string Directory { get; private set; }

		public IEnumerable<Table> Tables { get { return tables.Values; } }

		public Table this[string name]
		{
			get
			{
				Table table;
				return tables.TryGetValue(name, out table) ? table : null;
			}
		}

		/// <summary>Sets a table's version (get_master_versions); a test changes it to make the game fetch again.</summary>
		public void SetVersion(string name, int version)
		{
			Table table = this[name] ?? throw new KeyNotFoundException(name);
			table.Version = version;
		}

		/// <summary>Adds or replaces a table from CSV text (for tests).</summary>
		public Table Put(string name, string text, int version = 1)
		{
			Table table = Parse(name, text);
			if (table == null)
			{
				throw new FormatException(name + ": no header row (marked 9)");
			}
			table.Version = version;
			tables[name] = table;
			return table;
		}

		/// <summary>Reads DIR/*.csv and DIR/master/*.csv; files without a header row are not master tables and are left out.</summary>
		public static Masters Load(string directory)
		{
			var masters = new Masters();
			if (directory == null || !System.IO.Directory.Exists(directory))
			{
				return masters;
			}
			masters.Directory = directory;
			var folders = new[] { directory, Path.Combine(directory, "master") };
			foreach (string folder in folders.Where(System.IO.Directory.Exists))
			{
				foreach (string file in System.IO.Directory.GetFiles(folder, "*.csv").OrderBy(f => f, StringComparer.Ordinal))
				{
					string name = Path.GetFileNameWithoutExtension(file);
					Table table = Parse(name, File.ReadAllText(file, Encoding.UTF8));
					if (table != null)
					{
						masters.tables[name] = table;
					}
				}
			}
			return masters;
		}

		/// <summary>The repository's data/ folder: looked for upwards from the working directory, then from the program's folder.</summary>
		public static string FindDataDirectory()
		{
			foreach (string start in new[] { System.IO.Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
			{
				for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
				{
					string data = Path.Combine(dir.FullName, "data");
					if (System.IO.Directory.Exists(data) && System.IO.Directory.Exists(Path.Combine(dir.FullName, "stubs")))
					{
						return data;
					}
				}
			}
			return null;
		}

		static Table Parse(string name, string text)
		{
			if (text.Length > 0 && text[0] == '\uFEFF')
			{
				text = text.Substring(1);
			}
			var table = new Table { Name = name, Text = text };
			using (var parser = new TextFieldParser(new StringReader(text)))
			{
				parser.Delimiters = new[] { "," };
				parser.HasFieldsEnclosedInQuotes = true;
				parser.TrimWhiteSpace = false;
				while (!parser.EndOfData)
				{
					string[] fields = parser.ReadFields();
					if (fields == null || fields.Length == 0)
					{
						continue;
					}
					string mark = fields[0];
					if (table.Columns == null)
					{
						if (mark == "9")
						{
							table.Columns = fields;
						}
					}
					else if (mark == "1" || mark == "3")
					{
						table.Rows.Add(fields);
					}
				}
			}
			return table.Columns == null ? null : table;
		}
	}
}
