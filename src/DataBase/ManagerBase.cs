/*
 * Serves as a generic base for master-data tables, each kept as a per-type singleton component
 * that maps a string key to a TData row and records the master version it came from. Rows come
 * from CSV text through Setup, called directly or via LocalSetup from a Resources asset. They can
 * also come from a binary cache that Save writes and Load reads back in the same field order.
 * Static accessors such as Get, AllData and Count go through GetInstance, which creates the
 * hosting GameObject on first use; the component's Awake registers it, keeps it across scene loads
 * and clears the table. Reset drops the table so Count reads 0 until data is loaded again.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.Reflection;
using UnityEngine;

namespace DataBase
{
public abstract class ManagerBase<TManager, TData> : MonoBehaviour, IManagerBase
    , IDataAfterSetup
    where TData : DataBasis
    where TManager : ManagerBase<TManager, TData>, new()
{
    protected static readonly string[] DEFAULT_COMMENTS = new string[] { };
    protected static readonly int DEFAULT_HEADER_LINE = 0;
    /// <summary>
    /// When autoComment is on, column 0 of each CSV row holds a mark: Setup reads rows marked 1 or
    /// 3 as data, takes the first row marked 9 as column names, and skips every other mark.
    /// </summary>
    protected static readonly string COMMENT_ROW_MARK = "0";
    protected static readonly string DATA_ROW_MARK = "1";
    protected static readonly string IPHONE_DATA_ROW_MARK = "2";
    protected static readonly string ANDROID_DATA_ROW_MARK = "3";
    protected static readonly string INDEX_ROW_MARK = "9";
    protected static readonly string DEFAULT_IDNT_FIELD = "id";

    /// <summary>
    /// Header values written first by Save and checked by Load; any mismatch makes Load reject the
    /// cache.
    /// </summary>
    protected static readonly string SAVE_MAGIC = "ManagerBase";
    protected static readonly int MANAGER_BASE_VERSION = 1;
    /// <summary>
    /// Per-manager format version stored in the cache beside MANAGER_BASE_VERSION.
    /// </summary>
    protected readonly int managerVersion;
    /// <summary>
    /// Name of the public TData field used as the dictionary key, or null to key rows by their
    /// running number.
    /// </summary>
    protected readonly string autoIdnt;
    /// <summary>
    /// When false, every CSV row from the header line on is treated as data and no column-name map
    /// is built.
    /// </summary>
    protected readonly bool autoComment;

    /// <summary>
    /// Master version recorded for tables filled from the bundled CSV resource.
    /// </summary>
    protected static readonly int LOCAL_MASTER_VERASION = 0;

    // ------------------------------------------------
    // for singleton

    protected static TManager instance = null;

    public static readonly string managerName = typeof(TManager).Name;
    public static TManager Instance { get { return GetInstance(); } }
    public static bool IsExistInstance { get { return instance != null; } }

    /// <summary>
    /// AddComponent runs the new component's Awake at once, which assigns instance, so the value
    /// returned is set even on the first call.
    /// </summary>
    public static TManager GetInstance()
    {
        if (instance == null)
        {
            var go = new GameObject();
            go.AddComponent<TManager>();
            go.name = managerName;
        }

        return instance;
    }

    public void OnApplicationQuit()
    {
        if (instance != null)
        {
            // Destroys only the manager component, not its GameObject.
            Destroy(instance);
        }
    }

    /// <summary>
    /// A second component of the same manager destroys its own GameObject, keeping one table per
    /// type; its OnDestroy then leaves instance alone because instance is not this.
    /// </summary>
    public void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }

        // The table survives scene changes; scenes drop its contents with Reset rather than
        // destroying it.
        DontDestroyOnLoad(gameObject);
        instance = this as TManager;

        // 安全のため必須項目をクリアしておく
        Clear();

        if (DataDefine.IsUseLocal)
        {
            try
            {
                LocalSetup();
            }
            catch (Exception e)
            {
                // Local setup failures are passed to Debug.BreakOrThrow with the manager name and
                // the exception text.
                Debug.BreakOrThrow(string.Concat("fatal error ", managerName, " local-setup data fail e=", e));
            }
        }
    }

    public void OnDestroy()
    {
        // Only the registered instance clears the static, so destroying a duplicate does not
        // unregister the live manager.
        if (instance == this)
        {
            instance = null;
        }
    }

    // ------------------------------------------------

public string DatabaseName { get; protected set; }
public int MasterVersion { get; protected set; }

/// <summary>
/// Keyed by the identifier string; null after Reset until Clear, Setup or Load assigns a new one.
/// </summary>
protected Dictionary<string, TData> Dictionary { get; set; }

    /// <summary>
    /// Every overload ends here; Clear gives the table an empty dictionary and version 0 before any
    /// data is loaded.
    /// </summary>
    public ManagerBase(string databaseName, int managerVersion, string autoIdnt, bool autoComment)
    {
        DatabaseName = databaseName;
        this.managerVersion = managerVersion;
        this.autoIdnt = autoIdnt;
        this.autoComment = autoComment;
        Clear();
    }
    /// <summary>
    /// Shorter overloads default the manager version to 1, the key field to id and mark reading to
    /// on; uniqueKeys is passed on as the key field name.
    /// </summary>
    public ManagerBase(string databaseName, int managerVersion, string autoIdnt) : this(databaseName, managerVersion, autoIdnt, true) { }
    public ManagerBase(string databaseName, int managerVersion) : this(databaseName, managerVersion, DEFAULT_IDNT_FIELD) { }
    public ManagerBase(string databaseName) : this(databaseName, 1) { }
    public ManagerBase(string databaseName, string uniqueKeys) : this(databaseName, 1, uniqueKeys) { }
    public ManagerBase(string databaseName, bool isLightweight) : this(databaseName, 1) { }
    public ManagerBase(string databaseName, bool isLightweight, string autoIdnt) : this(databaseName, 1, autoIdnt) { }

    /// <summary>
    /// 端末にセーブ
    /// データはバイナリ形式
    /// </summary>
    public void Save()
    {
        var name = string.Format(DataDefine.SAVE_NAME, DatabaseName);
        bool result = Utility.EasySave(Utility.GetCachePath(), name, true, stream =>
            {
                var formatter = new BinaryFormatter();
                formatter.Serialize(stream, SAVE_MAGIC);
                formatter.Serialize(stream, MANAGER_BASE_VERSION.ToString());
                formatter.Serialize(stream, managerVersion.ToString());

                formatter.Serialize(stream, MasterVersion.ToString());

                formatter.Serialize(stream, Dictionary.Count.ToString());
                foreach (var pair in Dictionary)
                {
                        formatter.Serialize(stream, pair.Key);
                        formatter.Serialize(stream, pair.Value);
                }
                return true;
            });
        if(!result)
        {
        }
    }

    /// <summary>
    /// 端末からロード
    /// セーブに対応するフォーマットで読み込むこと
    /// </summary>
    public bool Load()
    {
        // Returns false when the cache cannot be read or its header does not match this manager.
        var name = string.Format(DataDefine.SAVE_NAME, DatabaseName);
        bool result = Utility.EasyLoad(Utility.GetCachePath(), name, true, stream =>
            {
                var formatter = new BinaryFormatter();

                string checkSAVE_MAGIC = (string)formatter.Deserialize(stream);
                if (checkSAVE_MAGIC != SAVE_MAGIC)
                {
                    return false;
                }

                // Version numbers are stored as strings and parsed back here.
                Int32 checkMANAGER_BASE_VERSION = Int32.Parse((string)formatter.Deserialize(stream));
                if (checkMANAGER_BASE_VERSION != MANAGER_BASE_VERSION)
                {
                    return false;
                }

                Int32 checkManagerVersion = Int32.Parse((string)formatter.Deserialize(stream));
                if (checkManagerVersion != managerVersion)
                {
                    return false;
                }

                Int32 masterVersion = Int32.Parse((string)formatter.Deserialize(stream));
                
                var dictionaly = new Dictionary<string, TData>();
                Int64 dictionalyCount = Int64.Parse((string)formatter.Deserialize(stream));
                for (Int64 iii = 0; iii < dictionalyCount; iii++)
                {
                    var idnt = (string)formatter.Deserialize(stream);
                    var data = (TData)formatter.Deserialize(stream);
                    dictionaly.Add(idnt, data);
                }

                // The table and version are replaced only after every pair has been read, so a
                // header mismatch leaves the current data as it was.
                Dictionary = dictionaly;
                MasterVersion = masterVersion;
                AfterSetup();
                return true;
            });
        if (result)
        {
                            if (DataDefine.IsDumpAfterSetup) { DumpLog(); }
        }
        if (!result)
        {
        }
        // 単独のロード(シーンごとの再ロード)では各データのAfterSetupもここで行う(全体ロード時はGameTotalDataManagerがまとめて行う)
        if (result && !GameTotalDataManager.Instance.IsLoading)
        {
            // Manager-level AfterSetup already ran inside the load callback; this loop gives each
            // row its own AfterSetup.
            foreach (var data in Dictionary.Values)
            {
                data.AfterSetup();
            }
        }

        return result;
    }

    // データベースをクリア
    // 安全のためManagerが初めて参照されるAwakeで呼ばれます
    public void Clear()
    {
        // Unlike Reset, this leaves an empty but usable dictionary, so static lookups find nothing
        // instead of meeting a null table.
        Dictionary = new Dictionary<string, TData>();
        MasterVersion = 0;
    }

    // データベースを破棄
    public void Reset()
    {
        // Leaves Dictionary null, and Count then reports 0, which callers use as the signal to
        // load again; MasterVersion keeps its value.
        if (Dictionary != null)
        {
            Dictionary.Clear();
            Dictionary = null;
        }
    }

    public virtual void LocalSetup()
    {
        string path = string.Format(DataDefine.RESOURCE_NAME, DatabaseName);

        TextAsset TextAsset = Resources.Load(path) as TextAsset;

        string text = Utility.EraseUtfBom(TextAsset.text);
        // Any Setup failure turns into an exception here, which Awake catches and reports.
        var success = Setup(text, LOCAL_MASTER_VERASION);
        if(success)
        {
        }
        else
        {
            throw new Exception(managerName + " local-setup data fail path=" + path);
        }

    }

    /// <summary>
    /// Parses CSV text into a fresh dictionary and swaps it in only when every row succeeds.
    /// Example with marks on and key field id: rows 9,id,name then 1,5,a then 0,x,y then 1,7,b map
    /// id to column 1 and name to column 2, skip the comment row, and store keys 5 and 7.
    /// </summary>
    public bool Setup(string text, int version)
    {
        bool ret = false;
        int line = -1;
        try
        {
            CsvReader.CommentTokens = DEFAULT_COMMENTS;
            string[,] csv = CsvReader.Analyze(text);

            Dictionary<string, TData> dictionary = new Dictionary<string, TData>();

            IDictionary columnDic = null;
            int indexCount = 0;
            for (line = DEFAULT_HEADER_LINE; line < csv.GetLength(0); line++)
            {
                if (autoComment)
                {
                    var type = csv[line, 0];

                    // Only the first index row builds the column map; a later row marked 9 falls
                    // through to the final else and is skipped.
                    if (INDEX_ROW_MARK == type && columnDic == null)
                    {
                        columnDic = new Dictionary<string, int>();
                        for (int index = 1; index < csv.GetLength(1); index++)
                        {
                            var column = csv[line, index];
                            if (!string.IsNullOrEmpty(column))
                            {
                                columnDic.Add(column, index);
                            }
                        }
                        continue;
                    }
                    else if (ANDROID_DATA_ROW_MARK == type)
                    {
                        // no-comment
                    }
                    else if (DATA_ROW_MARK == type)
                    {
                        // no-comment
                    }
                    else
                    {
                        continue;
                    }
                }

                string idnt;
                TData data;
                MakeData(csv, line, columnDic, out idnt, out data);
                // Without a key field, a row must not supply a key; keys become 0, 1, 2 in
                // data-row order, so skipped rows leave no gaps.
                if (autoIdnt == null)
                {
                    if (!string.IsNullOrEmpty(idnt))
                    {
                        throw new Exception("not empty idnt=[" + idnt + "]");
                    }
                    idnt = indexCount.ToString();
                    indexCount++;
                }
                else
                {
                    // With a key field, an empty key or a missing row aborts the whole parse.
                    if (string.IsNullOrEmpty(idnt))
                    {
                        throw new Exception("empty idnt");
                    }
                    if (data == null)
                    {
                        throw new Exception("empty data");
                    }
                }

                // A repeated key aborts the parse as well, so one duplicate row rejects the entire
                // text.
                if (dictionary.ContainsKey(idnt))
                {
                    throw new Exception("exist idnt=[" + idnt + "] data=" + data);
                }

                dictionary.Add(idnt, data);
            }
                // Reached only after every row has parsed, so a failure keeps the previous table
                // and version.
                Dictionary = dictionary;
                MasterVersion = version;
                            AfterSetup();
                ret = true;
        }
        catch (Exception)
        {
        }
                // Exceptions end up only as a false return.
                if (ret)
                {
                    if (DataDefine.IsDumpAfterSetup) { DumpLog(); }
                }
        return ret;
    }

    //  開発用 キャッシュを削除する
    public void DeleteFile()
    {
        // Uses the same file name as Save and Load, so the next Load finds no cache.
        var name = string.Format(DataDefine.SAVE_NAME, DatabaseName);
        string path = string.Format("{0}{1}", Utility.GetCachePath(), name);
        if (File.Exists(path))
        {
            File.Delete(path);
        }
    }

    /// <summary>
    /// Creates the row with Activator.CreateInstance allowing a non-public constructor and lets the
    /// row fill itself from the CSV line and column map. It then reads the key field by reflection
    /// and converts it with ToString, so an int id of 5 becomes the key 5.
    /// </summary>
    protected virtual void MakeData(string[,] csv, int line, IDictionary columnDic, out string idnt, out TData data)
    {
        var dataType = typeof(TData);

        data = (TData)Activator.CreateInstance(dataType, true);
        data.SetupData(csv, line, columnDic);

        if (autoIdnt == null)
        {
            idnt = null;
        }
        else
        {
            FieldInfo field = dataType.GetField(autoIdnt);
            idnt = field.GetValue(data).ToString();
        }
    }

    public virtual void AfterSetup() { }

    public void DumpLog()
    {
        var dictionary = Dictionary;
        foreach (var pair in dictionary)
        {
        }
    }

    /// <summary>
    /// These are live views of the dictionary object current when fetched; since Setup and Load
    /// replace that object, a view kept from before shows the old table.
    /// </summary>
    public static Dictionary<string, TData>.KeyCollection AllIdnt
    {
        get
        {
            var dictionary = GetInstance().Dictionary;
            return dictionary.Keys;
        }
    }

    public static Dictionary<string, TData>.ValueCollection AllData
    {
        get
        {
            var dictionary = GetInstance().Dictionary;
            return dictionary.Values;
        }
    }

    /// <summary>
    /// Copies the values into a new array, so the result is unaffected by later changes to the
    /// table.
    /// </summary>
    public static TData[] AllDataToArray
    {
        get
        {
            var dictionary = GetInstance().Dictionary;
            var values = new TData[dictionary.Values.Count];
            dictionary.Values.CopyTo(values, 0);
            return values;
        }
    }

    /// <summary>
    /// The null check lets Count report 0 after Reset instead of failing.
    /// </summary>
    public static long Count
    {
        get
        {
            var dictionary = GetInstance().Dictionary;
            if (dictionary != null)
            {
                return dictionary.Count;
            }
            return 0;
        }
    }

    public static bool ContainsId(string idnt)
    {
        var dictionary = GetInstance().Dictionary;
        return dictionary.ContainsKey(idnt);
    }

    /// <summary>
    /// Returns TData's default when the key is absent.
    /// </summary>
    public static TData Get(string idnt)
    {
        var dictionary = GetInstance().Dictionary;

        TData data;
        if (!dictionary.TryGetValue(idnt, out data))
        {
        }

        return data;
    }

    /// <summary>
    /// Integer ids are looked up by their decimal string, matching keys made with ToString in
    /// MakeData.
    /// </summary>
    public static TData Get(int idnt)
    {
        return Get(idnt.ToString());
    }
}

}
