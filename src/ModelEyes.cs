/*
 * Inspector slot that links an eyes GameObject to a model; it has no behaviour.
 */
using UnityEngine;

public class ModelEyes : MonoBehaviour {

	public GameObject objEyes;
}
