/*
 * Base for one master-data row. SetupData walks the instance fields of the subclass chain, reads
 * the CSV column with each field's name, and parses non-empty cells into the field's type.
 * AfterSetup is an empty hook for subclasses, and GetObjectData serializes the same fields by
 * name, skipping NonSerialized ones.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.Serialization;

namespace DataBase
{
    /// <summary>
    /// マスターデータ1行の基底
    /// CSVの列名と同じ名前のフィールドへ値を入れる
    /// </summary>
    [Serializable]
    public abstract class DataBasis : ISerializable, IDataAfterSetup
    {
        protected DataBasis() { }

        // 継承元を含むインスタンスフィールド(readonly/private含む)
        public static IEnumerable<FieldInfo> GetDataFields(Type type)
        {
            // Stops before DataBasis and object, so only subclass fields are listed; DeclaredOnly
            // keeps an inherited field from appearing twice.
            for (var t = type; t != null && t != typeof(DataBasis) && t != typeof(object); t = t.BaseType)
            {
                foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    yield return field;
                }
            }
        }

        public void SetupData(string[,] csv, int line, IDictionary columnDic)
        {
            foreach (var field in GetDataFields(GetType()))
            {
                if (columnDic == null || !columnDic.Contains(field.Name))
                {
                    continue;
                }
                // The column index is looked up by field name, e.g. a field named id with
                // columnDic["id"] = 2 reads csv[line, 2].
                var text = csv[line, (int)columnDic[field.Name]];
                // An empty cell leaves the field at its current value, such as its initializer
                // default.
                if (string.IsNullOrEmpty(text))
                {
                    continue;
                }
                field.SetValue(this, Parse(field.FieldType, text));
            }
        }

        static object Parse(Type type, string text)
        {
            if (type == typeof(string)) return text;
            if (type.IsEnum) return Enum.Parse(type, text, true);
            // Only "1" or "true" in any letter case give true; "0", "yes" or any other text give
            // false.
            if (type == typeof(bool)) return text == "1" || string.Equals(text, "true", StringComparison.OrdinalIgnoreCase);
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        public virtual void AfterSetup() { }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            foreach (var field in GetDataFields(GetType()))
            {
                if (!field.IsNotSerialized)
                {
                    info.AddValue(field.Name, field.GetValue(this), field.FieldType);
                }
            }
        }
    }
}
