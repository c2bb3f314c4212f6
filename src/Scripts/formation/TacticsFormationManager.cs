/*
 * Holds only the formation ID enum.
 */
using UnityEngine;

// フォーメーションの管理
public class TacticsFormationManager : MonoBehaviour
{
	// フォーメーションID (マスターの formation_id: Formation.FormationType + 1)
	public enum Id
	{
		/// <summary>
		/// Later members count up from 1 in declaration order, so Formation_442D is 2 and
		/// Formation_4150 is 24.
		/// </summary>
		Formation_442F = 1,
		Formation_442D,
		Formation_4222,
		Formation_4312,
		Formation_4132,
		Formation_433F,
		Formation_4213,
		Formation_4123,
		Formation_4411,
		Formation_4231,
		Formation_4321,
		Formation_3412,
		Formation_3322,
		Formation_3232,
		Formation_343F,
		Formation_343D,
		Formation_3223,
		Formation_3313,
		Formation_3421,
		Formation_3241,
		Formation_3250,
		Formation_4240,
		Formation_3340,
		Formation_4150,
	}
}
