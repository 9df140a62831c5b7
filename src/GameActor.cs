/*
 * Drives one character in the world: movement with gravity and knockback, swimming, climbing,
 * riding and sneaking, plus health, mana, breath, experience and levelling, combat timing, parry
 * and block rolls, talent activation and equipment queries. The AttributeMgr, Inventory and
 * GameEffectMgr helper components are added on first read of their properties and then cached, and
 * TalentMgr reuses an existing component before adding one. doMovement holds one movement step: it
 * turns toward moveDir, adds pending force, integrates gravity into moveY and handles landing and
 * falling. onGameTick runs effects, regeneration and enchantment expiry. Health changes end in
 * setCurrentHealth, which clamps the value and calls onDeath when health goes from positive to
 * zero. Combat events are kept as newest-first timestamp lists that feed isInCombat and the
 * time-since queries.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
/// Implements InventoryListener so the inventory can report added, removed and equipped items to
/// the actor; of those callbacks only onEquipped does work in this class, refreshing weaponInHand
/// and the attack range.
/// </summary>
public class GameActor : Actor, InventoryListener
{
    /// <summary>
    /// Level cap: addXP and addPercentXP return at once when level equals this value, so a capped
    /// actor gains no further experience.
    /// </summary>
    public static int MAX_LEVEL = 100;
    /// <summary>
    /// Gravity restored when swimming ends. It is -10 while the field initialiser of gravity is
    /// -9.8, so an actor that has swum once keeps -10 from then on.
    /// </summary>
    public static float DEFAULT_GRAVITY = -10;
    public static string PROP_CURRENT_HEALTH = "CurrentHealth";
    public static string PROP_CURRENT_MANA = "CurrentMana";
    public static string PROP_LEVEL = "Level";
    public static string PROP_XP = "XP";
    public static string PROP_POSITION = "Position";
    public static string PROP_FACING = "Facing";
    public static string PROP_VEHICLE_ID = "VehicleId";
    public static string PROP_DEAD = "Dead";
    public static string PROP_DEAD_REMOVED = "DeadRemoved";
	
    public string classId { get; set; }
    public string defaultModelId;

    /// <summary>
    /// Vertical acceleration added to moveY every doMovement step unless climbing; swimming sets it
    /// to 0, so a swimmer's vertical speed only changes through other code.
    /// </summary>
    public float gravity = -9.8f;
    /// <summary>
    /// Horizontal movement vector for the current frame. updateAppliedForce adds knockback to it,
    /// and doMovement zeroes its x and z while the actor is stunned, knocked down or frozen.
    /// </summary>
    public Vector3 moveDir;
    public float speedFactor;
    protected Vector3 jumpDir;
    public Vector3 lastMoveDir { get; set;}
    /// <summary>
    /// Vertical speed. doMovement adds gravity times deltaTime each frame when not climbing and
    /// resets it to -3 on grounded frames; landing and fall checks read it, with below -5 reported
    /// to the camera and below -8 shaking it and costing fall damage.
    /// </summary>
    public float moveY;
    public float jumpPower = 4;
    public float timeLastJump { get; set; }
    public float timeLastGrounded;

    /// <summary>
    /// Health points; isDead is simply currentHealth &lt;= 0, and setCurrentHealth keeps it in the
    /// range 0 to getMaxHealth().
    /// </summary>
    public int currentHealth = 100;
    public int currentMana = 100;
    public int level = 1;

    public bool canReceiveForce = true;
	
    protected bool m_isClimbing;
    /// <summary>
    /// Entering climb shrinks the CharacterController radius to 0.1 and leaving restores 0.25; both
    /// are done only when the value actually changes, so setting the same value twice leaves the
    /// radius untouched.
    /// </summary>
    public bool isClimbing {get { return m_isClimbing; } 
        set {
            if(value == true) {
                if(!m_isClimbing) {
                    controller.radius = 0.1f;
                }
            } else {
                if(m_isClimbing) {
                    controller.radius = 0.25f;
                }
            }
            m_isClimbing = value;
        }
    }
    public GameObject objClimbTarget;
    public bool isClimbingDown;
    public float waterDepth { get; set; }

    /// <summary>
    /// Name of the current model, which is the resource name it was loaded under because the setter
    /// writes value back into gameModel.name; null when no model exists yet.
    /// </summary>
    public string modelId {
        get { 
            if(gameModel == null) return null;
            return gameModel.name; 
        } 
        // Swapping models: assigning the current name is a no-op. Otherwise the old model drops
        // its customisations and equipped item objects and is notified before its GameObject is
        // destroyed and the reference cleared.
        set {
            if(gameModel != null) {
                if(gameModel.name == value) {
                    return;
                }
                GameUtil.printHierarchy(gameModel.gameObject.transform, true);
                gameModel.removeModelCustomizations();
                gameModel.detachEquippedItems();
                gameModel.notifyDestroy();
                GameUtil.printHierarchy(gameModel.gameObject.transform, true);
                GameObject.Destroy(gameModel.gameObject);
                gameModel = null;
            }

            // The prefab is loaded from Resources at GameModel.RESOURCE_BASE plus value, so value
            // must name a prefab that exists under that path and carries a GameModel component.
            GameObject obj = Instantiate((Resources.Load(GameModel.RESOURCE_BASE+value))) as GameObject;
            obj.transform.parent = myTransform;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localRotation = Quaternion.identity;
            gameModel = obj.GetComponent<GameModel>();
            // The local position is zeroed on parenting and then replaced by the model's own
            // modelOffset once its GameModel component is available.
            obj.transform.localPosition = gameModel.modelOffset;
            // The new model is initialised with this actor before equipped items are attached to
            // it and before it is added to the inventory's listeners, so later equip events also
            // reach the new model.
            gameModel.initGameModel(this);
            gameModel.name = value;
            gameModel.attachEquippedItems();
            inventory.addListener(gameModel);
            // The render layer depends on whether this actor is the one PlayerInterface controls
            // at the moment of the swap; a later change of control does not move the layer.
            if(isPlayer()) {
                GameUtil.setLayerRecursively(gameModel.gameObject, MyGameMgr.LAYER_PLAYER_MODEL);
            }else{
                GameUtil.setLayerRecursively(gameModel.gameObject, MyGameMgr.LAYER_NPC_MODEL);
            }
            // Recomputes weaponInHand from the primary slot for the fresh model.
            updateModelFromInventory();
        }
    }

    public List<string> listTalentGroupIds = new List<string>();


    protected GameActor m_ActorTarget;
    public GameActor actorTarget {
        get { return m_ActorTarget; }
        // Only a real change stores the old target in m_prevTarget and calls onTargetChanged,
        // which tells every listener; assigning the same target again notifies nobody.
        set {
            if(m_ActorTarget != value) {
                m_prevTarget = m_ActorTarget;
                m_ActorTarget = value;
                onTargetChanged(m_prevTarget);
            }else{
                m_ActorTarget = value;
            }
        }
    }

    protected GameActor m_prevTarget;
    protected bool m_isFlying;
    public bool isFlying {get { return m_isFlying; } 
        // Turning flying on gives an upward kick of moveY = 3; turning it off leaves moveY as it
        // is, so gravity takes over on the next doMovement.
        set {
            if(value == true) {
                moveY = 3;
            }
            m_isFlying = value;
        }
    }

    public float maxAttackRange;
    /// <summary>
    /// View threshold passed to isPositionInView by isInView and isInViewWithRaycast.
    /// </summary>
    public float minDotView = 0.85f;
    public float targetRange = 25;

    /// <summary>
    /// Holds a future moment, not a duration: talent code sets it to Time.time + 7 when it
    /// preparation or release puts the actor in combat.
    /// </summary>
    public float timeInCombat;
    protected bool m_isCombatReady; 
    public bool isCombatReady {get { return m_isCombatReady; }
        set {
            m_isCombatReady = value;
        }
    }

	public float timePowerAttackBonus { get; set; }
	public float powerAttackAttMod { get; set; }

	/// <summary>
	/// Timestamps of combat events, newest first: each record method inserts Time.time at index 0,
	/// so element 0 is the latest and the time-since queries read only that element.
	/// </summary>
	protected List<float> listTimeHit = new List<float>();
	protected List<float> listTimeInterrupt = new List<float>();
	protected List<float> listTimeAttack = new List<float>();
	protected List<float> listTimeBlock = new List<float>();
	protected List<float> listTimeParry = new List<float>();
	protected List<float> listTimeCriticalHit = new List<float>();
    /// <summary>
    /// Combat window in seconds: isInCombat is true while the latest received hit or made attack is
    /// younger than this.
    /// </summary>
    protected static float timeCombatFlag = 7.0f;

    public FactionMgr.FactionId primaryFaction;
    /// <summary>
    /// Sum of damage this actor has taken from the player-controlled actor, added by
    /// applyHealthChange through addPlayerDamage.
    /// </summary>
    protected int playerDamageTotal;
    /// <summary>
    /// Knockback state shared by applyForce, which accumulates power and direction, and
    /// updateAppliedForce, which spends the power frame by frame.
    /// </summary>
    protected float timeForceStart;
    protected float forcePower;
    protected Vector3 vForceDir;

    protected float timeAnimMoveStart;
    protected float timeAnimMoveEnd;

    /// <summary>
    /// Backing field for attMgr. regenHealth and regenMana read this field directly, so attMgr must
    /// have been read at least once before those run.
    /// </summary>
    protected AttributeMgr attributeMgr;
    /// <summary>
    /// Notified on target changes and on death; addListener refuses duplicates.
    /// </summary>
    public List<ActorListener> listeners = new List<ActorListener>();
    /// <summary>
    /// Breath from 0 to 100, changed by applyBreathChange; at 0 every further change also costs
    /// health.
    /// </summary>
    protected int breath = 100;	

    public int xp { get; set; }
	
    public GameModel gameModel { get; set; }

    /// <summary>
    /// Knockback power lost per second in updateAppliedForce; with 20, a push of power 10 fades out
    /// in half a second.
    /// </summary>
    protected float friction = 20;
    protected float minGroundNormal = 0.5f;
	
    protected Inventory myInventory;
    protected RaycastHit[] hitInfoArray;
    protected ActorStateMgr stateMgr;
    protected GameEffectMgr myGameEffectMgr;
    protected Vehicle vehicle;

    protected bool m_isAttacking;
    protected bool sneak = false;
    protected bool swim = false;
    public bool isUnderwater = false;
    protected EnvironmentEffectActor m_waterEffect;
    /// <summary>
    /// Actors that have damaged this one; isEnemy treats any listed armed actor as an enemy
    /// whatever its faction.
    /// </summary>
    protected List<GameActor> listAttackers = new List<GameActor>();
    protected TalentMgr myTalentMgr;

    public bool isAttacking {
        get { return m_isAttacking;} 
        set
        {
            if(m_isAttacking != value) {
                m_isAttacking = value;
            }
        }
    }
	
    /// <summary>
    /// Riding means holding a vehicle reference; setVehicle sets it and dismount clears it.
    /// </summary>
    public bool isRiding {
        get {
            if(vehicle == null) return false;
            return true;
        }
    }

    public bool isFalling {
        get {
            // Falling needs downward speed of at least 6 and no ground contact last frame,
            // swimming or riding. Grounded frames reset moveY to -3, so an actor standing on
            // ground never counts as falling.
            if(moveY <= -6  && !groundedLastFrame && !isSwimming && !isRiding) {
                return true;
            }
            return false;
        }
    }

    public bool isSneaking { 
        get { return sneak;}
        set {
            // Entering sneak is refused while swimming, riding or climbing. The shader switch to
            // STEALTH or back to NORMAL happens only on an actual change, and it needs gameModel
            // to exist.
            if(value == true) {
                if(!sneak) {
                    if(isSwimming || isRiding || isClimbing) {
                        return;
                    }
                    sneak = true;
                    ShaderConfig.configureShaders(gameModel.gameObject, ShaderConfig.ShaderMode.STEALTH);
                }
            }else{
                if(sneak) {
                    sneak = false;
                    ShaderConfig.configureShaders(gameModel.gameObject, ShaderConfig.ShaderMode.NORMAL);
                }
            }
        }
    }
	
    public bool isSwimming { 
        get { return swim;}
        set {
            // Starting to swim zeroes gravity, ends sneaking and forces an instant dismount, then
            // resets the animator only when its current state allows interruption.
            if(value == true) {
                if(!swim) {
                    swim = true;
                    gravity = 0;
                    isSneaking = false;
                    if(isRiding) {
                        dismount(true);
                    }
                    if(gameModel != null && gameModel.animatorGameModel != null && gameModel.animatorGameModel.canInterruptState()) {
                        gameModel.animatorGameModel.resetAnimationState();
                    }
                }

            }else{
                if(swim) {
                    swim = false;  
                    // Stopping swimming restores DEFAULT_GRAVITY, not the earlier value of
                    // gravity.
                    gravity = DEFAULT_GRAVITY;
                }
            }
        }
    }

    public EnvironmentEffectActor waterEffect { 
        get { return m_waterEffect;}
        set {
            m_waterEffect = value;
        }
    }

    /// <summary>
    /// Gap between the two capsules rather than between centres. Example: centres 3 m apart with
    /// radii 0.25 each give 3 - 0.5 = 2.5; overlapping capsules give a negative value.
    /// </summary>
    public float getDistance(GameActor actor) 
    {
        return Vector3.Distance(myTransform.position, actor.myTransform.position) - (controller.radius+actor.getCharacterController().radius);
    }
					
    public bool groundedLastFrame { get; set; }

    protected Vector3 groundNormal;
    protected RaycastHit groundHitInfo;
    public Vector3 platformMove;
    public Vector3 climbMove;
    protected float timeLastEnergyMessage;

    /// <summary>
    /// Adds an AttributeMgr component on first read and caches it in attributeMgr; later reads
    /// return the cached component.
    /// </summary>
    public AttributeMgr attMgr 
    {
        get{
            if(attributeMgr == null) {
                attributeMgr = (AttributeMgr) gameObject.AddComponent(typeof(AttributeMgr));
                return attributeMgr;
            }else{
                return attributeMgr;
            }
        }
        set{}
    }

    /// <summary>
    /// Adds an Inventory component on first read and caches it, so inventory is never null once
    /// read.
    /// </summary>
    public Inventory inventory
    {
        get{
            if(myInventory == null) {
                myInventory = (Inventory) gameObject.AddComponent(typeof(Inventory));
                return myInventory;
            }else{
                return myInventory;
            }
        }
        set{}
    }
	
    /// <summary>
    /// Adds a GameEffectMgr component on first read and caches it for onGameTick and the attack and
    /// stealth code.
    /// </summary>
    public GameEffectMgr gameEffectMgr
    {
        get{
            if(myGameEffectMgr == null) {
                myGameEffectMgr = (GameEffectMgr) gameObject.AddComponent(typeof(GameEffectMgr));
                return myGameEffectMgr;
            }else{
                return myGameEffectMgr;
            }
        }
        set{}
    }
	
    /// <summary>
    /// Reuses a TalentMgr already on the GameObject if there is one, otherwise adds one; either way
    /// the result is cached.
    /// </summary>
    public TalentMgr talentMgr
    {
        get{
            if(myTalentMgr == null) {
                myTalentMgr = gameObject.GetComponent<TalentMgr>();
                if(myTalentMgr == null) {
                    myTalentMgr = (TalentMgr) gameObject.AddComponent(typeof(TalentMgr));
                }
            }
            return myTalentMgr;
        }
    }
	
    public void addListener(ActorListener listener)
    {
        if(listeners.Contains(listener)==false) listeners.Add(listener);
    }
	
    public Vehicle getVehicle()
    {
        return vehicle;
    }

    /// <summary>
    /// Sneak ends before the vehicle is stored, then the vehicle configures itself for this rider,
    /// so vehicle must not be null. For the player the camera enters ride mode, and the cast
    /// assumes that mode is a CameraModeRide before the ride view animation runs and the camera
    /// distance is set to 5.
    /// </summary>
    public virtual void setVehicle(Vehicle vehicle)
    {
        isSneaking = false;
        this.vehicle = vehicle;
        vehicle.configureRidable(this);
        if(isPlayer()) {
            CameraMgr.instance.cameraModeId = CameraMgr.Mode.Ride;
            CameraModeRide camMode = (CameraModeRide) CameraMgr.instance.cameraMode;
            camMode.rideViewAnimate();
            PlayerInterface.instance.targetCameraDistance = 5.0F; 
        }

    }

    /// <summary>
    /// A normal dismount is refused in the air with a message. instant skips that ground check and
    /// also the camera transition back to third person; the player's GUI icons refresh either way.
    /// A vehicle must be set, since onDeactivate is called on it.
    /// </summary>
    public void dismount(bool instant)
    {
        if(!instant && controller.isGrounded == false) {
            MyGameMgr.getInstance().showMessage("You must land to dismount.");
            return; 
        }
        vehicle.onDeactivate(this);
        vehicle = null;
        if(isPlayer()) {
            if(!instant && CameraMgr.instance.cameraModeId == CameraMgr.Mode.Ride) {
                CameraModeRide camMode = (CameraModeRide) CameraMgr.instance.cameraMode;
                camMode.rideViewAnimate();
                CameraMgr.instance.cameraModeId = CameraMgr.Mode.Third;
            }
            PlayerInterface.instance.updateGuiIcons(true);
        }
    }
		
    public bool canRideHere()
    {	
        // Swimming is the only condition checked here that forbids riding.
        if(isSwimming) {
            return false;
        } 
        return true;
    }
	
    public void onGameMessage(string s)
    {
        // Messages are shown only when this actor is the one the player currently controls; others
        // drop them.
        if(PlayerInterface.instance.currentActor == this) {
            MyGameMgr.getInstance().showMessage(s);
        }
    }	

    /// <summary>
    /// Decided from the model name: any modelId containing the exact text "Female" is female,
    /// everything else male. modelId must be non-null, so a model must be loaded.
    /// </summary>
    public bool isMale() {
        if(modelId.Contains("Female")==true) return false;
        return true;
    }

    public bool isTroll()
    {
        // Case-sensitive match on the lowercase text "troll" in the model name; a model must be
        // loaded.
        if(modelId.Contains("troll")==true) return true;
        return false;
    }

    public ActorStateMgr getStateMgr() {
        return stateMgr;
    }

    public float getMoveY() {
        return moveY;
    }

    public bool isDead {
        get {
            if(currentHealth <= 0) return true;
            return false;
        }
    }

    /// <summary>
    /// True only for the actor PlayerInterface controls right now, so camera, message and layer
    /// choices across this class follow whoever holds control at the time of the call.
    /// </summary>
    public bool isPlayer() 
    {
        if(PlayerInterface.instance.currentActor == this) return true;
        return false;
    }

    public void climb()
    {
        // Needs a climb target that carries a ClimbableLedge; a riding actor gets a message, a
        // dead one is ignored, otherwise the ledge takes over through startClimbing.
        if(objClimbTarget != null) {
            ClimbableLedge ledge = objClimbTarget.GetComponent<ClimbableLedge>();
            if(ledge != null) {
                if(isRiding) {
                    MyGameMgr.getInstance().showMessage("You must first dismount.");
                    return;
                }
                if(isDead) {
                    return;
                }
                ledge.startClimbing(this);
            }
        }
    }
	
    public void jumpOver()
    {
        gameModel.animatorGameModel.runAction(AnimatorGameModel.ActionID.JumpOver);
        // The animation action is started first and the coroutine then drives the actual lift over
        // the next frames.
        StartCoroutine(doJumpOver());
    }

    IEnumerator doJumpOver()
    {
        yield return null; //do a frame so that the controller doesn't get turned off on the same frame - the input
        yield return null;
        // Climbing for one frame stops doMovement from adding gravity while moveY = 4 lifts the
        // actor, and it also narrows the controller radius to 0.1 for that frame.
        isClimbing = true;
        moveY = 4;
        yield return null;
        isClimbing = false;
    }	
	
    public void dodge()
    {
        // The coroutine, with its mana cost and step change, runs only if the animator accepted
        // the Dodge action.
        if(gameModel.animatorGameModel.runAction(AnimatorGameModel.ActionID.Dodge)) {
            StartCoroutine(doDodge());
        }
    }

    IEnumerator doDodge()
    {
        // Costs mana equal to the actor's level (a level 7 actor pays 7), with no floating message
        // because applyManaChange defaults to none.
        gameModel.playSound(SoundPoolCombatSource.EventId.EXERT, 15);
        applyManaChange(-level, null);
        bool done = false;
        float duration = 1;
        float timeElapsed = 0;
        while(!done)
        {
            float t = timeElapsed/duration;
            if(t > 1) {
                t = 1;
                done = true;
            }
            // For about one second the controller's stepOffset is held at 1, letting it step up
            // higher edges during the dodge; afterwards it is set to 0.35 and stealth is broken.
            getCharacterController().stepOffset = 1;
            timeElapsed += Time.deltaTime;
            yield return null;
        }
        getCharacterController().stepOffset = .35F;
        forceBreakStealth();
    }
	
    public void forceBreakStealth()
    {
        // Instead of changing sneak here, every active effect whose icon is "Stealth" is flagged
        // for removal by the effect manager.
        if(isSneaking == false) return;
        foreach(GameEffect gameEffect in gameEffectMgr.listGameEffects) {
            if(gameEffect.iconName == "Stealth") {
                gameEffect.remove = true;				
            }
        }
    }
	
    public void equipItem(ItemInstance item)
    {
        if(item == null)
            return;

        Inventory.EquipSlot slot = item.def.slot;
        // Items whose slot is NONE are ignored. For the rest canEquip decides; a failing player
        // sees the item's required attribute and value, while an NPC fails silently.
        if(slot != Inventory.EquipSlot.NONE) {
            if(item.canEquip(this) == true) {
                inventory.equip(item, slot);
            }else{
                if(isPlayer()) {
                    MyGameMgr.getInstance().showMessage("Requires base "+item.def.attReqId+" "+item.def.attReqValue);
                }
                return;
            }						
        }
    }
	
    public void unequipItem(ItemInstance item)
    {
        // item must not be null, as its def is read straight away.
        print("unequip item: "+item.def.name);
        Inventory.EquipSlot slot = item.def.slot;
        if(slot != Inventory.EquipSlot.NONE) {
            inventory.unequip(slot);
        }
    }
	
    protected void onTargetChanged(GameActor previousTarget)
    {
        // Listeners receive this actor and the previous target; the new one is read from
        // actorTarget.
        foreach(ActorListener actorListener in listeners) {
            actorListener.onActorTargetChanged(this, previousTarget);
        }
    }

    /// <summary>
    /// Scratch vector shared by getLookRotation, updateMoveDir, turnTowardsPosition and
    /// checkInterrupt; each writes it before reading it.
    /// </summary>
    Vector3 diff;
    public Quaternion getLookRotation(GameActor actor) 
    {
        // Height difference is dropped so the resulting rotation only turns about the vertical
        // axis.
        diff = actor.myTransform.position - myTransform.position;
        diff.y = 0;
        return Quaternion.LookRotation(diff.normalized);
    }

    public void applyForce(Vector3 forceDir, float forcePower)
    {
        // Pushes add up: power and direction both accumulate. Example: two pushes along (1,0,0) at
        // power 5 give direction (2,0,0) and power 10, so the first frame adds (20,0,0) to
        // moveDir.
        timeForceStart = Time.time;
        this.forcePower += forcePower;
        vForceDir += forceDir;
    }

    protected void updateAppliedForce()
    {
        // Each call adds power times direction to moveDir and then removes friction times
        // deltaTime from the power; at zero the direction is cleared too. Example: power 10 at 60
        // fps loses about 0.33 per frame and runs out after 30 frames.
        if(forcePower <= 0) return;
        moveDir += (forcePower*vForceDir);
        forcePower -= (friction*Time.deltaTime);
        if(forcePower <= 0) {
            forcePower = 0;
            vForceDir = Vector3.zero;
        }
    }

	
    public void updateLookDir() 
    { 
        // Turn speed is scaled by the animator's turn-speed parameter and its playback speed, so
        // an animator at speed 0 cannot turn the actor. The player turns at 10 times deltaTime on
        // foot, 3 times while riding and not at all in first-person camera; NPCs always use 10.
        if(moveDir != Vector3.zero) {
            if(isPlayer()) {
                if(CameraMgr.instance.cameraModeId != CameraMgr.Mode.First) {
                    if(isRiding) {
                        myTransform.rotation = Quaternion.Slerp(myTransform.rotation, Quaternion.LookRotation(moveDir, Vector3.up), Time.deltaTime * 3 * gameModel.animator.GetFloat(AnimatorGameModel.PARAM_TURN_SPEED) * gameModel.animator.speed);
                    }else {
                        myTransform.rotation = Quaternion.Slerp(myTransform.rotation, Quaternion.LookRotation(moveDir, Vector3.up), Time.deltaTime*10 * gameModel.animator.GetFloat(AnimatorGameModel.PARAM_TURN_SPEED) * gameModel.animator.speed );
                    }
                }
            }else{
                myTransform.rotation = Quaternion.Slerp(myTransform.rotation, Quaternion.LookRotation(moveDir, Vector3.up), Time.deltaTime*10 * gameModel.animator.GetFloat(AnimatorGameModel.PARAM_TURN_SPEED) * gameModel.animator.speed);
            }
        }
    }

    protected float h;
    int layerHit;
    protected Vector3 v3Scratch;

    public void placeMyselfOnGround()
    {
        for(int iterCount=0; iterCount<10; iterCount++) {
            // When a world height is found and the actor is below it, it is lifted to 0.1 above
            // that height.
            if(MyGameMgr.getInstance().getWorldHeight(iterCount, myTransform.position, 20, MyGameMgr.layerMaskWorld, out h, out layerHit) == true) {
                if(myTransform.position.y < (h+.1f)) {
                    myTransform.position = new Vector3(myTransform.position.x, (h+.1f), myTransform.position.z);
                    print("Below ground height!!!!!!!!!!!!!!!!!");
                }
            }
            break;
        }
        // The capsule is recentred at half its height and vertical speed cleared, so the next
        // doMovement starts from rest.
        controller.center = new Vector3(0, controller.height*.5f, 0);
        moveY = 0;
    }
	
    public void turnTowardsTargetPos()
    {
        if(actorTarget != null) {
            v3Scratch = actorTarget.myTransform.position - myTransform.position;
            v3Scratch.y = 0;
            // Partial turn each call at 3 times deltaTime, so it must be called every frame to
            // finish turning.
            myTransform.rotation = Quaternion.Slerp(myTransform.rotation, Quaternion.LookRotation(v3Scratch.normalized), Time.deltaTime*3);
        }
    }

    public void faceTargetPos()
    {
        // Turns over at most 0.3 seconds in a coroutine; calling it again starts another coroutine
        // alongside any running one.
        StartCoroutine(doFaceTarget(.3f));
    }
    protected IEnumerator doFaceTarget(float len)
    {
        float timeElapsed = 0;
        bool done = false;
        while(!done)
        {
            timeElapsed += Time.deltaTime;
            // t grows from 0 to 1 over len seconds and is applied to the current rotation each
            // frame, so the turn speeds up as it goes. The loop ends at t = 1, when within 1
            // degree of the target direction, or as soon as the target is gone.
            float t = timeElapsed/len;
            if(t >= 1) {
                t = 1;
                done = true;
            }
            if(actorTarget != null) {
                Vector3 lookDir = actorTarget.myTransform.position - myTransform.position;
                lookDir.y = 0;

                myTransform.rotation = Quaternion.Slerp(myTransform.rotation, Quaternion.LookRotation(lookDir.normalized), t);
                if(Quaternion.Angle(myTransform.rotation, Quaternion.LookRotation(lookDir.normalized))<1) {
                    done = true;
                }
            }else{
                done = true;
            }
            yield return null;
        }
    }

    public void facePos(Vector3 pos)
    {
        StartCoroutine(doFacePos(pos, .3f));
    }
    protected IEnumerator doFacePos(Vector3 pos, float len)
    {
        float timeElapsed = 0;
        bool done = false;
        while(!done)
        {
            timeElapsed += Time.deltaTime;
            // Same timing as doFaceTarget but toward a fixed point. Example: with len 0.3 at 60
            // fps the first frame uses t of about 0.056 and t reaches 1 after about 18 frames.
            float t = timeElapsed/len;
            if(t >= 1) {
                t = 1;
                done = true;
            }
            Vector3 lookDir = pos - myTransform.position;
            lookDir.y = 0;
            myTransform.rotation = Quaternion.Slerp(myTransform.rotation, Quaternion.LookRotation(lookDir.normalized), t);
            if(Quaternion.Angle(myTransform.rotation, Quaternion.LookRotation(lookDir.normalized))<1) {
                done = true;
            }
            yield return null;
        }
    }


    /// <summary>
    /// Reads element 0 of the newest-first list; 9999 is returned when no hit was ever recorded, so
    /// threshold checks such as hasTimeElapsedSince... pass for an actor never hit.
    /// </summary>
    public float timeSinceHit() 
    {
        if(listTimeHit.Count > 0) {
            return Time.time - listTimeHit[0];
        }
        return 9999;
    }
    public float timeSinceInterrupt() 
    {
        if(listTimeInterrupt.Count > 0) {
            return Time.time - listTimeInterrupt[0];
        }
        return 9999;
    }
	
    /// <summary>
    /// True when at least t seconds have passed since the latest interrupt, or when there has never
    /// been one.
    /// </summary>
    public bool hasTimeElapsedSinceInterrupt(float t)
    {
        if(timeSinceInterrupt() >= t) return true;
        return false;
    }
	
    public bool isInCombat() 
    {
        // Only hits received and attacks made count; parries, blocks and interrupts do not.
        // Example: last hit 5 seconds ago means in combat, 8 seconds ago with no newer attack
        // means out of combat.
        if(listTimeHit.Count > 0 && listTimeHit[0] > (Time.time-timeCombatFlag)) {
            return true;
        }
        if(listTimeAttack.Count > 0 && listTimeAttack[0] > (Time.time-timeCombatFlag)) {
            return true;
        }
        return false;
    }
	
    public float getTimeSinceLastAttack() 
    {
        if(listTimeAttack.Count > 0) {
            return Time.time - listTimeAttack[0];
        }
        return 9999;
    }
	
    public bool hasTimeElapsedSinceAttack(float t)
    {
        if(getTimeSinceLastAttack() >= t) return true;
        return false;
    }
	
    public void recordAttackTime()
    {
        // Insert at index 0 keeps the newest attack first for getTimeSinceLastAttack and
        // isInCombat.
        listTimeAttack.Insert(0, Time.time);
    }
    public void recordHitTime()
    {
        // Same newest-first rule as the other record methods; the log shows how many hits this
        // actor has taken in total.
        listTimeHit.Insert(0, Time.time);
        LogMgr.log(MyGameMgr.LOG_COMBAT, gameObject.name + " times Hit: "+listTimeHit.Count);
    }

    public void recordInterruptTime()
    {
        listTimeInterrupt.Insert(0, Time.time);
    }
	
    public void recordParryTime()
    {
        listTimeParry.Insert(0, Time.time);
    }
	
    public void recordBlockTime()
    {
        listTimeBlock.Insert(0, Time.time);
    }
	
    public void recordCriticalHitTime()
    {
        listTimeCriticalHit.Insert(0, Time.time);
    }

    public float getTimeSinceLastParry() 
    {
        if(listTimeParry.Count > 0) {
            return Time.time - listTimeParry[0];
        }
        return 9999;
    }
    public bool hasTimeElapsedSinceParry(float t)
    {
        if(getTimeSinceLastParry() >= t) return true;
        return false;
    }
	
    public float getTimeSinceLastBlock() 
    {
        if(listTimeBlock.Count > 0) {
            return Time.time - listTimeBlock[0];
        }
        return 9999;
    }
    public bool hasTimeElapsedSinceBlock(float t)
    {
        if(getTimeSinceLastBlock() >= t) return true;
        return false;
    }
	
    public float getTimeSinceLastCriticalHit() 
    {
        if(listTimeCriticalHit.Count > 0) {
            return Time.time - listTimeCriticalHit[0];
        }
        return 9999;
    }
    public bool hasTimeElapsedSinceCriticalHit(float t)
    {
        if(getTimeSinceLastCriticalHit() >= t) return true;
        return false;
    }
	
	
    public bool hasTimeElapsedSinceDefend(float t)
    {
        // Both parry and block must be at least t seconds old; a recent block alone makes this
        // false.
        if(hasTimeElapsedSinceParry(t) && hasTimeElapsedSinceBlock(t)) return true;
        return false;
    }

    public int getCurrentBreath()
    {
        return breath;
    }
	
    protected void applyBreathChange(int n) 
    {
        // Breath is capped at 100. Reaching 0 or below pins it at 0 and costs 10% of maximum
        // health on every such call. Example: maximum health 300 loses 30 each time.
        breath += n;
        if(breath>100) breath = 100;
        else if(breath <= 0) {
            breath = 0;
            applyHealthChange((int)(- .1f * getMaxHealth()), null);
        }
    }

    protected void regenHealth( float percent) 
    {
        // Amount is percent of maximum health scaled by the regen bonus factor and floored at 1.
        // Example: maximum 300, percent 0.05 and factor 1.2 give (int)15 then (int)18; no floating
        // message is shown.
        int amt = (int)(getMaxHealth()*percent);
        amt = (int)((float)amt*attributeMgr.getAttributeValueAsPercentFactor(Attribute.AttributeId.HEALTH_REGEN_BONUS));
        if(amt<1) amt = 1;
        applyHealthChange(amt, null, false);
    }

    protected void regenMana( float percent) 
    {
        // Same calculation as regenHealth on maximum mana with the mana regen bonus; the minimum
        // gain is 1 point.
        int amt = (int)(getMaxMana()*percent);
        amt = (int)((float)amt*attributeMgr.getAttributeValueAsPercentFactor(Attribute.AttributeId.MANA_REGEN_BONUS));
        if(amt<1) amt = 1;
        applyManaChange(amt, null, false);
    }
	
    public void addPercentXP(int amountXp)
    {
        // amountXp is a percentage of the XP span between the current and next level thresholds.
        // Example: thresholds 1000 and 1500 with 20 give (int)(0.2 * 500) = 100 XP.
        if(level == MAX_LEVEL) return;
        
        float percent = (float)amountXp/100.0f;

        float curLevelXp = MyGameMgr.getXpForLevel(level);
        float nextLevelXp = MyGameMgr.getXpForLevel(level+1);

        addXP((int)(percent*(nextLevelXp-curLevelXp)));
    }

    public void addXP(int amountXp)
    {
        // No XP at the cap or while dead. xp is a running total compared with the next level's
        // threshold, and the loop can raise several levels in one call when a gain spans more than
        // one threshold.
        if(level == MAX_LEVEL) return;
        if(isDead) return;

        int scratchInt = amountXp;

        Debug.Log("****TotalXP: "+scratchInt);
        xp += scratchInt;
        Debug.Log("xp: "+xp+", Next Level: "+MyGameMgr.getXpForLevel(level+1));
			
        GamePanel.instance.showStatusMsg(this, "+"+scratchInt+" XP", Color.cyan);
			
        while(xp >= MyGameMgr.getXpForLevel(level+1)) {
            onLevelUp();
        }
    }

    protected void onLevelUp()
    {
        // Each level adds one attribute point and one talent point and refills health to the new
        // maximum, which has already risen by 20 because level was incremented first.
        level++;
        attMgr.attributePointsToSpend++;
        talentMgr.talentPointsToSpend++;
        MyGameMgr.getInstance().showMessageWithFade("Level Up", 2);
        setCurrentHealth(getMaxHealth());
        // The particle is taken from the pool, placed at the capsule centre, parented to the actor
        // so it follows it, and then handed back to the pool with the given delay arguments.
        GameObject obj = ObjectPoolMgr.instance.retrieveAutoObject("particles/LevelUp");
        obj.transform.position = myTransform.position+getCharacterController().center;
        obj.transform.parent = myTransform;
        ObjectPoolMgr.instance.returnObjectSaveParent(obj, 4, 2);
			
        if(isPlayer()) {
            GameEventLog.instance.onGameEvent("You are now level "+level, MyGameMgr.getInstance().iconTexXP);
        }
    }
	

    public GameActorPlayer asPlayer()
    {
        // Direct cast, so it throws InvalidCastException when this actor is not a GameActorPlayer;
        // asNpc behaves the same for GameActorNpc.
        return (GameActorPlayer) this;
    }

    public GameActorNpc asNpc()
    {
        return (GameActorNpc) this;
    }

    public override void onGameTick()
    {
        // Dead actors skip everything, including effects and enchantment expiry. Out of combat
        // both mana and health regenerate by 5% of their maximum per tick; in combat only mana
        // does, at 2%.
        if(isDead) return;
        gameEffectMgr.onGameTick();
        if(isInCombat() == false) {
            regenMana(.05f);
            regenHealth(.05f);
        }else{
            regenMana(.02f);
        }
        inventory.checkForExpiredEnchantments();
    }
    
    float scratchModFactor;
    
    int scratchInt;

    #region Talent

    /// <summary>
    /// The single pending activation; non-null means a talent is being prepared.
    /// onReleaseTalentActivation and clearTalentActivation both reset it to null.
    /// </summary>
    protected TalentActivation talentActivation;
    public void prepareTalentActivation(TalentLevel tl)
    {
        prepareTalentActivation(tl, null);
    }

    public void prepareTalentActivation(TalentLevel tl, string itemId)
    {
        // Passive talents are never activated here.
        if(tl.talentDef.isPassive()) return;

        // A talent that needs a weapon puts a sheathed-weapon actor into combat-ready state for 7
        // seconds before requirements are checked.
        if(tl.talentDef.requiresWeaponInHand() && !gameModel.weaponInHand) {
            timeInCombat = Time.time + 7f;
            isCombatReady = true;
        }

        if(tl.talentDef.verifyEffectRequirements(this, true) == false) {
            Debug.Log("Activate Talent failed");
            return;
        }

        // A pending activation younger than 3 seconds blocks new requests; an older one is
        // replaced without being cleared.
        if(talentActivation != null && Time.time-talentActivation.timeCreated < 3f) {
            return;
        }
        Debug.Log("Activate Talent ID: "+tl.talentDef.id);        
        // The talent with id "rested" skips readiness and cost checks. Without an itemId the
        // talent's own cooldown, mana and health costs are checked, with player-only feedback.
        if(tl.talentDef.id == "rested") {
        }else if(itemId == null) {
            TalentInstance ti = talentMgr.getTalentInstance(tl.talentDef.id);
            if(ti.isReady() == false) {
                MyGameMgr.getInstance().showMessage("Not Ready");
                return;
            }
            
            if(tl.getManaCost() > currentMana) {
                if(isPlayer()) {
                    MyGameMgr.getInstance().showMessage("You need more energy.");
                    SoundPoolMgr.instance.getSoundPoolCombatSource(gameModel.combatSourcePoolId).playPoolClip(this.gameObject, SoundPoolCombatSource.EventId.EXERT);
                }
                return;
            }
            if(tl.getHealthCost() > currentHealth) {
                if(isPlayer()) {
                    MyGameMgr.getInstance().showMessage("You need more health.");
                    SoundPoolMgr.instance.getSoundPoolCombatSource(gameModel.combatSourcePoolId).playPoolClip(this.gameObject, SoundPoolCombatSource.EventId.EXERT);
                }
                return;
            }
        }else{
            // Item-driven activations check only the item's readiness; a weapon that is not ready
            // fails without a message, and an item that is not found passes this check.
            ItemInstance item = inventory.findItembyId(itemId);
            if(item != null && item.isReady() == false) {
                if(item.def.isWeapon() == false) {
                    MyGameMgr.getInstance().showMessage("Not Ready");
                }
                return;
            }
        }
        
        talentActivation = new TalentActivation(this, tl);
        talentActivation.itemId = itemId;
        // onPrepare decides whether the activation is kept. Instant talents are released at once;
        // others turn toward the target while waiting for release.
        if(talentActivation.onPrepare() == true) {
            if(tl.talentDef.isInstant() == true) {
                onReleaseTalentActivation();
            }else{
                faceTargetPos();
            }
        }else{
            talentActivation = null;
        }
    }

    public void onReleaseTalentActivation()
    {
        // The player's action wheel is readied even when no activation is pending.
        if(isPlayer()) {
            PlayerInterface.instance.readyActionWheel();
        }
        if(talentActivation != null) {
            // Requirements are checked again at release, and costs are paid through payCosts. Only
            // if both succeed does the effect fire and the talent's or item's cooldown reset.
            // Whatever the outcome the activation is dropped and the combat timer set 7 seconds
            // ahead.
            if(talentActivation.tl.talentDef.verifyEffectRequirements(this, true)==false) {
                Debug.Log("Activate Talent failed");
                
            }else if(talentActivation.payCosts()) { 
                faceTargetPos();

                talentActivation.onRelease();
                if(talentActivation.itemId != null) {
                    ItemInstance ii = inventory.findItembyId(talentActivation.itemId);
                    if(ii != null) ii.reset();
                }else {
                    TalentInstance ti = talentMgr.getTalentInstance(talentActivation.tl.talentDef.id);
                    ti.reset();
                }
            }
            talentActivation = null;
            timeInCombat = Time.time + 7f;
        }
    }
	
    public void clearTalentActivation()
    {
        // Preparation particles stop emitting and are destroyed after 0.5 seconds; then the
        // activation is dropped without paying any cost.
        if(talentActivation != null && talentActivation.listParticlesPrepare != null) {
            foreach(GameObject obj in talentActivation.listParticlesPrepare) {
                GameUtil.disableAllParticleEffects(obj);
                GameObject.Destroy(obj, 0.5f);
            }
            talentActivation.listParticlesPrepare.Clear();
        }
        talentActivation = null;
    }

    public bool isActivatingTalent()
    {
        if(talentActivation != null) return true;
        return false;
    }

    #endregion

    public List<GameActor> getEnemyActorsInArea(Vector3 pos, float radius) 
    {
        List<GameActor> tmpList = new List<GameActor>();
        Collider[] hitArray = Physics.OverlapSphere(pos, radius, MyGameMgr.layerMaskActor);
        foreach(Collider hit in hitArray) {
            // Colliders are mapped to the GameActor on their root transform, and the Contains
            // check keeps an actor with several colliders in the list only once.
            GameActor enemyActor = hit.transform.root.GetComponent<GameActor>();
            if(enemyActor != null && isEnemy(enemyActor) && !tmpList.Contains(enemyActor)) {
                tmpList.Add(enemyActor);
            }
        }
        return tmpList;
    }
	
    public void updateMoveDir(Vector3 pos)
    {
        // Flat unit direction toward pos; when pos equals the actor's position Normalize leaves a
        // zero vector, so the actor stands still.
        diff = pos - myTransform.position;
        moveDir = diff;
        moveDir.y = 0;
        moveDir.Normalize();
    }

    public void turnTowardsPosition(Vector3 pos)
    {
        diff = pos - myTransform.position;
        diff.y = 0;
        // Partial turn at 5 times deltaTime, so it needs repeated calls to finish.
        myTransform.rotation = Quaternion.Slerp(myTransform.rotation, Quaternion.LookRotation(diff.normalized, Vector3.up), Time.deltaTime*5);
    }
	
    public bool isSlidingSlope { get; set; }
    public Vector3 climbNormal { get; set; }
    public bool canClimbHere { get; set; }
    
    
    

    public void doMovement()
    {
        // Stored before the zeroing below, so lastMoveDir keeps the intended direction even while
        // stunned or frozen.
        lastMoveDir = moveDir;
        if(isStunned() || isKnockedDown() || isFrozen()) {
            moveDir.x = 0;
            moveDir.z = 0;
        }
        updateLookDir();
        updateAppliedForce();

        // Apply gravity
        if(!isClimbing) {
            moveY += gravity * Time.deltaTime;
        }

        // Ground handling applies only on foot: climbing, swimming and flying actors are treated
        // as airborne here.
        if(controller.isGrounded == true && !isClimbing && !isSwimming && !isFlying) {
            timeLastGrounded = Time.time;
            // Landing check runs only on the first grounded frame and only for the player, when
            // falling faster than 5. Above 8, outside cut scenes, the camera also shakes and fall
            // damage applies. Example: moveY -12 shakes with strength 1.2.
            if(!groundedLastFrame && moveY < -5 && isPlayer()) {
                CameraMgr.instance.cameraMode.onLanded(-moveY);
                if(moveY < -8f && !CutScene.cutSceneIsRunning) {
                    CameraMgr.instance.shakeCamera(myTransform.position, -.1f*moveY, .25f);
                    calcFallDamage();
                }
            }
            // Vertical speed is reset to -3 on every grounded frame, so it never builds up while
            // standing.
            moveY = -3;                    
            groundedLastFrame = true;
        }else{
            groundedLastFrame = false;
            // Below -50 the player is moved to the first SafeSpot found if one exists; an NPC
            // instead takes fall damage on every frame it stays below that speed.
            if(moveY < -50f) {
                if(isPlayer()) {
                    //if you fall off the world you jump back to a safe spot
                    SafeSpot safeSpot = FindObjectOfType(typeof(SafeSpot)) as SafeSpot;
                    if(safeSpot != null) {
                        myTransform.position = safeSpot.transform.position;
                        moveY = -3;
                    }
                }else {
                    calcFallDamage();
                }
            }
        }
    }

    protected void calcFallDamage()
    {
        // Damage is the fall speed squared divided by 3 in integer maths. Example: moveY -12.7
        // truncates to 12, then 144, then 48.
        int damage = (int) -moveY;
        damage *= damage;
        damage /= 3;
        // Below level 5 damage is capped at half current health, so a single fall leaves at least
        // 1 health at those levels.
        if(level < 5) {
            damage = Mathf.Min(damage, currentHealth/2);
        }

        if(damage <= 0) return;
        print("fall damage: "+damage);

        applyHealthChange(-damage, null);
        if(!isDead) {
            SoundPoolMgr.instance.getSoundPoolCombatSource(gameModel.combatSourcePoolId).playPoolClip(this.gameObject, SoundPoolCombatSource.EventId.PAIN);
        }
    }


    public bool tryParry(GameActor srcActor, ItemInstance itemInstance)
    {
        // Every gate must pass: alive, attacker in view, attacker using a non-natural melee
        // weapon, defender not stunned, knocked down or frozen, holding a drawn non-natural melee
        // weapon in primary, animator in action-ready state and gameModel.isAttackReleased() true.
        if(isDead) return false;
        if(isInView(srcActor) == false) return false;
        if(itemInstance.def.isMeleeWeapon() == false) return false;
        if(itemInstance.def.isNatural() == true) return false;
        if(isStunned()) return false;
        if(isKnockedDown()) return false;
        if(isFrozen()) return false;
        if(hasMeleeWeaponEquipped() == false) return false;
        if(hasNaturalWeaponEquipped() == true) return false;
        if(gameModel.weaponInHand == false) return false;
        if(gameModel.animatorGameModel.isActionReadyState() == false) return false;
        if(gameModel.isAttackReleased() == false) {
            return false;
        }
        int chance = attMgr.getAttributeValueInt(Attribute.AttributeId.PARRY_CHANCE);
        Debug.Log(gameObject.name+" parry chance: "+chance);
        // Random.Range(0, 100) yields 0 to 99 and the parry fails only above the chance, so
        // PARRY_CHANCE 30 succeeds on 31 of 100 rolls.
        if(UnityEngine.Random.Range(0, 100) > chance) return false;
        return true;
    }

    public bool tryBlock(GameActor srcActor, ItemInstance itemInstance)
    {
        // Like tryParry but independent of the attacker's weapon type and needing a shield in the
        // secondary slot; BLOCK_CHANCE 30 likewise succeeds on 31 of 100 rolls.
        if(isDead) return false;
        if(isInView(srcActor) == false) return false;
        if(isStunned()) return false;
        if(isKnockedDown()) return false;
        if(isFrozen()) return false;
        if(hasShieldEquipped() == false) return false;
        if(gameModel.animatorGameModel.isActionReadyState() == false) return false;
        if(gameModel.isAttackReleased() == false) {
            return false;
        }
        int chance = attMgr.getAttributeValueInt(Attribute.AttributeId.BLOCK_CHANCE);
        Debug.Log(gameObject.name+" block chance: "+chance);
        if(UnityEngine.Random.Range(0, 100) > chance) return false;
        return true;
    }

    #region Events

    public void onAttackStart(Inventory.EquipSlot slot)
    {		
        // canAttack is checked before the item. The combat event goes first to active effects,
        // then to the ItemModel on the item's equip prefab; ranged weapons also start turning
        // toward the target.
        ItemInstance itemInstance = inventory.getEquippedItem(slot);
        if(canAttack() == false) {
            print("Cant attack");
            return;
        }
        if(itemInstance == null) {
            print("No itemInstance for AttackStart");
            return;
        }
        CombatEvent combatEvent = new CombatEvent(this, itemInstance);
        gameEffectMgr.onAttackStart(combatEvent);
        ItemModel itemModel = gameModel.getItemInstancePrefab(itemInstance).GetComponent<ItemModel>();
        itemModel.onAttackStart(combatEvent);
		
        if(itemInstance.def.isRangedWeapon()) {
            faceTargetPos();
        }
    }
	
    public void onAttackRelease(Inventory.EquipSlot slot)
    {
        ItemInstance itemInstance = inventory.getEquippedItem(slot);
        if(itemInstance == null) {
            print("No itemInstance for AttackRelease");
            return;
        }
        // Nothing happens unless the item model holds an evt. The attack time is recorded whenever
        // it does, but only items with positive power send the event to the current target, which
        // may be null.
        ItemModel itemModel = gameModel.getItemModel(itemInstance);
        if(itemModel.evt != null) {
            itemModel.onAttackRelease();
            recordAttackTime();
            if(itemInstance.def.power > 0) {
                GameEventMgr.onAttackRelease(itemModel.evt, actorTarget);
            }
        }
    }
	
    public void onAttackAreaRelease(Inventory.EquipSlot slot, float dot, List<GameActor> actorsAreaHit)
    {
        ItemInstance itemInstance = inventory.getEquippedItem(slot);
        if(itemInstance == null) {
            print("No itemInstance for AttackRelease");
            return;
        }
        ItemModel itemModel = gameModel.getItemModel(itemInstance);
        if(itemModel.evt != null) {
            itemModel.onAttackRelease();
            recordAttackTime();

            // Everything within 2 m of the attacker is hit. actorsAreaHit belongs to the caller
            // and is filled here, so an actor already in it is skipped on later calls with the
            // same list.
            Collider[] hitArray = Physics.OverlapSphere(myTransform.position, 2.0f, MyGameMgr.layerMaskActor);
            for(int iterHits=0; iterHits<hitArray.Length; iterHits++) {
                GameActor targetActor = hitArray[iterHits].gameObject.GetComponent<GameActor>();
                if(targetActor != null && actorsAreaHit.Contains(targetActor) == false) {
                    actorsAreaHit.Add(targetActor);
                    GameEventMgr.onAttackRelease(itemModel.evt, targetActor);
                }
            }
        }
    }
    #endregion
	

	
    public void onReceiveAttackHit(CombatEvent evt)
    {
        // The hit time is recorded, sneak broken and the attacker registered before any damage, so
        // these happen even for a hit that kills.
        recordHitTime();
        isSneaking = false;
        notifyAttacker(evt.srcActor);
        
        int amt = evt.getTotalDamage();
        // Negative totals count as zero; zero damage still goes on to sounds, effects and the
        // interrupt roll.
        if(amt < 0) amt = 0;
        if(amt > 0) {
            applyHealthChange(-amt, evt.srcActor);
        }

        if(evt.combatResult == CombatEvent.CombatResult.Critical) {
            GamePanel.instance.showStatusMsg(this, CombatEvent.CombatResult.Critical.ToString(), Color.yellow);
        }

        // A killing hit records an interrupt and plays the target hit clip, then stops, so the
        // attacker keeps stealth and no interrupt roll happens.
        if(isDead) {
            recordInterruptTime();
            SoundPoolMgr.instance.getSoundPoolCombatTarget(gameModel.combatTargetPoolId).playPoolClip(this.gameObject, SoundPoolCombatTarget.EventId.HIT);
            return;
        }
		
        evt.srcActor.isSneaking = false;
		
        // Track wounds dealt
        if(stateMgr != null) {
            stateMgr.onHit(evt.srcActor, amt);
        }
		
        // An actor without a target turns on a living attacker; for the player this also locks
        // targeting.
        if(actorTarget == null && evt.srcActor.isDead == false) {
            actorTarget = evt.srcActor;
            if(isPlayer()) {
                PlayerInterface.instance.targetLock = true;
            }
        }
		
        gameModel.playSound(SoundPoolCombatTarget.EventId.HIT, 100);
        gameModel.createHitEffect(myTransform.position + controller.center + UnityEngine.Random.insideUnitSphere*.5f);
        // The attacker's position decides front or back hit animation in checkInterrupt.
        checkInterrupt(evt.srcActor.myTransform.position);
    }

    public void onParriedAttacker(CombatEvent evt)
    {
        // Defender side of a parry: turns toward the attacker, plays the Parry action and records
        // the parry for hasTimeElapsedSinceParry.
        SoundPoolMgr.instance.playClip(this.gameObject, MyGameMgr.getInstance().clipParry);
        facePos(evt.srcActor.myTransform.position);
        gameModel.animatorGameModel.runAction(AnimatorGameModel.ActionID.Parry, false, 0.1f);
        recordParryTime();		
        GamePanel.instance.showStatusMsg(this, CombatEvent.CombatResult.Parry, Color.cyan);
    }

    public void onDefenderParried(GameActor actorDefender)
    {
        // Attacker side of a parry: its current animation is interrupted and a pain sound plays.
        gameModel.animatorGameModel.runInterrupt();
        gameModel.playSound(SoundPoolCombatSource.EventId.PAIN, 50);
    }
	
    public void onBlockedAttacker(CombatEvent evt)
    {
        // Defender side of a block, mirroring onParriedAttacker with the block clip, Block action
        // and block timestamp.
        SoundPoolMgr.instance.playClip(this.gameObject, MyGameMgr.getInstance().clipBlock);
        facePos(evt.srcActor.myTransform.position);
        gameModel.animatorGameModel.runAction(AnimatorGameModel.ActionID.Block, false, 0.1f);

        recordBlockTime();
        GamePanel.instance.showStatusMsg(this, CombatEvent.CombatResult.Block, Color.cyan);
    }

    public void onDefenderBlocked(GameActor actorDefender)
    {
        gameModel.animatorGameModel.runInterrupt();
        gameModel.playSound(SoundPoolCombatSource.EventId.PAIN, 50);
    }
	
    public void checkInterrupt()
    {
        // Uses a point one unit ahead, so the interrupt plays as a hit from the front.
        checkInterrupt(myTransform.position+myTransform.forward);
    }
	
    public void checkInterrupt(Vector3 pos)
    {
        // Chance is 15 minus the INTELLECT value read from offset 10. Example: a value of 3 gives
        // a 12% chance, and values of 15 or more give none.
        if(hasBowEquipped()) {
            checkInterrupt(pos, 
                15 
                - attMgr.getAttributeValueIntFromOffset(Attribute.AttributeId.INTELLECT, 10));
        }else{
            checkInterrupt(pos, 
                15 
                - attMgr.getAttributeValueIntFromOffset(Attribute.AttributeId.INTELLECT, 10));
        }
    }
	
    public void checkInterrupt(Vector3 pos, int percentChance)
    {
        // Random.Range(0, 100) yields 0 to 99, so a chance of 12 interrupts on 12 of 100 rolls and
        // 0 or less never does.
        if(UnityEngine.Random.Range(0, 100) >= percentChance) {
            return;
        }
        diff = pos - myTransform.position;

        if(gameModel.canPlayHitAnim()) {
            // An interrupt cancels any talent being prepared, and that happens only if the model
            // can play a hit animation right now.
            clearTalentActivation();
					
            // Positive dot means the source is in front and plays Hit; from behind, HitForward
            // plays if the animator has that state, otherwise Hit.
            if(Vector3.Dot(diff.normalized, myTransform.forward) > 0) { 
                gameModel.animatorGameModel.runAction(AnimatorGameModel.ActionID.Hit, true);
            }else{
                if(gameModel.animator.HasState(0, Animator.StringToHash(AnimatorGameModel.ActionID.HitForward.ToString()))) {
                    gameModel.animatorGameModel.runAction(AnimatorGameModel.ActionID.HitForward, true);
                }else{
                    gameModel.animatorGameModel.runAction(AnimatorGameModel.ActionID.Hit, true);
                }
            }
        }
    }

    public bool canAttack()
    {
        if(isDead) return false;
        if(isStunned()) return false;
        if(isFrozen()) return false;
        if(isKnockedDown()) return false;
		
        return true;
    }

    public virtual void onDeath(GameActor actorThatKilledMe)
    {
        // Sneak, swimming, climbing and target are cleared before listeners hear of the death;
        // clearing a non-null target itself notifies listeners of a target change first.
        isSneaking = false;
        isSwimming = false;
        isClimbing = false;
        actorTarget = null;
        gameModel.playSound(SoundPoolCombatSource.EventId.DIE);
        gameModel.animatorGameModel.resetAnimationState();
		
        foreach(ActorListener listener in listeners) {
            listener.onDeath(this);
        }
    }

    public void equipMelee()
    {
        // Equips the strongest SECONDARY item, then the strongest PRIMARY one, each through
        // equipItem and so still subject to canEquip. The comparison is strict, so ties keep the
        // first item found.
        List<ItemInstance> list = inventory.getAllItems();
        ItemInstance item = null;
        float highScore = -9999;

        foreach(ItemInstance tmpItem in list) {
            if(tmpItem.def.slot == Inventory.EquipSlot.SECONDARY) {
                if(tmpItem.def.power > highScore) {
                    item = tmpItem;
                    highScore = tmpItem.def.power;
                }
            }
        }

        if(item != null) {
            equipItem(item);
        }

        item = null;
        highScore = -9999;

        foreach(ItemInstance tmpItem in list) {
            if(tmpItem.def.slot == Inventory.EquipSlot.PRIMARY) {
                if(tmpItem.def.power > highScore) {
                    item = tmpItem;
                    highScore = tmpItem.def.power;
                }
            }
        }

        if(item != null) {
            equipItem(item);
        }
    }
		

    public void equipRanged()
    {
        // A melee primary and a shield are removed before the strongest ranged item is equipped;
        // if no ranged item exists the actor ends up with those slots empty.
        if(hasMeleeWeaponEquipped()) {
            inventory.unequip(Inventory.EquipSlot.PRIMARY);
        }

        if(hasShieldEquipped()) {
            inventory.unequip(Inventory.EquipSlot.SHIELD);
        }

        List<ItemInstance> list = inventory.getAllItems();
        ItemInstance item = null;
        float highScore = -9999;

        foreach(ItemInstance tmpItem in list) {
            if(tmpItem.def.isRangedWeapon()) {
                if(tmpItem.def.power > highScore) {
                    item = tmpItem;
                    highScore = tmpItem.def.power;
                }
            }
        }

        if(item != null) {
            equipItem(item);
        }
    }
	
    public int getMaxHealth()
    {
        // 20 per level plus 20 times the ENDURANCE value from offset 10 plus a flat bonus.
        // Example: level 5, offset value 2 and bonus 15 give 100 + 40 + 15 = 155.
        return 20*level + 20*attMgr.getAttributeValueIntFromOffset(Attribute.AttributeId.ENDURANCE, 10) + attMgr.getAttributeValueInt(Attribute.AttributeId.MAX_HEALTH_BONUS);
    }

    public int getMaxMana()
    {
        // Same formula as getMaxHealth with SPIRIT and the mana bonus.
        return 20*level + 20*attMgr.getAttributeValueIntFromOffset(Attribute.AttributeId.SPIRIT, 10) + attMgr.getAttributeValueInt(Attribute.AttributeId.MAX_MANA_BONUS);
    }

    public int getMaxWeight()
    {
        // Example: STRENGTH 12 gives 160 + 60 = 220 weight units.
        return 160 + attMgr.getAttributeValueInt(Attribute.AttributeId.STRENGTH)*5;
    }

    public bool isEnemy(GameActor tmpActor) 
    {
        // Unarmed actors are never enemies, even of a hostile faction or after attacking;
        // otherwise faction hostility or a place in listAttackers makes an enemy.
        if(tmpActor==null) return false;
        if(tmpActor==this) return false;
        if(tmpActor.isDead) return false;
        if(tmpActor.hasWeaponEquipped()==false) return false;
        if(FactionMgr.instance.isFactionHostile(primaryFaction, tmpActor.primaryFaction)) return true;
        if(isActorAttackingMe(tmpActor)) return true;
        return false;
    }

    public bool isAlly(GameActor tmpActor) 
    {
        if(tmpActor==null) return false;
        if(tmpActor==this) return false;
        if(tmpActor.isDead) return false;
        return false;
    }

    public bool isAllyOrMe(GameActor tmpActor) 
    {
        if(tmpActor==null) return false;
        if(tmpActor.isDead) return false;
        if(tmpActor == this) return true;
        return false;
    }

    /// <summary>
    /// Dead actors are never encumbered; otherwise total inventory weight must exceed getMaxWeight.
    /// </summary>
    public bool isEncumbered()
    {
        if(isDead) return false;
        if(inventory.getTotalWeight() > getMaxWeight()) return true;
        return false;
    }

    public bool isExhausted()
    {
        if(isDead) return false;
        if(currentMana <= 0) return true;
        return false;
    }

    public void setCurrentHealth(int val)
    {
        // The previous health is kept so onDeath fires only on the change from positive to zero;
        // setting 0 on an already dead actor does not repeat it. The killer is not passed through
        // this path.
        scratchInt = currentHealth;
        currentHealth = Mathf.Clamp(val, 0, getMaxHealth());
        if(currentHealth==0 && scratchInt > 0) {
            print(gameObject.name+" died");
            onDeath(null);
        }
    }

    public void setCurrentMana(int val)
    {
        // Clamped to 0 to getMaxMana() without any death or exhaustion event; isExhausted reads
        // the result.
        currentMana = val;
        if(currentMana <= 0) {
            currentMana = 0;
        }else if(currentMana > getMaxMana()) {
            currentMana = getMaxMana();
        }
    }

    public void applyHealthChange(int amt, GameActor srcActor)
    {
        applyHealthChange(amt, srcActor, true);
    }

    public void applyHealthChange(int amt, GameActor srcActor, bool showMessage)
    {
        // During a cut scene every health change, heal or damage, is ignored.
        if(CutScene.cutSceneIsRunning) return;
        if(isDead == false && showMessage) {
            // The healing figure shown is the amount capped at maximum health, not the actual
            // gain. Example: healing 50 at 280 of 300 shows +50 while health rises by 20.
            if(amt > 0) {
				scratchInt = amt;
                if(scratchInt > getMaxHealth()) {
                    scratchInt = getMaxHealth();
                }
                GamePanel.instance.showStatusMsg(this, "+"+scratchInt.ToString(), Color.green);
            }else{
                GamePanel.instance.showStatusMsgDamage(this, amt);
            }
        }

        // Only damage from another actor that is the player is added to the player total,
        // registers the player as an attacker while this actor is alive, and is reported to the
        // state manager.
        if(srcActor != null && amt < 0) {
            if(srcActor == this) {
            }else if(srcActor.isPlayer()) {
                addPlayerDamage(-amt);
				if(!isDead) {
                	notifyAttacker(srcActor);
				}
                // Track wounds dealt
                if(stateMgr != null) {
                    stateMgr.onHit(srcActor, amt);
                }
            }
        }
        
        // Clamping and death detection are left to setCurrentHealth.
        setCurrentHealth(currentHealth + amt);
    }

    public void addPlayerDamage(int n)
    {
        playerDamageTotal += n;
    }

    protected void notifyAttacker(GameActor actor)
    {
        // Self, duplicates and entries while dead are ignored.
        if(this != actor && isDead == false && listAttackers.Contains(actor)==false) {
            listAttackers.Add(actor);
        }
    }

    protected void removeAttacker(GameActor actor)
    {
        listAttackers.Remove(actor);
    }

    protected void clearAttackers()
    {
        listAttackers.Clear();
    }

    protected bool isActorAttackingMe(GameActor actor)
    {    
        return listAttackers.Contains(actor);
    }

    public void applyManaChange(int amt, GameActor srcActor)
    {
        // Unlike health changes, mana changes show no floating message unless asked.
        applyManaChange(amt, srcActor, false);
    }

    public void applyManaChange(int amt, GameActor srcActor, bool showMessage)
    {
        // Cut scenes block mana changes as they do health changes.
        if(CutScene.cutSceneIsRunning) return;
        if(isDead == false && showMessage) {
            if(amt > 0) {
				scratchInt = amt;
                if(scratchInt > getMaxMana()) {
                    scratchInt = getMaxMana();
                }
                GamePanel.instance.showStatusMsg(this, "+"+scratchInt.ToString(), Color.cyan);
            }else{
                GamePanel.instance.showStatusMsg(this, amt.ToString(), Color.cyan);
            }	
        }

        currentMana+=amt;
        setCurrentMana(currentMana);
    }
	
    public bool payHealthCost(int health)
    {
        // A zero cost always succeeds without touching health. A cost equal to current health is
        // accepted and brings health to 0.
        if(health == 0) return true;
        if(currentHealth < health) {
            print("Failed to pay health cost: "+health+" currentHealth: "+currentHealth);
            return false;
        }
        applyHealthChange(-health, null);
        return true;
    }
	
    public bool payManaCost(int mana)
    {
        // Same rule as payHealthCost for mana: a cost equal to current mana is accepted and
        // empties it.
        if(mana == 0) return true;
        if(currentMana < mana) {
            return false;
        }
        applyManaChange(-mana, null);
        return true;
    }

    public void setWorldPositionAndRotation(Vector3 pos, Quaternion qRot)
    {
        setWorldPositionAndRotation(pos, qRot, true);
    }

    public void setWorldPositionAndRotation(Vector3 pos, Quaternion qRot, bool updateCamPosition)
    {
        // Teleport: the actor is treated as grounded with no vertical speed, so the next
        // doMovement sees neither a landing nor a fall. For the player, auto-move is cleared and
        // the camera and swipe look are reset when SwipeLook exists.
        myTransform.position = pos;
        myTransform.rotation = qRot;
        timeLastGrounded = Time.time;
        groundedLastFrame = true;
        moveY = 0;
        if(PlayerInterface.instance.currentActor == this) {
            PlayerInterface.instance.clearAutoMove();
            if(SwipeLook.instance != null) {
                CameraMgr.instance.cameraMode.onReset();
                SwipeLook.instance.clearLook();
            }
        }
    }
    
    #region InventoryListener

    public void onItemAdded(ItemInstance itemInstance) 
    {
    }
    
    public void onItemRemoved(ItemInstance itemInstance)
    {
    }
	
    public virtual void onEquipped(ItemInstance itemInstance, Inventory.EquipSlot slot)
    {
        // weaponInHand is refreshed for every slot; only PRIMARY also resets the animation state
        // and takes the attack range from the item.
        updateModelFromInventory();
        if(slot == Inventory.EquipSlot.PRIMARY) {
            gameModel.animatorGameModel.resetAnimationState();
            maxAttackRange = itemInstance.def.range;

            GameObject itemObj = gameModel.getItemInstancePrefab(itemInstance);
            if(itemObj == null && gameModel.isEquipModel == false) {
                // if there is no equip bone slot for the item being equipped, set the weaponInHand flag to false
                // because the weapon being changed would not be seen as they would correspond to the same equip bone
                gameModel.weaponInHand = false;
            }
        }
    }
	
    public void onUnequipped(ItemInstance itemInstance)
    {
    }
	
    public virtual void onEquipmentChanged()
    {
	}
	
    public void updateModelFromInventory()
    {
        // An empty primary slot means no weapon in hand. With a primary item, weaponInHand is
        // forced true only when the model has no sheathed mount; otherwise it is left as it was.
        ItemInstance itemInstance = inventory.getEquippedItem(Inventory.EquipSlot.PRIMARY);
        if(itemInstance == null) {
            gameModel.weaponInHand = false;
        }else{
            if(gameModel.mountPrimarySheathed == null) {
                gameModel.weaponInHand = true;
            }
        }		
    }
    #endregion
	
    protected ItemInstance itemScratch;
    
    public int getActiveArmorRating()
    {
        // Total armor, except that a shield's power is removed while a bow is equipped. Example:
        // total 50 with a shield of power 10 and a bow gives 40.
        float tmpFloat = inventory.getTotalArmor();
        itemScratch = inventory.getEquippedItem(Inventory.EquipSlot.SECONDARY);
        if(itemScratch != null && itemScratch.def.type == ItemDef.ItemType.SHIELD && hasBowEquipped()) {
            tmpFloat -= itemScratch.def.power;
        }
        return (int) tmpFloat;
    }

    public int getPassiveArmorRating()
    {
        // The shield's power is always removed here and natural armor added. Example: total 50,
        // shield 10, natural armor 5 gives 45.
        float tmpFloat = inventory.getTotalArmor();
        itemScratch = inventory.getEquippedItem(Inventory.EquipSlot.SECONDARY);
        if(itemScratch != null && itemScratch.def.type == ItemDef.ItemType.SHIELD) {
            tmpFloat -= itemScratch.def.power;
        }
        tmpFloat += attMgr.getAttributeValue(Attribute.AttributeId.NATURAL_ARMOR);

        return (int) tmpFloat;
    }

    public bool isDualWielding()
    {
        // Both hands must hold melee weapons; a shield or empty off hand makes this false.
        itemScratch = inventory.getEquippedItem(Inventory.EquipSlot.PRIMARY);
        if(itemScratch != null && itemScratch.def.isMeleeWeapon()) {
            itemScratch = inventory.getEquippedItem(Inventory.EquipSlot.SECONDARY);
            if(itemScratch != null && itemScratch.def.isMeleeWeapon()) {
                return true;
            }
        }
        return false;
    }

    public bool hasWeaponEquipped()
    {
        // These equipment checks share the itemScratch field and read only one slot each.
        itemScratch = inventory.getEquippedItem(Inventory.EquipSlot.PRIMARY);
        if(itemScratch != null && itemScratch.def.isWeapon()) {
            return true;
        }
        return false;
    }

    public bool hasMeleeWeaponEquipped()
    {
        itemScratch = inventory.getEquippedItem(Inventory.EquipSlot.PRIMARY);
        if(itemScratch != null && itemScratch.def.isMeleeWeapon()) {
            return true;
        }
        return false;
    }
	
    public bool hasNaturalWeaponEquipped()
    {
        itemScratch = inventory.getEquippedItem(Inventory.EquipSlot.PRIMARY);
        if(itemScratch != null && itemScratch.def.isNatural()) {
            return true;
        }
        return false;
    }
	
    public bool hasBowEquipped()
    {
        itemScratch = inventory.getEquippedItem(Inventory.EquipSlot.PRIMARY);
        if(itemScratch != null && itemScratch.def.type == ItemDef.ItemType.BOW) {
            return true;
        }
        return false;
    }

    public bool hasStaffEquipped()
    {
        itemScratch = inventory.getEquippedItem(Inventory.EquipSlot.PRIMARY);
        if(itemScratch != null && itemScratch.def.type == ItemDef.ItemType.STAFF) {
            return true;
        }
        return false;
    }
	
    public bool hasTwoHandedEquipped()
    {
        itemScratch = inventory.getEquippedItem(Inventory.EquipSlot.PRIMARY);
        if(itemScratch != null && itemScratch.def.twoHanded) {
            return true;
        }
        return false;
    }
	
    public bool hasShieldEquipped()
    {
        itemScratch = inventory.getEquippedItem(Inventory.EquipSlot.SECONDARY);
        if(itemScratch != null && itemScratch.def.type == ItemDef.ItemType.SHIELD) {
            return true;
        }
        return false;
    }
	
    public bool hasFishingPoleEquipped()
    {
        itemScratch = inventory.getEquippedItem(Inventory.EquipSlot.PRIMARY);
        // Compares the primary item against a fixed item id rather than an item type.
        if(itemScratch != null && itemScratch.def.id == "I705") {
            return true;
        }
        return false;
    }
	
    public bool hasTorchEquipped()
    {
        itemScratch = inventory.getEquippedItem(Inventory.EquipSlot.SECONDARY);
        // Compares the secondary item against a fixed item id rather than an item type.
        if(itemScratch != null && itemScratch.def.id == "I529") {
            return true;
        }
        return false;
    }
	
    //animation checks
    
    public bool isStunned()
    {
        // Counts both being in the stun state on layer 0 and transitioning into it, so stun
        // applies from the first transition frame.
        if(gameModel.animator.GetCurrentAnimatorStateInfo(0).nameHash == AnimatorGameModel.STATE_HASH_STUN) {
            return true;
        }else{
            if(gameModel.animator.IsInTransition(0)) {
                if(gameModel.animator.GetNextAnimatorStateInfo(0).nameHash == AnimatorGameModel.STATE_HASH_STUN) {
                    return true;
                }
            }
        }
        return false;
    }

    public bool isKnockedDown()
    {
        // Either of two knockdown states counts, whether current or the target of a transition on
        // layer 0.
        if(gameModel.animator.GetCurrentAnimatorStateInfo(0).nameHash == AnimatorGameModel.STATE_HASH_KNOCKDOWN ||
            gameModel.animator.GetCurrentAnimatorStateInfo(0).nameHash == AnimatorGameModel.STATE_HASH_KNOCKDOWN_FORWARD) {
            return true;
        }else{
            if(gameModel.animator.IsInTransition(0)) {
                if(gameModel.animator.GetNextAnimatorStateInfo(0).nameHash == AnimatorGameModel.STATE_HASH_KNOCKDOWN ||
                    gameModel.animator.GetNextAnimatorStateInfo(0).nameHash == AnimatorGameModel.STATE_HASH_KNOCKDOWN_FORWARD) {
                    return true;
                }
            }
        }

        return false;
    }

    public bool isFrozen()
    {
        // An animator speed of 0 counts as frozen; dead actors never count, whatever their
        // animator speed.
        if(isDead) return false;
        if(gameModel.animator.speed == 0) {
            return true;
        }
        return false;
    }

    public virtual void notifyStartDeadRemove()
    {
    }
    public virtual void notifyFinishDeadRemove()
    {
    }

    public bool isInViewWithRaycast(GameActor actor, float maxDistance)
    { 
        return isInViewWithRaycast(actor.myTransform.position, maxDistance);
    }
		
    public bool isInViewWithRaycast(Vector3 pos, float maxDistance)
    {
        // Needs the point inside the view threshold, within maxDistance measured between points 1
        // m above both positions, and no world-layer collider on the line between them.
        if(isPositionInView(pos, minDotView) == true) {
            tmpPos = pos+Vector3.up;
            tmpPos = tmpPos - (this.myTransform.position+Vector3.up);
            if(tmpPos.magnitude > maxDistance) return false;
            if(Physics.Raycast(this.myTransform.position+Vector3.up, tmpPos.normalized, tmpPos.magnitude, MyGameMgr.layerMaskWorld) == false) {
                return true;
            }
            return false;
        }
        return false;
    }

    public bool isInView(GameActor actor)
    { 
        return isPositionInView(actor.myTransform.position, minDotView);
    }

    protected string emoteGroupName;
    protected string lastClipName;

    public float onVoiceDialog(string clipName, string emoteGroupName)
    {
        this.emoteGroupName = emoteGroupName;
        // The emote group is stored even when there is no clip; an empty or null name returns 0
        // seconds.
        if(clipName == null || clipName == String.Empty) { // usually for quest objective with only emote, no voice
            return 0.0f;
        }

        lastClipName = clipName;
        // Returns the clip length in seconds when the clip exists and starts playing, or 0 when it
        // does not.
        AudioClip clip = DialogDefMgr.getClip(clipName);
        if(clip != null) {
            GetComponent<AudioSource>().clip = clip;
            GetComponent<AudioSource>().Play();

            print("playing dialog audio clip");
            AudioAnimator[] audioAnimators = gameModel.GetComponentsInChildren<AudioAnimator>();
            for(int iter=0; iter<audioAnimators.Length; iter++) {
                // Each AudioAnimator on the model loads the animation data for this clip name; the
                // ones that fail are skipped with a log line.
                if(audioAnimators[iter].loadAnimationData(clipName)) {
                    audioAnimators[iter].startDialogAnimation();
                }else{
                    print("failed to find load animation data: "+clipName);
                }
            }

            // Started by name so that stopVoiceDialog can stop it with StopCoroutine using the
            // same string.
            StartCoroutine("playEmotes");

            return clip.length;
        }else{
            print("voice audio clip is null");
            return 0.0f;
        }
    }

    public void stopVoiceDialog()
    {
        // Stops the audio only if it is playing, but always stops the emote coroutine and every
        // AudioAnimator's dialog animation.
        if(GetComponent<AudioSource>().isPlaying) {
            GetComponent<AudioSource>().Stop();
        }

        StopCoroutine("playEmotes");
        AudioAnimator[] audioAnimators = gameModel.GetComponentsInChildren<AudioAnimator>();
        for(int iter=0; iter<audioAnimators.Length; iter++) {
            audioAnimators[iter].stopDialogAnimation();
        }
    }

    protected IEnumerator playEmotes()
    {
        yield return null;
    }
	
    public virtual void onPrefabAttached(PrefabDef prefabDef)
    {
    }

    public virtual void onPrefabDetached(PrefabDef prefabDef)
    {
    }

}
