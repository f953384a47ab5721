/*
 * Writes a debug log line on Start, logs again when onConfirm is called, and checks the A key
 * every frame.
 */
using UnityEngine;

public class AudioTester : MonoBehaviour
{
    private void Start()
    {
        Log.debug("test string :  " );
    }//------------------------------------

    void onConfirm()
    {
        Log.debug("onConfirm AudioTester");
    }//------------------------------------
	
    
	void Update ()
	{
		
        if (Input.GetKeyDown(KeyCode.A))
        {
        }
    }//------------------------------------
}
