using UnityEngine;

/// <summary>
/// Takes the place of AnimatorGameModel on the equip preview model in the inventory screen: the
/// preview runs the equip animator controller and has no gameplay animation logic.
/// </summary>
public class AnimatorEquip : MonoBehaviour
{
}
