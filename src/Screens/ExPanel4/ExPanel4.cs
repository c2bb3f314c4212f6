/*
 * Stores the exchange scene given to Initialize and carries a required item id, while Setup does
 * no further work either way.
 */
using System;
using UnityEngine;
using DataBase;
using Miladex.Bfb.Network;

public class ExPanel4 : MonoBehaviour {


	private ExchangeScene exchangeScene   = null;

	[NonSerialized]
	public int				  requireItemId = 0;

	/// <summary>
	/// 交換所セットアップ処理
	/// </summary>
	public virtual void Initialize(ExchangeScene exchangeScene)
	{
		this.exchangeScene   = exchangeScene;
	}


	public void Setup()
	{
		if (exchangeScene == null)
		{
			return;
		}
	}
}
