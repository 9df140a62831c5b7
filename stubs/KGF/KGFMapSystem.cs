// Stand-in for KGFMapSystem of the KGF map system plug-in (the plug-in cannot be had here): the minimap; the
// game only keeps a reference to it, and nothing is drawn.
using UnityEngine;

public class KGFMapSystem : MonoBehaviour
{
}
