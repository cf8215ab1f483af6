/*
 * Binds a view component to its logic object; SetLogicObject hooks the overridable Die onto the
 * object's OnDie.
 */
using UnityEngine;

public class BaseController<T> : MonoBehaviour where T : BaseObject{

	protected T logicObject;
	virtual public void SetLogicObject(T logicObject)
	{
		this.logicObject = logicObject;
		logicObject.OnDie += Die;
	}
	virtual public T GetLogicObject()
	{
		return logicObject;
	}

	virtual public void Init()
	{

	}

	virtual protected void Die()
	{

	}
}
