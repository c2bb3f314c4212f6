/*
 * Batches server fetches of game-state values and reports once when the whole batch has settled.
 * Each GameStateParam<TData> names a Network.Message type and a property of it, and GetServer
 * joins a shared static batch. When several params share one message type, only the first one
 * sends; its reply fills every param of that type through SetupDataAll. Each completion goes
 * through FinishExecute, and the finish callbacks run with one success flag only when no queued
 * param is still executing, after both lists and the failure flag are reset. The static state sits
 * in the non-generic base, so params of every TData share one batch.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GameStateParamManager
{
	//--------------------------------------------------------------

	public delegate void CallbackFinish( bool isSuccessAll );

	//--------------------------------------------------------------

	private static List<CallbackFinish>	callbackList = new List<CallbackFinish>();

	//--------------------------------------------------------------

	protected static bool		isFail = false;

	//--------------------------------------------------------------

	private static List<IGameStateParam>		executeList = new List<IGameStateParam>();

	//--------------------------------------------------------------

	public static void AddFinish( CallbackFinish callback )
	{
		// A null callback is ignored, so GetServer can pass its optional callback straight
		// through.
		if( callback == null )
		{
			return;
		}

		// Delegate equality compares target and method, so the same handler registered twice in
		// one batch is still called once.
		if( callbackList.IndexOf( callback ) >= 0 )
		{
			return;
		}

		callbackList.Add( callback );
	}

	//--------------------------------------------------------------

	public static void RemoveFinish( CallbackFinish callback )
	{
		callbackList.Remove( callback );
	}

	//--------------------------------------------------------------

	public static void ClearFinish()
	{
		callbackList.Clear();
	}

	//--------------------------------------------------------------

	protected static bool AddExecute( IGameStateParam item )
	{
		// An item already in the batch is rejected, and GetServer then returns without sending.
		if( executeList.IndexOf( item ) >= 0 )
		{
			return false;
		}

		// Looks for another queued item with the same message type; that earlier item's reply will
		// also fill this one.
		bool		hit = false;
		Type		t = item.TypeGetMessage;

		foreach( IGameStateParam i in executeList )
		{
			if( i.TypeGetMessage == t )
			{
				hit = true;
				break;
			}
		}

		// Only the first item of a message type is marked executing; two params over one message
		// type queued in turn return true, then false.
		item.IsExecute = !hit;

		// The item is added even when it is not executing, so SetupDataAll still fills it from the
		// shared reply.
		executeList.Add( item );

		return item.IsExecute;
	}

	//--------------------------------------------------------------

	protected static void RemoveExecute( IGameStateParam item )
	{
		executeList.Remove( item );
	}

	//--------------------------------------------------------------

	protected static void ClearExecute()
	{
		executeList.Clear();
	}

	//--------------------------------------------------------------

	public static bool IsExecuteAll()
	{
		// Returns true while any queued item still has IsExecute set, that is, while the batch is
		// still waiting; an empty list gives false.
		foreach( IGameStateParam i in executeList )
		{
			if( i.IsExecute == true )
			{
				return true;
			}
		}

		return false;
	}

	//--------------------------------------------------------------

	protected static void FinishExecute( IGameStateParam item )
	{
		// Clearing the flag first makes this item count as done; followers added with IsExecute
		// false never hold the batch open.
		item.IsExecute = false;

		if( IsExecuteAll() == true )
		{
			return;
		}

		// The callbacks are copied and both lists cleared before any callback runs, so a callback
		// may register handlers or start a new GetServer batch without touching the list being
		// iterated.
		List<CallbackFinish> temp = new List<CallbackFinish>();
		temp.AddRange( callbackList );

		ClearFinish();
		ClearExecute();

		// One failed reply in the batch makes every callback receive false; the flag is reset so
		// the next batch starts as a success.
		bool isSuccess = !isFail;
		isFail = false;

		foreach( CallbackFinish callback in temp )
		{
			callback( isSuccess );
		}
	}

	//--------------------------------------------------------------

	protected static void SetupDataAll( Network.Message message )
	{
		// Matches the exact runtime type of the reply against each TypeGetMessage.
		Type		type = message.GetType();

		foreach( IGameStateParam param in executeList )
		{
			if( param.TypeGetMessage == type )
			{
				param.SetupData( message );
			}
		}
	}
}



/// <summary>
/// A single value of type TData, read by reflection from the property NameGetProperty of a reply of
/// type TypeGetMessage, with OnSetup raised on each assignment.
/// </summary>
public class GameStateParam<TData> : GameStateParamManager , IGameStateParam
	where TData : class
{
	//--------------------------------------------------------------

	public delegate void CallbackSetup( TData value );

	//--------------------------------------------------------------

	public event CallbackSetup OnSetup = null;

	//--------------------------------------------------------------

	public GameStateParam( Type typeGetMessage  , string nameGetProperty )
	{
		TypeGetMessage = typeGetMessage;
		NameGetProperty = nameGetProperty;

		ClearData();
	}

	//--------------------------------------------------------------

	public Type		TypeGetMessage{ get; private set; }
	private string	NameGetProperty{ get; set; }

	public bool		IsExecute{ get; set; }

	/// <summary>
	/// Setting this true makes the next GetServer fetch again even while a value is cached; each
	/// assignment through Value resets it to false.
	/// </summary>
	public bool		IsUpdate{ get; set; }

	//--------------------------------------------------------------

	private TData	value;
	public TData	Value
	{
		get
		{
			return value;
		}
		private set
		{
			// Every assignment moves the old value into PrevValue and raises OnSetup, even when
			// the new value is the same or null.
			PrevValue = this.value;
			
			this.value = value;

			IsUpdate = false;

			if(OnSetup!=null)OnSetup(Value);
		}
	}
	public TData	PrevValue{ get; private set; }

	//--------------------------------------------------------------

	/// <summary>
	/// GameStateParam.OnSetup を null代入
	/// </summary>
	public void ResetOnSetup()
	{
		OnSetup = null;
	}

	//--------------------------------------------------------------

	public void ClearData()
	{
		InitialData( null );
	}

	//--------------------------------------------------------------

	public void InitialData( TData value )
	{
		// The field is written first, so the setter copies the new value into PrevValue; after
		// InitialData(x), Value and PrevValue are both x.
		this.value = value;

		this.Value = value;
	}

	//--------------------------------------------------------------

	public void UpdateData( TData value )
	{
		this.Value = value;
	}

	//--------------------------------------------------------------

	public void SetupData( Network.Message message )
	{
		// Reads the property named NameGetProperty from the reply through InvokeMember; a name
		// that the message type lacks makes the call throw.
		object ret = TypeGetMessage.InvokeMember(
			NameGetProperty,
			System.Reflection.BindingFlags.GetProperty,
			null,         //binder
			message,      //target
			null          //args
		);
		
		// The cast throws if the property returns something that is not a TData; a null result is
		// stored as null.
		this.Value = (TData)ret;
	}

	//--------------------------------------------------------------

	public void GetServer( CallbackFinish callback = null , bool force = false )
	{
		GetServer( null , callback , force );
	}

	//--------------------------------------------------------------

	public void GetServer( Network.Message.CallbackErrorDialog callbackErrorDialog , CallbackFinish callback = null , bool force = false )
	{
		// The callback is registered before the duplicate and cache checks, so it fires when the
		// current batch finishes even if this call sends nothing.
		AddFinish( callback );

		if( AddExecute( this ) == false )
		{
			return;
		}

		// On a cache hit (force false, a non-null value, IsUpdate false) the param finishes at
		// once without a request; the callbacks still wait for any other executing param.
		if( force == false && this.value != null && this.IsUpdate == false )
		{
			FinishExecute( this );
			return;
		}

		// Runs when the reply arrives: on success it fills every queued param of this message
		// type, otherwise it marks the batch failed. Either way it then finishes this param.
		Network.Message.Callback callback_new = (Network.Message message) =>{
			bool	ret = false;

			if( message.IsSuccess == true )
			{
				SetupDataAll( message );
				ret = true;
			}
			else
			{
				isFail = true;
			}

			FinishExecute( this );

			return ret;
		};

		// The two-argument constructor is used whenever it exists, even with a null
		// callbackErrorDialog; the one-argument constructor is used only when it is absent and no
		// dialog callback was given.
		var c_cd = TypeGetMessage.GetConstructor(
			new Type[]{
				typeof( Network.Message.Callback ) ,
				typeof( Network.Message.CallbackErrorDialog )
			}
		);

		Network.Message			message;
		if( c_cd == null && callbackErrorDialog == null )
		{
			var c = TypeGetMessage.GetConstructor(
				new Type[]{ typeof( Network.Message.Callback ) }
			);
			
			if( c == null )
			{
				throw new Exception( "not found ctor( Message.Callback ) type=" + TypeGetMessage.Name );
			}
			
			message = (Network.Message)c.Invoke( new object[]{ callback_new } );
		}
		else
		{
			if( c_cd == null )
			{
				throw new Exception( "not found ctor( Message.Callback, Message.CallbackErrorDialog ) type=" + TypeGetMessage.Name );
			}

			message = (Network.Message)c_cd.Invoke( new object[]{ callback_new , callbackErrorDialog } );
		}

		// FinishExecute for this param runs later, from callback_new.
		message.Send();
	}
}
