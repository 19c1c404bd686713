using UnityEngine;
using System.Collections.Generic;

public class PoolManager : MonoBehaviour {

    private static List<GameObject> waitingList = new List<GameObject>();

    public static bool disableMe = false;
    public static bool useCache = true;
    public static List<List<GameObject>> pooledObjects = new List<List<GameObject>>();
    public static List<string> pooledNames;
    public static int poolMax = 1;

    public static GameObject foop;

    public static GameObject poolHolder;
	// Use this for initialization
	void Start () {
	
	}

    public static void unMake(GameObject inObject)
    {
        if(!waitingList.Contains(inObject))
            waitingList.Add(inObject);
    }

    void Update()
    {
        foreach (GameObject g in waitingList)
        {
            if (g != null)
                killGameObject(g);
        }

        for (int i = waitingList.Count - 1; i > -1; i--)
        {
            waitingList.RemoveAt(i);
        }
    }
    public static void init()
    {
        if (!disableMe)
        {
            if (poolHolder == null)
            {
                poolHolder = new GameObject();
                poolHolder.transform.localPosition = new Vector3(0, 0, 0);
                poolHolder.name = "OUTILS_1POOL_HOLDER";
        	    makePools();
        	}
        }else
        {
            Debug.Log("Pool Manager is disabled");
        }
	}

    public static void cleanup()
    {
        clearPools();
    }

	public static void clearPools(){
		if(!disableMe)
		{
		    while (pooledObjects.Count > 0)
		    {
		    	if(pooledObjects[0] != null)
		    	{
		    	    while (pooledObjects[0].Count > 0)
		    	    {
		    	        if (pooledObjects[0][0] != null)
		    	        {
		    	            killGameObject(pooledObjects[0][0]);	
		    	        }
		    	        pooledObjects[0].RemoveAt(0);
		    	    }
		    	}
	    	    pooledObjects.RemoveAt(0);
		    }
		}
	}

	public static void makePools(){
		if(!disableMe)
		{
			clearPools();
		    if (useCache)
		    {
		        pooledNames = new List<string>() { "radarsphere", "planehoop", "explosion_wing"};

                for (int j = 0; j < pooledNames.Count; j++)
                {
                    pooledObjects.Add(new List<GameObject>());
                }

                GameObject temp;

                for (int i = 0; i < pooledNames.Count; i++)
                {
                    for (int j = 0; j < poolMax; j++)
                    {

						pooledObjects[i].Add(temp = inst(pooledNames[i]));
						temp.transform.parent = poolHolder.transform;
						
						temp.name.Replace("_POOL","").Replace("(Clone)","").Replace("_REPOOL","");
						temp.name += "_POOL";
						temp.SetActive(false);
                    }
                }
            }
		}
	}
	
	public static GameObject make(string inString){
		GameObject returnObject = null;
		
		if(!disableMe){
			// if we have cache, check it
	        if ((pooledNames == null || pooledNames.IndexOf(inString) > -1))
	        {
	            if (useCache && pooledNames != null && pooledNames.Count > 0 && pooledObjects != null && pooledObjects.Count > 0)
	            {
	                int index = pooledNames.IndexOf(inString);
	                if(pooledObjects[index].Count > 0 && pooledObjects[index][0] != null)
	                {
	                    GameObject g;
	                    if (pooledObjects[index].Count > 1)
	                    {
	                        g = pooledObjects[index][1];
	                        pooledObjects[index].Remove(g);
	                    }
	                    else
	                    {
	                        g = (GameObject)Instantiate(pooledObjects[index][0]);
	                    }
	                    if(g != null){
		                    g.name = g.name.Replace("_POOL","").Replace("(Clone)","").Replace("_REPOOL","");
		                    g.SetActive(true);
		                    g.transform.parent = null;
		                    returnObject = g;
	                    }else
						{
							returnObject = inst(inString);
							Debug.Log("handled a null reference due to fast restart");	
						}
						
	                }else{
	                    returnObject = inst(inString);
	                }
	            }else{
					returnObject = inst(inString);
				}
	        }else{
				returnObject = inst(inString);
			}
		}else{
			returnObject = inst("null");	
		}
			
		
		if(returnObject != null)
		{
			returnObject.SetActive(true);
			returnObject.SendMessage("PoolStart",true,SendMessageOptions.DontRequireReceiver);
		}
		
		return returnObject;
	}
	
	public static GameObject inst(string inString){
		if(!disableMe)
	    	return (GameObject)Instantiate(Resources.Load(inString, (typeof(GameObject))));
		else{
			return new GameObject("PoolManager is Disabled");
		}
	}
    public static void killGameObject(GameObject inObj, bool childrenOnly = false)
    {
        if (inObj != null)
        {
            string poolName = inObj.name.Replace("_POOL", "").Replace("(Clone)", "").Replace("_REPOOL", "");
            int index = pooledNames.IndexOf(poolName);
            if (index > -1)
            {
                if (pooledObjects[index].IndexOf(inObj) == -1)
                {
                    if (pooledObjects[index].Count < poolMax)
                    {
                        pooledObjects[index].Add(inObj);
                        inObj.SetActive(false);
                        inObj.transform.parent = poolHolder.transform;
                        inObj.name += "_REPOOL";
                    }
                    else
                        DestroyImmediate(inObj);
                }
                else
                {  // do nothing, object is already in pool
                }
            }
            else
                DestroyImmediate(inObj);
        }
        else
        {
            Debug.Log("PoolManager::KillGameObject - passed a null object");
        }
    }
}
