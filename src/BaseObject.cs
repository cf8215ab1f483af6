/*
 * Holds the shared state of game units: position, size, hit points and liveness. The constructor
 * subscribes Dead to OnDie, so invoking OnDie clears Alive along with any other handlers.
 */
using UnityEngine;
using System;

public class BaseObject  {
	public Action OnDie;
	public GameObject GameObject{get;set;}
	virtual public uint Hp{get;set;}
	public uint Id{get;set;}
	
	public virtual float X{get;set;}
	public virtual float Y{get;set;}
	public virtual float NodeWidth{get;set;}
	public virtual float D{get;set;}

	public bool Alive{get;set;}
	public bool WillBeDead{get;set;}
	public long DeadTime{get;set;}

	virtual public void Dead()
	{
		this.Alive = false;
	}

	public BaseObject()
	{
		OnDie += Dead;
		Alive = true;
		WillBeDead = false;
	}
}
