/*
 * Holds a login bonus result: a flag, friend points and a list of items, each with an item id, a
 * footballer id and a count, all starting at 0.
 */
using UnityEngine;
using System.Collections.Generic;
using JsonFormatterPlus;


public class LoginBonus
{
	public bool isBonus;
	public int friendPoint ;
	public List<LoginBonusItem> data;

	public LoginBonus(){
		data = new List<LoginBonusItem>();
	}
}

public class LoginBonusItem
{
	public int item_id;
	public int footballer_id ;
	public int cnt ;
	
	public LoginBonusItem()
	{
		item_id = 0;
		footballer_id = 0;
		cnt = 0;
	}
}
