/*
 * Passes the name "friendly_match" to ManagerBase and adds no lookups of its own.
 */
using System.Collections. Generic;
using DataBase;
using isddb;

public class FriendMatchDataManager : ManagerBase<FriendMatchDataManager, FriendMatchData> {
    public FriendMatchDataManager() : base("friendly_match") {
    }
}
