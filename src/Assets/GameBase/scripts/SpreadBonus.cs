/*
 * Holds a spread bonus: a flag, friend points, and two lists of item ids and item amounts that
 * start out empty.
 */
using UnityEngine;
using System.Collections.Generic;
using JsonFormatterPlus;


public class SpreadBonus
{
	public bool isBonus;
	public int friendPoint ;
	public List<int> item_id;
	public List<int> item_amount;
	
	public SpreadBonus(){
		item_id = new List<int>();
		item_amount = new List<int>();
	}
}
