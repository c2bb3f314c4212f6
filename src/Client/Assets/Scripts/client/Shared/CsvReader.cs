/*
 * Parses CSV text into a rectangular string[row, column] array using Microsoft.VisualBasic's
 * TextFieldParser. The TextAsset and Resources-path overloads pass their text through
 * Utility.EraseUtfBom and then into the same parser. CommentTokens is shared static state that
 * every later parse reads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Microsoft.VisualBasic.FileIO;		// Microsoft.VisualBasic.dllを適宜参照に追加してください
using Object = System.Object;


/// <summary>
/// CSVファイル独特の辞書.
/// </summary>
public static class CsvReader
{
	/// <summary>             ログ用の空白             </summary>
	private const string LOG_SPACE = "          ";

	/// <summary>             コメントトークン             </summary>
	public static string[] CommentTokens { get; set; }

	/// <summary>
	/// 静的コンストラクタ.
	/// </summary>
	static CsvReader()
	{
		// Because this starts as an empty array, no line is treated as a comment until a caller
		// assigns CommentTokens.
		CommentTokens = new string[0];
	}

	/// <summary>
	/// CSVテキストからの解析.
	/// </summary>
	/// <param name="text">解析テキスト.</param>
	/// <returns>CSVテキスト(アクセス方法は data[行, 列]).</returns>
	public static string[,] Analyze(string text)
	{
		string[,] csvData = null;

		try
		{
			var parser = new TextFieldParser(new StringReader(text));
			parser.Delimiters = new[] { "," };
			parser.HasFieldsEnclosedInQuotes = true;
			// Fields keep their surrounding spaces, and quoted fields may contain commas.
			parser.TrimWhiteSpace = false;
			parser.CommentTokens = CommentTokens;

			var lineFields = new List<string[]>();

			var maxFields = 0;
			while (!parser.EndOfData)
			{
				var fields = parser.ReadFields();
				lineFields.Add(fields);
				maxFields = Math.Max(maxFields, fields.Length);
			}

			// The width is taken from the longest row, so shorter rows leave null cells. Rows of 3
			// and 5 fields give a [2, 5] array in which data[0, 3] and data[0, 4] are null. Empty
			// text gives a [0, 0] array.
			var lineCount = lineFields.Count;
			csvData = new string[lineCount, maxFields];
			for (var line = 0; line < lineCount; line++)
			{
				for (var col = 0; col < lineFields[line].Length; col++)
				{
					csvData[line, col] = lineFields[line][col];
				}
			}
		}
		catch (Exception e)
		{
			// Any parse failure is logged and returns null rather than a partial array.
			csvData = null;
			Debug.LogError("CsvReader#Analyze fail e=" + e);
		}

		return csvData;
	}

	/// <summary>
	/// CSVファイルからの解析.
	/// </summary>
	/// <param name="asset"></param>
	/// <returns></returns>
	public static string[,] Analyze(TextAsset asset)
	{
		string text = Utility.EraseUtfBom(asset.text);
		return Analyze(text);
	}

	/// <summary>
	/// 指定したパスから読み込み.
	/// </summary>
	/// <param name="path">指定パス.</param>
	/// <returns>CSVデータ.</returns>
	public static string[,] AnalyzeFromResource(string path)
	{
		// A failed load is not caught here: a missing path or a non-text asset leaves asset null,
		// and reading .text throws.
		var asset = Resources.Load(path) as TextAsset;
		string text = Utility.EraseUtfBom(asset.text);
		return Analyze(text);
	}

	/// <summary>
	/// 行が空かどうか.
	/// </summary>
	/// <param name="data">CSVデータ.</param>
	/// <param name="line">チェックする行.</param>
	/// <returns>trueで空行です.</returns>
	public static bool IsEmptyLine(string[,] data, int line)
	{
		var cols = data.GetLength(1);
		for (var col = 0; col < cols; col++)
		{
			// Null and "" both count as empty, which includes the null padding left by Analyze.
			// line must be below data.GetLength(0).
			if (!string.IsNullOrEmpty(data[line, col]))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// ダンプログ出力.
	/// </summary>
	/// <param name="data">CSVデータ.</param>
	public static void DumpLog(string[,] data)
	{
		if (data == null)
		{
			return;
		}
		var rows = data.GetLength(0);
		var cols = data.GetLength(1);

		string txt = "";
		for (int col = -1; col < cols; col++)
		{
			string fill = (col < 0) ? "(line)" : "(" + col + ")";
			fill = (fill + LOG_SPACE).Substring(0, LOG_SPACE.Length);
			txt += fill + "  ";
		}

		for (int row = 0; row < rows; row++)
		{
			string line = "";
			for (int col = -1; col < cols; col++)
			{
				string fill = (col < 0) ? ("" + row) : (data[row, col] == null) ? "(null)" : ('"' + data[row, col] + '"');
				if (fill.Length < LOG_SPACE.Length)
				{
					fill = (fill + LOG_SPACE).Substring(0, LOG_SPACE.Length);
				}
				line += fill + "  ";
			}
		}
	}
}
