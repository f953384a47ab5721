/*
 * A component that is marked to run in edit mode and has no members.
 */
using UnityEngine;

[ExecuteInEditMode]
public class BoxGizmos : MonoBehaviour 
{

}
