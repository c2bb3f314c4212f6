/*
 * Passes the name "help_menus" to ManagerBase and adds no lookups.
 */
using UnityEngine;
using DataBase;
using isddb;

public class HelpMenuDataManager : ManagerBase<HelpMenuDataManager, HelpMenuData>
{
    public HelpMenuDataManager() : base("help_menus") {
    }
    
}
