/*
 * Passes the name "greeting_comments" to ManagerBase and adds no lookups.
 */
using UnityEngine;
using DataBase;
using isddb;

public class GreetingCommentDataManager : ManagerBase<GreetingCommentDataManager, GreetingCommentData>
{
    public GreetingCommentDataManager() : base("greeting_comments") {
    }
}
