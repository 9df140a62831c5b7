// Stand-in for MobileBloomOptimized, a bloom image effect for mobile cameras (the effect's script cannot be had
// here): a switch the quality settings turn on and off; no image is changed.
using UnityEngine;

public class MobileBloomOptimized : MonoBehaviour
{
}
