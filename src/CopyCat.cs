using UnityEngine;

public class CopyCat : MonoBehaviour 
{
    public Transform target;
	
	// Use this for initialization
	void Start () 
	{	
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (target)
		{
			transform.rotation = target.transform.rotation;
		}
	}

}
