using UnityEngine;

/// <summary>
/// Has no startup or per-frame work.
/// </summary>
public class MgObject : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{	
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
