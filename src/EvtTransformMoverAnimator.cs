/*
 * A cut-scene event that finds an object by name and sends it along the world positions of
 * tDestPos by way of a TransformMoverAnimator. It completes at once unless waitTilFinished is set,
 * in which case onUpdate completes it on the first frame the mover is no longer moving.
 */
using UnityEngine;
using System.Collections.Generic;

public class EvtTransformMoverAnimator : CutSceneEvent {
	protected string objName;
	protected Transform[] tDestPos;
	protected bool faceDirFirst;
	protected float speed;
	protected string paramMove;
	protected bool waitTilFinished;
	protected TransformMoverAnimator mover;

	public EvtTransformMoverAnimator() {
	}

	public static EvtTransformMoverAnimator create(string objName, Transform[] tDestPos, float speed, bool faceDirFirst, string paramMove, bool waitTilFinished) {
		EvtTransformMoverAnimator evt = (EvtTransformMoverAnimator) ScriptableObject.CreateInstance(typeof(EvtTransformMoverAnimator));
		evt.objName = objName;
		evt.tDestPos = tDestPos;
		evt.speed = speed;
		evt.faceDirFirst = faceDirFirst;
		evt.paramMove = paramMove;
		evt.waitTilFinished = waitTilFinished;
		return evt;
	}

	public override void onActivate(CutScene cs) {
		GameObject go = GameObject.Find(objName);
		if (go != null) {
			List<Vector3> listPoints = new List<Vector3>();
			// Positions are copied at activation, so later moves of the destination transforms do
			// not change the path.
			for (int n = 0; n < tDestPos.Length; n++) {
				listPoints.Add(tDestPos[n].position);
			}
			mover = TransformMoverAnimator.configure(go, speed, faceDirFirst, paramMove);
			mover.startMove(listPoints, 0);
		}
		
		if (!waitTilFinished) {
			setComplete();
		}
	}

	public override void onUpdate(CutScene cs) {
		// If no object was found, mover stays null and the event still completes on the next
		// update instead of blocking the scene.
		if (mover == null || !mover.isMoving) {
			setComplete();
		}
	}
}
