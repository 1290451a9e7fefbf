/*
 * Declares a component with no fields or behaviour of its own.
 */
using UnityEngine;

namespace TORVARIO
{
    public class Level_AutoWallCtl : MonoBehaviour
    {
    }
}
