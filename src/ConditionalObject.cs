using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using KGFUtils;

public class ConditionalObject : GameBehaviour {

	public GameObject objTarget;

	/// <summary>
	/// Are 1 or more conditions met that will change the state of the object. Condition Types include
	/// NPCs dying, state variables, etc.
	/// </summary>
	public ConditionDef[] activeConditions;
	protected ConditionalDataDef condDataDef;

	#region Startup and Shutdown

	void Awake() {

		//this is important. the game intializa the state of everything.
		//at launch/editor load. , so we may need this script before data
		//is loaded
		if(GameMgr.instance == null) {
			// An early return here leaves condDataDef null, and updateState needs it set.
			return;
		}
		
		if(objTarget == null) {
			return;
		}
		

		if(GetComponent<Rigidbody>() != null && !GetComponent<Rigidbody>().isKinematic) {
			GetComponent<Rigidbody>().Sleep();
		}

		//make sure game mgr knows about us
		GameMgr.registerGameBehaviour(this);
		
		condDataDef = new ConditionalDataDef();
		for(int s = 0; s < activeConditions.Length; s++) {
			// Null entries in activeConditions are skipped.
			if(activeConditions[s] != null) {
				condDataDef.addCondition(activeConditions[s]);
			}
		}
	}

	public override void onGameInit(GameBehaviour.InitLevel level) {
		// The initial state is applied only at init level THREE, instantly and without effects.
		if(level == GameBehaviour.InitLevel.THREE) {
			updateState(true);
		}
	}

	#endregion

	#region 

	/// <summary>
	/// Updates the object.
	/// </summary>
	/// <param name="instant">If set to <c>true</c> instant. Otherwise some particle effects do out the current state..s/</param>
	public void updateState(bool instant) {
		// The object acts only when the target's active state disagrees with the conditions, so
		// repeated ticks don't restart an effect.
		if(!condDataDef.isConditionsMet()) {
			if(objTarget.activeInHierarchy  ) {
				if(instant) {
					GameUtil.setActiveState(objTarget, false);
				} else {
					StartCoroutine(changeState(false) );
				}
			}
		} else {

			if(objTarget.activeInHierarchy == false ) {
				if(instant) {
					GameUtil.setActiveState(objTarget, true);
				} else {
					StartCoroutine(changeState(true) );

				}
			}
		}
	}
	
	/// <summary>
	/// Enables/Disables object, with an effect.
	/// </summary>
	/// <returns>The state.</returns>
	/// <param name="activeState">If set to <c>true</c> active state.</param>
	protected IEnumerator changeState(bool activeState) {
		if(activeState) {
			GameUtil.setActiveState(objTarget, true);
			GameUtil.enableAllParticleEffects(objTarget);
			yield return null;
		} else {
			// Particles stop first, and the object is deactivated one second later. During that
			// second it stays active, so ticks start no second hide.
			GameUtil.disableAllParticleEffects(objTarget);
			yield return new WaitForSeconds(1f);
			GameUtil.setActiveState(objTarget, false);
		}
	}

	#endregion

	#region Callback

	public override void onGameTick() {
		// Each tick rechecks the conditions and changes state with effects rather than instantly.
		updateState(false);
	}

	#endregion

}
