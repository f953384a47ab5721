// Stand-in for Prime31's AbstractManager: the MonoBehaviour base of the plugin's event managers.
using UnityEngine;

namespace Prime31
{
    public class AbstractManager : MonoBehaviour
    {
    }
}
