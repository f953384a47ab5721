/*
 * Loads MainMenuScene by name whenever the animator state carrying this behaviour exits.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SplashFadeInFadeOut : StateMachineBehaviour {

	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        SceneManager.LoadScene("MainMenuScene");
    }	

}
