/*
 * One greeting comment text with its id, read-only after deserialization through SerializeHelper.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;
using DataBase;
using isddb;

[Serializable]
public class GreetingCommentData : DataBasis {
    public readonly int id;		// ID
    public readonly string comment; // コメント

    private GreetingCommentData() { }

    protected GreetingCommentData(SerializationInfo info, StreamingContext context) {
        SerializeHelper.Constructor(this, info, context);
    }
}
