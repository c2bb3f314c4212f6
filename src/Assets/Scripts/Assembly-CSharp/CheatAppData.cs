/*
 * Holds the "master_cheat_apps" rows, each giving a check type and a parameter string. The manager
 * gathers the parameters of one type and passes them to the matching CheatAppUtility check. The
 * parameterless check runs only the Android package test.
 */
using System.Collections.Generic;
using DataBase;
using System.Runtime.Serialization;

[System.Serializable]
public class CheatAppData : DataBasis
{
	public readonly int id = 0;
	public readonly CheckType type = CheckType.None;
	public readonly string check_param = null;
	public readonly string description = null;
	
	private CheatAppData() {}
	protected CheatAppData( SerializationInfo info, StreamingContext context )
	{
		SerializeHelper.Constructor( this, info, context );
	}
	
	/// <summary>
	/// The explicit values fix which stored integer maps to which check; None is also the field
	/// default.
	/// </summary>
	public enum CheckType : int
	{
		None = 0,
		IOS_URLScheme = 1,
		IOS_AppProcess = 2,
		Android_Bundle = 3,
		IOS_AppDirectory = 4,
	}
}


public class CheatAppDataManager : ManagerBase<CheatAppDataManager, CheatAppData>
{
	public CheatAppDataManager() : base( "master_cheat_apps", 1 )
	{
		
	}
	
	/// <summary>
	/// Collects check_param of every row with the given type in table order; the array is empty,
	/// never null, when none match.
	/// </summary>
	public static string[] MakeStringList( CheatAppData.CheckType _type )
	{
		List<string> data = new List<string>();
	
        foreach (CheatAppData t in DataBase.ManagerBase<CheatAppDataManager, CheatAppData>.AllData)
        {
            if (t.type == _type)
            {
                data.Add(t.check_param);
            }
		}
		return data.ToArray();
	}
	
	public static bool CheckInstalledCheatApp( CheatAppData.CheckType _type )
	{
		bool result = false;
		string[] bundles = MakeStringList( _type );
		if( bundles != null )
		{
			// None, or any value not listed here, leaves the result false; an empty parameter list
			// is still passed to the utility for listed types.
			switch( _type )
			{
			case CheatAppData.CheckType.IOS_URLScheme:
				result = CheatAppUtility.CheckUsableIOSURLScheme( bundles );
				break;
			case CheatAppData.CheckType.IOS_AppProcess:
				result = CheatAppUtility.CheckExistIOSAppProcess( bundles );
				break;
			case CheatAppData.CheckType.Android_Bundle:
				result = CheatAppUtility.CheckInstalledAndroidPackage( bundles );
				break;
			case CheatAppData.CheckType.IOS_AppDirectory:
				result = CheatAppUtility.CheckInstalledAppDirectoryPath( bundles );
				break;
			}
		}
		
		return result;
	}
	
	/// <summary>
	/// Consults only Android_Bundle rows; the iOS check types are not run by this overload.
	/// </summary>
	public static bool CheckInstalledCheatApp()
	{
		if( !CheckInstalledCheatApp( CheatAppData.CheckType.Android_Bundle) )
			return false;
		else
			return true;
	
	}
}
