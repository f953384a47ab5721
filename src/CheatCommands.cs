/*
 * Base cheat with an empty execute, overridden by cheat subclasses.
 */
using UnityEngine;

public class CheatCommands {

	public virtual void execute(int p_val){}
}
