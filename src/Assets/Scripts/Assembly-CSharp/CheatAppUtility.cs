/*
 * Checks the device for signs that any listed app is present: handler files that register a URL
 * scheme, a running process with a matching name, Android package directories, or given paths.
 * Each check returns true on the first match. Missing or unreadable locations, and null or empty
 * list entries, are skipped instead of failing.
 */
using System;
using System.Diagnostics;
using System.IO;

/// <summary>
/// チートアプリの検出(CheatAppDataManager.CheckInstalledCheatApp から呼ばれる)
/// 端末に残る痕跡(URLスキームの登録・動作中のプロセス・インストール先のディレクトリ)を調べる
/// </summary>
public static class CheatAppUtility
{
	// URLスキームの登録先(アプリ定義・関連付けファイル)
	static readonly string[] URL_SCHEME_DIRECTORIES =
	{
		"/usr/share/applications",
		"/usr/local/share/applications",
		"/etc/xdg",
	};

	// Androidのパッケージのインストール先
	static readonly string ANDROID_DATA_DIRECTORY = "/data/data";
	static readonly string ANDROID_APP_DIRECTORY = "/data/app";

	/// <summary>
	/// いずれかのURLスキームを開けるアプリが登録されているか
	/// </summary>
	public static bool CheckUsableIOSURLScheme( string[] _schemes )
	{
		foreach( string dir in GetUrlSchemeDirectories() )
		{
			if( !Directory.Exists( dir ) )
			{
				continue;
			}
			string[] files;
			try
			{
				files = Directory.GetFiles( dir );
			}
			catch( Exception )
			{
				continue;
			}
			foreach( string file in files )
			{
				// Only .desktop and .list files are read, and a file matches when it contains
				// x-scheme-handler/ followed by the scheme name, ignoring case.
				if( !file.EndsWith( ".desktop" ) && !file.EndsWith( ".list" ) )
				{
					continue;
				}
				string text;
				try
				{
					text = File.ReadAllText( file );
				}
				catch( Exception )
				{
					continue;
				}
				foreach( string scheme in _schemes )
				{
					string name = SchemeName( scheme );
					if( name.Length > 0 && text.IndexOf( "x-scheme-handler/" + name, StringComparison.OrdinalIgnoreCase ) >= 0 )
					{
						return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// いずれかのアプリのプロセスが動いているか
	/// </summary>
	public static bool CheckExistIOSAppProcess( string[] _processNames )
	{
		// Every Process returned here is disposed in finally, including when a match returns
		// early.
		Process[] processes = Process.GetProcesses();
		try
		{
			foreach( Process process in processes )
			{
				string name;
				try
				{
					// Reading ProcessName can throw for a process that has exited, so such
					// processes are skipped.
					name = process.ProcessName;
				}
				catch( Exception )
				{
					continue;
				}
				foreach( string target in _processNames )
				{
					if( !string.IsNullOrEmpty( target ) && string.Equals( name, target, StringComparison.OrdinalIgnoreCase ) )
					{
						return true;
					}
				}
			}
		}
		finally
		{
			foreach( Process process in processes )
			{
				process.Dispose();
			}
		}
		return false;
	}

	/// <summary>
	/// いずれかのAndroidパッケージがインストールされているか
	/// </summary>
	public static bool CheckInstalledAndroidPackage( string[] _packages )
	{
		foreach( string package in _packages )
		{
			if( string.IsNullOrEmpty( package ) )
			{
				continue;
			}
			// Example: package a.b matches /data/data/a.b or any /data/app/a.b-* directory.
			if( Directory.Exists( Path.Combine( ANDROID_DATA_DIRECTORY, package ) ) )
			{
				return true;
			}
			if( Directory.Exists( ANDROID_APP_DIRECTORY ) )
			{
				// Listing /data/app can be refused; the exception is swallowed and the next
				// package is tried.
				try
				{
					// インストール先は「パッケージ名-番号」
					if( Directory.GetDirectories( ANDROID_APP_DIRECTORY, package + "-*" ).Length > 0 )
					{
						return true;
					}
				}
				catch( Exception )
				{
				}
			}
		}
		return false;
	}

	/// <summary>
	/// いずれかのアプリのディレクトリ(ファイル)が存在するか
	/// </summary>
	public static bool CheckInstalledAppDirectoryPath( string[] _paths )
	{
		foreach( string path in _paths )
		{
			if( string.IsNullOrEmpty( path ) )
			{
				continue;
			}
			if( Directory.Exists( path ) || File.Exists( path ) )
			{
				return true;
			}
		}
		return false;
	}

	// URLスキーム名("scheme://" の "scheme")
	static string SchemeName( string _scheme )
	{
		if( string.IsNullOrEmpty( _scheme ) )
		{
			return string.Empty;
		}
		// The text before the first colon is kept and trimmed, and a string without a colon is
		// used whole, so " bar " becomes "bar".
		int index = _scheme.IndexOf( ':' );
		return ( index >= 0 ? _scheme.Substring( 0, index ) : _scheme ).Trim();
	}

	// URLスキームの登録先(ユーザーごとの設定を含む)
	static string[] GetUrlSchemeDirectories()
	{
		// Without a user profile only the three fixed directories are searched; otherwise two
		// per-user locations are appended after them.
		string home = Environment.GetFolderPath( Environment.SpecialFolder.UserProfile );
		if( string.IsNullOrEmpty( home ) )
		{
			return URL_SCHEME_DIRECTORIES;
		}
		string[] dirs = new string[ URL_SCHEME_DIRECTORIES.Length + 2 ];
		URL_SCHEME_DIRECTORIES.CopyTo( dirs, 0 );
		dirs[ URL_SCHEME_DIRECTORIES.Length ] = Path.Combine( home, ".config" );
		dirs[ URL_SCHEME_DIRECTORIES.Length + 1 ] = Path.Combine( home, ".local/share/applications" );
		return dirs;
	}
}
