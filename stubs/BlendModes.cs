// Stands in for the "Blend Modes" asset (namespace BlendModes): its effect component, which the
// game only switches on and off. Nothing is drawn here.
using UnityEngine;

namespace BlendModes
{
    public class BlendModeEffect : MonoBehaviour
    {
    }
}
