/*
 * Pools view GameObjects for one kind of logic object. Awake stores the instance in the static
 * manager, calls AwakeInit so a subclass can set prefab, and then pre-creates GetInstantiateN
 * inactive copies. NearGameObject gives a logic object a pooled view and binds its controller.
 * FarGameObject returns the view with Back.
 */
using UnityEngine;
using System.Collections.Generic;

public class BaseManager<T> : MonoBehaviour where T : BaseObject{
	
	public static BaseManager<T> manager;

	protected GameObject prefab;

	public Stack<GameObject> pool = new Stack<GameObject>();

	virtual protected void Awake()
	{
		BaseManager<T>.manager = this;

		AwakeInit ();

		for(int i=0;i<GetInstantiateN();i++)
		{
			var obj = Instantiate(prefab);
			obj.SetActive(false);
			obj.transform.parent = this.transform;
			pool.Push(obj);
		}
	}

	void OnDestroy()
	{
		BaseManager<T>.manager = null;
	}

	virtual protected void AwakeInit(){

	}

	virtual protected int GetInstantiateN()
	{
		return 0;
	}
	
	virtual public void NearGameObject(T logicObject)
	{
		if(logicObject.GameObject==null)
		{
			logicObject.GameObject = GetNewGameObject();
			// The prefab must carry a BaseController<T>. The view is then moved out of the pool to
			// the manager's own parent.
			var controller = logicObject.GameObject.GetComponent<BaseController<T>>();
			controller.SetLogicObject(logicObject);
			controller.Init();
			logicObject.GameObject.transform.parent = this.transform.parent;
		}
	}
	
	virtual public void FarGameObject(T logicObject)
	{
		if(logicObject.GameObject!=null)
		{
			Back(logicObject.GameObject);
			logicObject.GameObject = null;
		}
	}

	virtual public GameObject GetNewGameObject()
	{
		GameObject gameobject;
		if(pool.Count>0)
		{
			gameobject = pool.Pop();
			gameobject.SetActive(true);
		}else{
			gameobject = Instantiate(prefab);
		}
		return gameobject;
	}

	virtual public void Back(GameObject gameobject)
	{
		gameobject.SetActive(false);
		gameobject.transform.parent = this.transform;
		pool.Push(gameobject);
	}
}
