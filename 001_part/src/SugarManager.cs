/*
 * Pools sugar effects. Play starts the first inactive effect at pos and does nothing if every
 * effect is active, and any effect's completion is forwarded to CompleteFunction.
 */
using UnityEngine;

public class SugarManager : MonoBehaviour 
{
	public CompleteDelegate CompleteFunction;

	public delegate void CompleteDelegate();

	public SugarEffect[] objs;

	public void Initialize()
	{
		for(int i=0;i<objs.Length;i++)
		{
			objs[i].gameObject.SetActiveRecursively(false);
			objs[i].CompleteFunction = Complete;
		}
	}

	void Complete()
	{
		if(CompleteFunction!=null)CompleteFunction();
	}

	public void Play(Vector3 pos)
	{
		for(int i=0;i<objs.Length;i++)
		{
			if(objs[i].gameObject.active!=true)
			{
				objs[i].Initialize();
				objs[i].Play(pos);
				return;
			}
		}

	}
}
