/*
 * Forwards the countdown-end and Woodstock-animation-end calls to optional callbacks, and does
 * nothing for any callback left unset.
 */
using UnityEngine;

public class ContinueAnimation : MonoBehaviour
{
	public System.Action onWoodstockAnimationEnd;
	public System.Action onCountdownEnd;
	
	//Counting down done!
	public void finishCountdown()
	{
		if(null != onCountdownEnd) 
		{
			onCountdownEnd();
		}
	}
	
	//Woodstock animation done
	public void finishWoodstockAnimation()
	{
		if(null != onWoodstockAnimationEnd) 
		{
			onWoodstockAnimationEnd();
		}
	}
}
