/*
 * Restores a DataBasis object during deserialization by setting each field from
 * DataBasis.GetDataFields, by name, from the SerializationInfo, except fields marked
 * NonSerialized.
 */
using System;
using System.Runtime.Serialization;
using DataBase;

/// <summary>
/// DataBasis を端末のセーブデータから復元する
/// </summary>
public static class SerializeHelper
{
    public static void Constructor(object target, SerializationInfo info, StreamingContext context)
    {
        foreach (var field in DataBasis.GetDataFields(target.GetType()))
        {
            if (!field.IsNotSerialized)
            {
                field.SetValue(target, info.GetValue(field.Name, field.FieldType));
            }
        }
    }
}
