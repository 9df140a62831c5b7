/*
 * Drives a character's visible model in Unity, binding it to a GameActor whose inventory notifies
 * it through the InventoryListener methods. Each equip or unequip goes through attach or detach of
 * that item: pooled item prefabs are parented to named mount transforms, and armour materials are
 * swapped on the skinned mesh. Sheathed versus in-hand state and a worn neck item both change
 * which mount a weapon uses, so each of them re-runs attach for the weapons. The model also
 * applies random or saved head and colour customizations, plays pooled combat and footstep sounds,
 * times attacks and tilts itself to the terrain. initGameModel must run first, since most members
 * read actor.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class GameModel : ActorModel, InventoryListener
{
    /// <summary>
    /// Symbolic mount slots resolved to transforms by getMountPoint; convertMountPointName parses
    /// these exact member names, so renaming one breaks string lookups.
    /// </summary>
    public enum MountPointID
    {
        None,
        Root,
        Primary,
        Secondary,
        PrimarySheathed,
        SeconarySheathed,
        BowSheathed,
        Back,
        ShoulderRight,
        ShoulderLeft,
        Spine,
        Neck,
        Head,
        Hair,
        Jaw,
        Beard,
        Shield,
        FirstPerson,
        Pelvis,
        Special,
    }

    /// <summary>
    /// Resources path prefixes: customization prefabs load from CUSTOMIZE_MODEL_BASE plus the
    /// prefab name, and armour materials from MATERIAL_RESOURCE_DIR plus a material or per-model
    /// set path.
    /// </summary>
    public static string RESOURCE_BASE = "characters/";
    public static string CUSTOMIZE_MODEL_BASE = "characters/customize/";
    public static string MATERIAL_RESOURCE_DIR = "armor/";
    public static string ANIM_IDLE = "idle";
    public static string ANIM_SHOOT = "shoot";
    public static string ANIM_GROUP_EMOTE_DEFAULT = "EmoteDefault";

    public bool ragdollDeath;
    public bool followTerrainSlope;
    public bool footsteps;
    public GameObject prefabHitEffect;
    /// <summary>
    /// Mount transforms assigned in the inspector; getMountPoint returns null for any left
    /// unassigned, and attach then logs an error naming the mount and model.
    /// </summary>
    public Transform mountPrimary;
    public Transform mountSecondary;
    public Transform mountPrimarySheathed;
    /// <summary>
    /// Cloak variants of the sheathed mounts, chosen by getMountPoint only while itemOnNeck is true
    /// and the variant is assigned; otherwise the plain sheathed mount is used.
    /// </summary>
    public Transform mountPrimarySheathedCloak;
    public Transform mountSecondarySheathed;
    public Transform mountSecondarySheathedCloak;
    public Transform mountBowSheathed;
    public Transform mountBowSheathedCloak;
    public Transform mountBack;
    public Transform mountShoulderRight;
    public Transform mountShoulderLeft;
    public Transform mountSpine;
    public Transform mountNeck;
    public Transform mountHead;
    public Transform mountHair;
    public Transform mountJaw;
    public Transform mountBeard;
    public Transform mountShield;
    public Transform mountFirstPerson;
    public Transform mountPelvis;
    public Transform mountSpecial;
    public Vector3 modelOffset;
    /// <summary>
    /// Capsules copied onto a neck item's Cloth in attach so the cloth collides with the body; on
    /// equip-preview models the Cloth gets none.
    /// </summary>
    public CapsuleCollider[] cloakColliders;
    public bool randomizeCustomization;

    protected AnimatorGameModel m_animatorGameModel;
    /// <summary>
    /// Material slot indices on the skinned mesh used for material-set armour, looked up per equip
    /// slot by getMatIndex; -1 means not configured.
    /// </summary>
    public int indexFeet = -1;
    public int indexLegs = -1;
    public int indexChest = -1;
    public int indexHands = -1;
    public int indexHead = -1;
    /// <summary>
    /// Customization entries addressed by list index; those indices are also the suffixes of the
    /// DataTable keys, so reordering the list mismatches saved data.
    /// </summary>
    public List<GameModelPrefabCustomization> listPrefabCustomize = new List<GameModelPrefabCustomization>();
    public List<GameModelMaterialCustomization> listMatCustomize = new List<GameModelMaterialCustomization>();
    protected Dictionary<string, Transform> dictMount = new Dictionary<string, Transform>();
    /// <summary>
    /// Renderers changed by the setShader family; the shown code adds only the skinned mesh
    /// renderer, in initGameModel.
    /// </summary>
    protected List<Renderer> listRenderers = new List<Renderer>();
    /// <summary>
    /// Cleared when an area attack starts and handed to actor.onAttackAreaRelease when it ends, so
    /// it holds that single swing's targets.
    /// </summary>
    protected List<GameActor> actorsAreaHit = new List<GameActor>();
    protected GameObject objCustomHead;
    protected GameObject objCustomBeard;
    protected SkinnedMeshRenderer skinnedMeshRenderer;
    protected Rigidbody rootRigidBody;
    protected CharacterController cc;
    protected Vector3 diff;
    protected bool m_weaponInHand;
    protected bool m_itemOnNeck;
    /// <summary>
    /// One entry per attached pair of item instance and prefab def; getMeshInfoByDef reuses an
    /// entry for a pair that is already present instead of pulling another pooled object.
    /// </summary>
    protected List<ItemMeshInfo> listMeshInfo = new List<ItemMeshInfo>();
    /// <summary>
    /// Time.time before which an attack counts as still winding up; isAttackReleased compares
    /// against it.
    /// </summary>
    protected float timeAttackReleased;
    protected AudioSource audioFootstep;
    /// <summary>
    /// Shared raycast result, overwritten by both the footstep and the terrain-slope casts.
    /// </summary>
    protected RaycastHit hitInfo;
    /// <summary>
    /// Scratch list for detach, which cannot remove from listMeshInfo while iterating it.
    /// </summary>
    protected List<ItemMeshInfo> listRemoveMeshInfo = new List<ItemMeshInfo>();
    /// <summary>
    /// Round-robin position in the footstep clip array; it is shared by every surface type and
    /// wraps when it passes the current array's length.
    /// </summary>
    protected int nextFootstepIndex;
    protected Vector3 surface;

    public bool isEquipModel { get; set; }
    public GameActor actor { get; set; }
    /// <summary>
    /// Looks up the AnimatorGameModel component on first read and caches it; a missing component
    /// yields null and is looked up again on the next read.
    /// </summary>
    public AnimatorGameModel animatorGameModel
    {
        get
        {
            if (m_animatorGameModel == null)
            {
                m_animatorGameModel = GetComponent<AnimatorGameModel>();
            }
            return m_animatorGameModel;
        }
    }

    /// <summary>
    /// Unregisters from the actor's inventory so a pooled or destroyed model stops receiving equip
    /// callbacks.
    /// </summary>
    public void notifyDestroy()
    {
        if (actor != null)
        {
            actor.inventory.removeListener(this);
        }
    }

    private void OnDestroy()
    {
        // This should never happen so long as destuction is performed through
        // objPoolMgr.
        if (actor != null)
        {
            actor.inventory.removeListener(this);
        }
    }
    
    /// <summary>
    /// Entries are processed in list order, so a randomMatchColorIndex pointing at an earlier entry
    /// copies that entry's freshly randomized colour, while one pointing at a later entry copies
    /// its old colour. With allowNone and three prefab names, Random.Range(-1, 3) yields -1, 0, 1
    /// or 2, and -1 leaves the slot empty. When randomization is off, each prefab entry is still
    /// rebuilt from its stored currentOption, but colours keep their current values.
    /// </summary>
    protected void initCustomization()
    {
        for (int i = 0; i < listPrefabCustomize.Count; i++)
        {
            if (randomizeCustomization)
            {
                if (listPrefabCustomize[i].allowNone)
                {
                    listPrefabCustomize[i].currentOption = UnityEngine.Random.Range(-1, listPrefabCustomize[i].prefabNames.Length);
                }
                else
                {
                    listPrefabCustomize[i].currentOption = UnityEngine.Random.Range(0, listPrefabCustomize[i].prefabNames.Length);
                }
            }
            setCustomizationPrefab(i, listPrefabCustomize[i].currentOption);
            if (randomizeCustomization)
            {
                if (listPrefabCustomize[i].randomMatchColorIndex > -1)
                {
                    setCustomizationPrefabColor(i, listPrefabCustomize[listPrefabCustomize[i].randomMatchColorIndex].color);
                }
                else if (listPrefabCustomize[i].possibleColors.Length > 0)
                {
                    setCustomizationPrefabColor(i, listPrefabCustomize[i].possibleColors[UnityEngine.Random.Range(0, listPrefabCustomize[i].possibleColors.Length)]);
                }
            }
        }
        for (int i = 0; i < listMatCustomize.Count; i++)
        {
            if (randomizeCustomization)
            {
                if (listMatCustomize[i].randomMatchColorIndex > -1)
                {
                    int indexColorMat = listMatCustomize[i].randomMatchColorIndex;
                    // Copies the colour currently on the renderer material used by the matched
                    // entry, whose slot is given by that entry's matIndex.
                    setCustomizationMaterialColor(i, getSkinnedMeshRenderer().materials[listMatCustomize[indexColorMat].matIndex].color);
                }
                else if (listMatCustomize[i].possibleColors.Length > 0)
                {
                    setCustomizationMaterialColor(i, listMatCustomize[i].possibleColors[UnityEngine.Random.Range(0, listMatCustomize[i].possibleColors.Length)]);
                }
            }
        }
    }

    /// <summary>
    /// An out-of-range list index is ignored. An option at or above the prefab count is also
    /// ignored, and the current object stays in place. A negative option clears the slot and
    /// records it as none. Any other option loads characters/customize/&lt;name&gt;, instantiates
    /// it, keeps it across scene loads and attaches it to the entry's mount. For example, option 1
    /// of names {a, b} loads characters/customize/b.
    /// </summary>
    public void setCustomizationPrefab(int listIndex, int optionIndex)
    {
        if (listIndex < 0 || listIndex >= listPrefabCustomize.Count)
        {
            return;
        }
        GameModelPrefabCustomization cmdcz = listPrefabCustomize[listIndex];
        if (optionIndex >= cmdcz.prefabNames.Length)
        {
            return;
        }
        cmdcz.clear();
        cmdcz.currentOption = optionIndex;
        if (optionIndex < 0)
        {
            return;
        }
        string prefabName = cmdcz.prefabNames[optionIndex];
        GameObject prefab = Resources.Load(CUSTOMIZE_MODEL_BASE + prefabName) as GameObject;
        GameObject objInst = GameObject.Instantiate(prefab) as GameObject;
        DontDestroyOnLoad(objInst);
        attach(objInst, cmdcz.mountPoint);
        cmdcz.addCurrent(objInst);
    }

    public void setCustomizationsHidden(bool b)
    {
        foreach (GameModelPrefabCustomization cmdcz in listPrefabCustomize)
        {
            cmdcz.setHidden(b);
        }
    }

    /// <summary>
    /// Ignores out-of-range indices; the colour handling itself belongs to the customization entry.
    /// </summary>
    public void setCustomizationPrefabColor(int listIndex, Color c)
    {
        if (listIndex < 0 || listIndex >= listPrefabCustomize.Count)
        {
            return;
        }
        GameModelPrefabCustomization cmdcz = listPrefabCustomize[listIndex];
        cmdcz.setColor(c);
    }

    /// <summary>
    /// Writes straight to the skinned mesh material at the entry's matIndex, so the colour is saved
    /// only through storeCustomizationData reading it back from the renderer.
    /// </summary>
    public void setCustomizationMaterialColor(int listIndex, Color c)
    {
        if (listIndex < 0 || listIndex >= listMatCustomize.Count)
        {
            return;
        }
        getSkinnedMeshRenderer().materials[listMatCustomize[listIndex].matIndex].color = c;
    }


    /// <summary>
    /// Writes one option and one RGB colour per prefab entry, and one RGB colour per material
    /// entry, keyed by list index. For example, entry 2 gives GameModelPrefabOption2 and
    /// GameModelPrefabColor2. Alpha is not stored.
    /// </summary>
    public void storeCustomizationData(DataTable dt)
    {
        for (int i = 0; i < listPrefabCustomize.Count; i++)
        {
            GameModelPrefabCustomization cmdcz = listPrefabCustomize[i];
            dt.setInt("GameModelPrefabOption" + i, cmdcz.currentOption);
            Vector3 color = new Vector3(cmdcz.color.r, cmdcz.color.g, cmdcz.color.b);
            dt.setVector3("GameModelPrefabColor" + i, color);
        }
        for (int i = 0; i < listMatCustomize.Count; i++)
        {
            GameModelMaterialCustomization cmmatc = listMatCustomize[i];
            Color c = getSkinnedMeshRenderer().materials[cmmatc.matIndex].color;
            Vector3 color = new Vector3(c.r, c.g, c.b);
            dt.setVector3("GameModelMatColor" + i, color);
        }
    }

    /// <summary>
    /// Only entries whose key is present are restored, and a missing key keeps the current state. A
    /// prefab colour is read only when its option key exists. Alpha is always restored as 1.
    /// </summary>
    public void restoreCustomizationData(DataTable dt)
    {
        for (int i = 0; i < listPrefabCustomize.Count; i++)
        {
            if (dt.hasKey("GameModelPrefabOption" + i))
            {
                setCustomizationPrefab(i, dt.getInt("GameModelPrefabOption" + i));
                Vector3 color = dt.getVector3("GameModelPrefabColor" + i);
                setCustomizationPrefabColor(i, new Color(color.x, color.y, color.z, 1));
            }
        }
        for (int i = 0; i < listMatCustomize.Count; i++)
        {
            if (dt.hasKey("GameModelMatColor" + i))
            {
                Vector3 color = dt.getVector3("GameModelMatColor" + i);
                setCustomizationMaterialColor(i, new Color(color.x, color.y, color.z, 1));
            }
        }
    }

    public virtual void onLanded()
    {

    }

    /// <summary>
    /// Reading Renderer.materials gives this renderer its own material instances, so these changes
    /// do not reach other models that share the source materials.
    /// </summary>
    public void setShader(Shader shader)
    {
        foreach (Renderer r in listRenderers)
        {
            foreach (Material m in r.materials)
            {
                m.shader = shader;
            }
        }
    }

    public void setShaderLOD(int lod)
    {
        foreach (Renderer r in listRenderers)
        {
            foreach (Material m in r.materials)
            {
                m.shader.maximumLOD = lod;
            }
        }
    }

    public void setShaderFloat(string prop, float f)
    {
        foreach (Renderer r in listRenderers)
        {
            foreach (Material m in r.materials)
            {
                m.SetFloat(prop, f);
            }
        }
    }

    public void setShaderColor(string prop, Color c)
    {
        foreach (Renderer r in listRenderers)
        {
            foreach (Material m in r.materials)
            {
                m.SetColor(prop, c);
            }
        }
    }

    /// <summary>
    /// Newly assigned materials bring their own shaders, so a sneaking actor's stealth shader mode
    /// is applied again; equip-preview models are left unchanged.
    /// </summary>
    public virtual void onNewMaterialsAttached()
    {
        if (actor.isSneaking && !isEquipModel)
        {
            ShaderConfig.configureShaders(gameObject, ShaderConfig.ShaderMode.STEALTH);
        }
    }

    /// <summary>
    /// actor is assigned first because canSheathWeapons, initCustomization's helpers and later
    /// callbacks all read it. The initial hand state follows canSheathWeapons: a model that cannot
    /// sheathe starts with the weapon in hand.
    /// </summary>
    public virtual void initGameModel(GameActor actor)
    {
        this.actor = actor;
        base.init();
        getSkinnedMeshRenderer().receiveShadows = true;
        listRenderers.Add(getSkinnedMeshRenderer());

        initCustomization();

        // The component requires an AudioSource, but the code still adds one when it is missing
        // and then sets it to play nothing on awake, with linear rolloff.
        if (this.GetComponent<AudioSource>() == null)
        {
            gameObject.AddComponent(typeof(AudioSource));
        }
        GetComponent<AudioSource>().playOnAwake = false;
        GetComponent<AudioSource>().rolloffMode = AudioRolloffMode.Linear;

        // Fetches both sound pools for this model's ids once; playSound fetches them again by the
        // same ids on each play.
        SoundPoolMgr.instance.getSoundPoolCombatSource(combatSourcePoolId);
        SoundPoolMgr.instance.getSoundPoolCombatTarget(combatTargetPoolId);

        cc = myTransform.root.GetComponent<CharacterController>();

        if (!canSheathWeapons)
        {
            m_weaponInHand = true;
        }
        else
        {
            m_weaponInHand = false;
        }
    }

    public void onPlaySound(string eventIdName)
    {
        playSound(SoundPoolCombatSource.convertEventId(eventIdName));
    }

    public void playSound(SoundPoolCombatSource.EventId eventId)
    {
        playSound(eventId, 100);
    }

    /// <summary>
    /// Random.Range(0, 100) returns 0 to 99, so 100 always plays, 50 plays for 50 of the 100 values
    /// and 0 never plays. The same rule applies to the combat-target overload below.
    /// </summary>
    public void playSound(SoundPoolCombatSource.EventId eventId, int percentChance)
    {
        if (UnityEngine.Random.Range(0, 100) < percentChance)
        {
            SoundPoolMgr.instance.getSoundPoolCombatSource(combatSourcePoolId).playPoolClip(gameObject, eventId);
        }
    }

    public void playSound(SoundPoolCombatTarget.EventId eventId)
    {
        playSound(eventId, 100);
    }

    public void playSound(SoundPoolCombatTarget.EventId eventId, int percentChance)
    {
        if (UnityEngine.Random.Range(0, 100) < percentChance)
        {
            SoundPoolMgr.instance.getSoundPoolCombatTarget(combatTargetPoolId).playPoolClip(gameObject, eventId);
        }
    }

    /// <summary>
    /// True only when a sheathed mount exists, a weapon is equipped and the primary item is not a
    /// SIMPLE_WEAPON; in every other case the weapon is treated as permanently in hand.
    /// </summary>
    public bool canSheathWeapons
    {
        get
        {
            if (mountPrimarySheathed == null)
            {
                return false;
            }
            if (actor.hasWeaponEquipped() == false)
            {
                return false;
            }
            if (actor.inventory.getEquippedItem(Inventory.EquipSlot.PRIMARY).def.type == ItemDef.ItemType.SIMPLE_WEAPON)
            {
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// When sheathing is impossible the getter ignores the stored flag and reports whether any
    /// weapon is equipped. The setter always accepts true but accepts false only when sheathing is
    /// possible. It re-runs attach only on a real change, so setting the same value twice does
    /// nothing.
    /// </summary>
    public bool weaponInHand
    {
        get
        {
            if (canSheathWeapons == true)
            {
                return m_weaponInHand;
            }
            else
            {
                return actor.hasWeaponEquipped();
            }
        }
        set
        {
            if (value == true)
            {
                if (m_weaponInHand == false)
                {
                    m_weaponInHand = true;
                    onWeaponInHandChange();
                }
            }
            else
            {
                if (m_weaponInHand == true && canSheathWeapons == true)
                {
                    m_weaponInHand = false;
                    onWeaponInHandChange();
                }
            }
        }
    }

    /// <summary>
    /// Changing this flag re-runs weapon attachment because getMountPoint picks cloak variants of
    /// the sheathed mounts while a neck item is worn.
    /// </summary>
    public bool itemOnNeck
    {
        get
        {
            return m_itemOnNeck;
        }
        set
        {
            if (value == true)
            {
                if (m_itemOnNeck == false)
                {
                    m_itemOnNeck = true;
                    onWeaponInHandChange();
                }
            }
            else
            {
                if (m_itemOnNeck == true)
                {
                    m_itemOnNeck = false;
                    onWeaponInHandChange();
                }
            }
        }
    }

    /// <summary>
    /// Re-runs attach for the primary and secondary items, with no change to their inventory state,
    /// so they are attached again for the current hand and neck state.
    /// </summary>
    protected void onWeaponInHandChange()
    {
        ItemInstance itemPrimary = actor.inventory.getEquippedItem(Inventory.EquipSlot.PRIMARY);
        if (itemPrimary != null)
        {
            attach(itemPrimary);
        }
        ItemInstance itemSecondary = actor.inventory.getEquippedItem(Inventory.EquipSlot.SECONDARY);
        if (itemSecondary != null)
        {
            attach(itemSecondary);
        }
    }

    /// <summary>
    /// Any positive value draws the weapon; zero or a negative value sheathes it, subject to the
    /// weaponInHand setter's rules.
    /// </summary>
    private void onWeaponInHand(int n)
    {
        if (n > 0)
        {
            weaponInHand = true;
        }
        else
        {
            weaponInHand = false;
        }
    }

    /// <summary>
    /// True once Time.time reaches timeAttackReleased. For example, after onAttackStart at t=10 it
    /// stays false until t=10.5, unless onAttackRelease sets the release time to the current time
    /// earlier.
    /// </summary>
    public bool isAttackReleased()
    {
        if (Time.time < timeAttackReleased)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Blocks hit reactions while an attack is winding up, while the animator state cannot be
    /// interrupted, or within 1 second of the last action, and logs which check failed.
    /// </summary>
    public bool canPlayHitAnim()
    {
        if (!isAttackReleased())
        {
            Debug.Log("No hit, attack not released");
            return false;
        }
        if (!animatorGameModel.canInterruptState())
        {
            Debug.Log("No hit, cant interrupt state");
            return false;
        }
        if (!animatorGameModel.hasTimeElapsedSinceAction(1.0f))
        {
            Debug.Log("No hit, time since action");
            return false;
        }
        return true;
    }

    /// <summary>
    /// Opens a 0.5 s window in which isAttackReleased is false. The slot name is converted through
    /// Inventory.convertEquipSlot. The attack sound is skipped when a fishing pole is equipped and
    /// otherwise plays at 50% chance.
    /// </summary>
    private void onAttackStart(string slotName)
    {
        this.timeAttackReleased = UnityEngine.Time.time + 0.5f;
        actor.onAttackStart(Inventory.convertEquipSlot(slotName));
        if (actor.hasFishingPoleEquipped() == false)
        {
            playSound(SoundPoolCombatSource.EventId.ATTACK, 50);
        }
    }

    private void onAttackRelease(string slotName)
    {
        this.timeAttackReleased = UnityEngine.Time.time;
        actor.onAttackRelease(Inventory.convertEquipSlot(slotName));
    }

    /// <summary>
    /// Area attacks always use the primary slot and hold the wind-up for 1 s; the hit list is
    /// cleared here so it collects only this swing's targets.
    /// </summary>
    private void onAttackAreaStart()
    {
        this.actorsAreaHit.Clear();
        this.timeAttackReleased = UnityEngine.Time.time + 1f;
        actor.onAttackStart(Inventory.EquipSlot.PRIMARY);
        if (actor.hasFishingPoleEquipped() == false)
        {
            playSound(SoundPoolCombatSource.EventId.ATTACK, 50);
        }
    }

    /// <summary>
    /// dot is passed through unchanged to the actor together with the targets collected since
    /// onAttackAreaStart.
    /// </summary>
    private void onAttackAreaRelease(float dot)
    {
        actor.onAttackAreaRelease(Inventory.EquipSlot.PRIMARY, dot, actorsAreaHit);
    }

    private void onTalentRelease()
    {
        actor.onReleaseTalentActivation();
    }

    /// <summary>
    /// Hands the primary-hand mount to the primary item's ItemModel; nothing happens when no
    /// primary item or no ItemModel is found.
    /// </summary>
    private void onGrabString()
    {
        ItemInstance itemPrimary = actor.inventory.getEquippedItem(Inventory.EquipSlot.PRIMARY);
        if (itemPrimary != null)
        {
            ItemModel model = getItemInstancePrefab(itemPrimary).GetComponent<ItemModel>();
            if (model != null)
            {
                model.onGrabString(getMountPoint(MountPointID.Primary));
            }
        }
    }

    private void onActivate()
    {
        if (actor.isPlayer())
        {
            // This stupidly has to be in here, because
            // SwipeLook knows nothing about the action timings.
            SwipeLook.instance.tryActivate();
        }
    }

    /// <summary>
    /// Setting the animator speed to 0 freezes playback on the current frame; nothing here restores
    /// the speed.
    /// </summary>
    protected void onStopAnimation()
    {
        animator.speed = 0;
    }

    /// <summary>
    /// Forwards only for the actor currently controlled by PlayerInterface, so other characters'
    /// look events are dropped.
    /// </summary>
    private void onLook()
    {
        if (PlayerInterface.instance.currentActor == actor)
        {
            PlayerInterface.instance.onLook();
        }
    }

    /// <summary>
    /// Casts 2 units down from 1 unit above the feet, so ground up to 1 unit below the model is
    /// detected; with no hit, no sound plays. The surface is chosen in order: stone tag, wood tag,
    /// sand tag, water layer, and grass for anything else. The shared index wraps per array: at
    /// index 3 with three rock clips it resets to 0 and plays clip 0. A random 0 to 0.08 s delay
    /// varies the timing.
    /// </summary>
    private void onFootstep()
    {
        if (!footsteps)
        {
            return;
        }
        if (audioFootstep == null)
        {
            setupFootstepAudio();
        }
        if (Physics.Raycast(myTransform.position + Vector3.up, -Vector3.up, out hitInfo, 2.0f, MyGameMgr.layerMaskWorldAndWater))
        {
            if (hitInfo.collider.gameObject.CompareTag(MyGameMgr.TAG_FOOTSTEPS_STONE))
            {
                if (nextFootstepIndex >= MyGameMgr.getInstance().clipRunRock.Length)
                {
                    nextFootstepIndex = 0;
                }
                audioFootstep.clip = MyGameMgr.getInstance().clipRunRock[nextFootstepIndex];
            }
            else if (hitInfo.collider.gameObject.CompareTag(MyGameMgr.TAG_FOOTSTEPS_WOOD))
            {
                if (nextFootstepIndex >= MyGameMgr.getInstance().clipRunWood.Length)
                {
                    nextFootstepIndex = 0;
                }
                audioFootstep.clip = MyGameMgr.getInstance().clipRunWood[nextFootstepIndex];
            }
            else if (hitInfo.collider.gameObject.CompareTag(MyGameMgr.TAG_FOOTSTEPS_SAND))
            {
                if (nextFootstepIndex >= MyGameMgr.getInstance().clipRunSand.Length)
                {
                    nextFootstepIndex = 0;
                }
                audioFootstep.clip = MyGameMgr.getInstance().clipRunSand[nextFootstepIndex];
            }
            else if (hitInfo.collider.gameObject.layer == MyGameMgr.LAYER_WATER)
            {
                if (nextFootstepIndex >= MyGameMgr.getInstance().clipRunWater.Length)
                {
                    nextFootstepIndex = 0;
                }
                audioFootstep.clip = MyGameMgr.getInstance().clipRunWater[nextFootstepIndex];
            }
            else
            {
                if (nextFootstepIndex >= MyGameMgr.getInstance().clipRunGrass.Length)
                {
                    nextFootstepIndex = 0;
                }
                audioFootstep.clip = MyGameMgr.getInstance().clipRunGrass[nextFootstepIndex];
            }
            nextFootstepIndex = nextFootstepIndex + 1;
            audioFootstep.PlayDelayed(UnityEngine.Random.Range(0f, 0.08f));
        }
    }

    void Update()
    {
        orientToTerrain();
    }

    /// <summary>
    /// Casts up to 5 units down and turns the surface normal into local space. It then slerps the
    /// local rotation toward the tilt that maps up onto that normal, at a rate of 3 times deltaTime
    /// per frame, so the model eases onto slopes. With no hit, the rotation stays as it is.
    /// </summary>
    protected void orientToTerrain()
    {
        if (!followTerrainSlope)
        {
            return;
        }
        if (Physics.Raycast(myTransform.position + Vector3.up, -Vector3.up, out hitInfo, 5.0f, MyGameMgr.layerMaskWorld))
        {
            surface = myTransform.InverseTransformDirection(hitInfo.normal);
            myTransform.localRotation = Quaternion.Slerp(myTransform.localRotation, Quaternion.FromToRotation(Vector3.up, surface.normalized), 3 * Time.deltaTime);
        }
    }

    /// <summary>
    /// Nothing happens when no hit-effect prefab is assigned. Otherwise a pooled copy is placed at
    /// pos and returned to the pool with 2 as the delay argument.
    /// </summary>
    public void createHitEffect(Vector3 pos)
    {
        if (prefabHitEffect != null)
        {
            GameObject objInst = ObjectPoolMgr.instance.retrieveAutoObject(prefabHitEffect);
            objInst.transform.position = pos;
            ObjectPoolMgr.instance.returnObject(objInst, 2);
        }
    }

    /// <summary>
    /// Creates a separate child AudioSource for footsteps, so changing its clip does not touch the
    /// model's own AudioSource. Its sound falls off linearly to silence at 30 units.
    /// </summary>
    protected void setupFootstepAudio()
    {
        GameObject objInst = new GameObject("Footsteps");
        objInst.transform.parent = transform;
        objInst.transform.localPosition = Vector3.zero;
        objInst.transform.localRotation = Quaternion.identity;

        audioFootstep = objInst.AddComponent<AudioSource>();
        audioFootstep.rolloffMode = AudioRolloffMode.Linear;
        audioFootstep.maxDistance = 30.0f;
        audioFootstep.volume = 1.0f;
        audioFootstep.playOnAwake = false;
    }

    /// <summary>
    /// Prefers the first direct child that has a SkinnedMeshRenderer, then falls back to
    /// GetComponentInChildren, which also checks this object and deeper descendants. The result is
    /// cached, so the search runs only while it is still null.
    /// </summary>
    public SkinnedMeshRenderer getSkinnedMeshRenderer()
    {
        if (skinnedMeshRenderer == null)
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                if (skinnedMeshRenderer == null)
                {
                    skinnedMeshRenderer = transform.GetChild(i).GetComponent<SkinnedMeshRenderer>();
                }
            }
            if (skinnedMeshRenderer == null)
            {
                skinnedMeshRenderer = GetComponentInChildren<SkinnedMeshRenderer>();
            }
        }
        return skinnedMeshRenderer;
    }

    public Rigidbody getRootRigidbody()
    {
        if (rootRigidBody == null)
        {
            rootRigidBody = GetComponentInChildren<Rigidbody>();
        }
        return rootRigidBody;
    }

    /// <summary>
    /// Affects every Rigidbody on this object and its descendants, for example to switch between
    /// animated and ragdoll physics.
    /// </summary>
    public void setKinematic(bool b)
    {
        Rigidbody[] rbs = gameObject.GetComponentsInChildren<Rigidbody>();
        for (int i = 0; i < rbs.Length; i++)
        {
            rbs[i].isKinematic = b;
        }
    }

    public MeshModMgr getCustomHeadMeshModMgr()
    {
        if (objCustomHead != null)
        {
            return objCustomHead.GetComponent<MeshModMgr>();
        }
        return null;
    }

    public ModelEyes getModelEyes()
    {
        if (objCustomHead != null)
        {
            return objCustomHead.GetComponent<ModelEyes>();
        }
        return null;
    }

    /// <summary>
    /// Returns the head and beard objects to the pool and nulls them, so getCustomHeadMeshModMgr
    /// and getModelEyes return null afterwards.
    /// </summary>
    public virtual void removeModelCustomizations()
    {
        if (objCustomHead != null)
        {
            ObjectPoolMgr.instance.returnObject(objCustomHead);
            objCustomHead = null;
        }
        if (objCustomBeard != null)
        {
            ObjectPoolMgr.instance.returnObject(objCustomBeard);
            objCustomBeard = null;
        }
    }

    /// <summary>
    /// None and any unlisted value return null. The three sheathed IDs use their cloak variant only
    /// while a neck item is worn and that variant is assigned.
    /// </summary>
    public Transform getMountPoint(MountPointID id)
    {
        switch (id)
        {
            case MountPointID.Root:
                return myTransform;
            case MountPointID.Primary:
                return mountPrimary;
            case MountPointID.Secondary:
                return mountSecondary;
            case MountPointID.PrimarySheathed:
                if (itemOnNeck && mountPrimarySheathedCloak != null)
                {
                    return mountPrimarySheathedCloak;
                }
                else
                {
                    return mountPrimarySheathed;
                }
            case MountPointID.SeconarySheathed:
                if (itemOnNeck && mountSecondarySheathedCloak != null)
                {
                    return mountSecondarySheathedCloak;
                }
                else
                {
                    return mountSecondarySheathed;
                }
            case MountPointID.BowSheathed:
                if (itemOnNeck && mountBowSheathedCloak != null)
                {
                    return mountBowSheathedCloak;
                }
                else
                {
                    return mountBowSheathed;
                }
            case MountPointID.Back:
                return mountBack;
            case MountPointID.ShoulderLeft:
                return mountShoulderLeft;
            case MountPointID.ShoulderRight:
                return mountShoulderRight;
            case MountPointID.Neck:
                return mountNeck;
            case MountPointID.Spine:
                return mountSpine;
            case MountPointID.Head:
                return mountHead;
            case MountPointID.Hair:
                return mountHair;
            case MountPointID.Jaw:
                return mountJaw;
            case MountPointID.Beard:
                return mountBeard;
            case MountPointID.Shield:
                return mountShield;
            case MountPointID.FirstPerson:
                return mountFirstPerson;
            case MountPointID.Pelvis:
                return mountPelvis;
            case MountPointID.Special:
                return mountSpecial;
            default:
                return null;
        }
    }

    /// <summary>
    /// Returns the first pooled object attached for this item instance, or null when the item is
    /// not attached.
    /// </summary>
    public GameObject getItemInstancePrefab(ItemInstance itemInstance)
    {
        foreach (ItemMeshInfo mi in listMeshInfo)
        {
            if (mi.itemInstance == itemInstance)
            {
                return mi.myTransform.gameObject;
            }
        }
        return null;
    }

    public ItemModel getItemModel(ItemInstance itemInstance)
    {
        return getItemInstancePrefab(itemInstance).GetComponent<ItemModel>();
    }

    /// <summary>
    /// Snaps the object onto the mount with zero local offset and rotation and unit scale, and
    /// copies this model's layer to its whole hierarchy so it renders and collides like the body.
    /// </summary>
    public void attach(GameObject objToAttach, MountPointID mountID)
    {
        Transform t = getMountPoint(mountID);
        if (t == null)
        {
            Debug.LogError("attach object mount point not found: " + mountID + " model: " + gameObject.name);
        }
        objToAttach.transform.parent = t;
        objToAttach.transform.localPosition = Vector3.zero;
        objToAttach.transform.localRotation = Quaternion.identity;
        objToAttach.transform.localScale = Vector3.one;
        GameUtil.setLayerRecursively(objToAttach, gameObject.layer);
    }

    /// <summary>
    /// Each prefab def of the item gets a pooled mesh entry, reused if already present, that
    /// attaches itself to this model, and the actor is told about it. Material defs then replace
    /// slots in the skinned mesh's materials array. Calling it again for an attached item reuses
    /// the existing entries rather than duplicating them.
    /// </summary>
    public void attach(ItemInstance itemInstance)
    {
        if (itemInstance.def.hasPrefabs())
        {
            foreach (PrefabDef prefabDef in itemInstance.def.prefabDefs)
            {
                ItemMeshInfo mi = getMeshInfoByDef(itemInstance, prefabDef);
                if (mi != null)
                {
                    mi.attachMesh(this);
                    if (itemInstance.def.slot == Inventory.EquipSlot.NECK)
                    {
                        Cloth c = mi.myTransform.GetComponentInChildren<Cloth>();
                        if (c != null)
                        {
                            // The collider array is copied element by element into a new array
                            // before it is assigned, and equip-preview models get an empty set.
                            if (cloakColliders.Length > 0 && !isEquipModel)
                            {
                                CapsuleCollider[] areaToIgnore = new CapsuleCollider[cloakColliders.Length];
                                for (int i = 0; i < cloakColliders.Length; i++)
                                {
                                    areaToIgnore[i] = cloakColliders[i];
                                }
                                c.capsuleColliders = areaToIgnore;
                            }
                            else
                            {
                                c.capsuleColliders = new CapsuleCollider[0];
                            }
                            // Clears the cloth's stored motion and cycles it off and on, so the
                            // simulation restarts at the new mount instead of swinging from where
                            // the pooled object last was.
                            c.ClearTransformMotion();
                            c.enabled = false;
                            c.gameObject.SetActive(false);
                            c.gameObject.SetActive(true);
                            c.enabled = true;
                        }
                    }
                    actor.onPrefabAttached(prefabDef);
                }
            }
        }

        // Set after meshes attach, so the itemOnNeck setter's weapon re-attach then picks the
        // cloak sheathed mounts.
        if (itemInstance.def.slot == Inventory.EquipSlot.NECK)
        {
            itemOnNeck = true;
        }

        if (itemInstance.def.isWeapon())
        {

        }

        if (itemInstance.def.matDefs != null)
        {
            SkinnedMeshRenderer smr = getSkinnedMeshRenderer();
            // Renderer.materials returns a copy of the array, so the edited array must be assigned
            // back to smr.materials, as done after the loop.
            Material[] mats = smr.materials;
            foreach (MaterialDef matDef in itemInstance.def.matDefs)
            {
                string matPath = MATERIAL_RESOURCE_DIR + matDef.matName;
                int idx = matDef.index;
                // Material sets resolve per model and slot: armor/<model name>/<set name>/<slot
                // material name>, placed at the index configured for that slot, for example
                // indexChest for CHEST.
                if (matDef.isMaterialSet())
                {
                    matPath = MATERIAL_RESOURCE_DIR + this.name + "/" + matDef.matName + "/" + Inventory.getMatName(itemInstance.def.slot);
                    idx = getMatIndex(itemInstance.def.slot);
                }
                Material newMaterial = MaterialPoolMgr.instance.getMaterial(matPath);
                mats[idx] = newMaterial;
            }
            smr.materials = mats;
            onNewMaterialsAttached();
        }
    }

    /// <summary>
    /// Maps armour slots to the configured material indices (CHEST to chest, PANTS to legs, BOOTS
    /// to feet, GLOVES to hands); any other slot gives -1.
    /// </summary>
    protected int getMatIndex(Inventory.EquipSlot slot)
    {
        if (slot == Inventory.EquipSlot.CHEST)
        {
            return indexChest;
        }
        if (slot == Inventory.EquipSlot.PANTS)
        {
            return indexLegs;
        }
        if (slot == Inventory.EquipSlot.BOOTS)
        {
            return indexFeet;
        }
        if (slot == Inventory.EquipSlot.GLOVES)
        {
            return indexHands;
        }
        return -1;
    }

    /// <summary>
    /// Matches on both the item instance and the prefab def, so an item with several prefab defs
    /// keeps one entry per def; a missing pair pulls a pooled object from the equip resource path
    /// and appends it.
    /// </summary>
    protected ItemMeshInfo getMeshInfoByDef(ItemInstance itemInstance, PrefabDef prefabDef)
    {
        foreach (ItemMeshInfo mi in listMeshInfo)
        {
            if (mi.itemInstance == itemInstance && mi.myDef == prefabDef)
            {
                return mi;
            }
        }
        GameObject obj = ObjectPoolMgr.instance.retrieveAutoObject(ItemDefMgr.RESOURCE_BASE_EQUIP + prefabDef.prefabName);
        ItemMeshInfo miNew = new ItemMeshInfo(itemInstance, prefabDef, obj.transform);
        listMeshInfo.Add(miNew);
        return miNew;
    }

    /// <summary>
    /// Releases every mesh entry for the item and tells the actor. Removals are gathered first
    /// because removing from listMeshInfo inside its foreach would throw. Only material-set defs
    /// are reverted, to armor/&lt;model name&gt;/default/&lt;slot material name&gt;; plain material
    /// defs keep whatever they last assigned.
    /// </summary>
    public void detach(ItemInstance itemInstance)
    {
        listRemoveMeshInfo.Clear();
        foreach (ItemMeshInfo mi in listMeshInfo)
        {
            if (mi.itemInstance == itemInstance)
            {
                if (itemInstance.def.slot == Inventory.EquipSlot.NECK)
                {
                    Cloth c = mi.myTransform.GetComponentInChildren<Cloth>();
                    if (c != null)
                    {
                        // The cloth is stripped of body colliders and its motion cleared before
                        // release, so a pooled cloak reused elsewhere starts without this body's
                        // state.
                        c.capsuleColliders = new CapsuleCollider[0];
                        c.ClearTransformMotion();
                    }
                }
                mi.release();
                actor.onPrefabDetached(mi.myDef);
                listRemoveMeshInfo.Add(mi);
            }
        }
        foreach (ItemMeshInfo mi in listRemoveMeshInfo)
        {
            listMeshInfo.Remove(mi);
        }
        listRemoveMeshInfo.Clear();

        if (itemInstance.def.slot == Inventory.EquipSlot.NECK)
        {
            itemOnNeck = false;
        }

        if (itemInstance.def.matDefs != null)
        {
            SkinnedMeshRenderer smr = getSkinnedMeshRenderer();
            Material[] mats = smr.materials;
            foreach (MaterialDef matDef in itemInstance.def.matDefs)
            {
                if (matDef.isMaterialSet())
                {
                    string defaultMatPath = MATERIAL_RESOURCE_DIR + this.name + "/default/" + Inventory.getMatName(itemInstance.def.slot);
                    int idx = getMatIndex(itemInstance.def.slot);
                    Material defaultMat = MaterialPoolMgr.instance.getMaterial(defaultMatPath);
                    mats[idx] = defaultMat;
                }
            }
            smr.materials = mats;
        }
    }

    /// <summary>
    /// Detaches first so meshes and materials are rebuilt from the current equipment; calling it
    /// twice in a row produces the same result.
    /// </summary>
    public void attachEquippedItems()
    {
        detachEquippedItems();
        List<ItemInstance> equippedItems = actor.inventory.getEquippedItems();
        foreach (ItemInstance ii in equippedItems)
        {
            attach(ii);
        }
    }

    public void detachEquippedItems()
    {
        List<ItemInstance> equippedItems = actor.inventory.getEquippedItems();
        foreach (ItemInstance ii in equippedItems)
        {
            detach(ii);
        }
        foreach (ItemInstance ii in equippedItems)
        {
            detach(ii);
        }
    }

    public void onItemAdded(ItemInstance itemInstance)
    {
    }

    public void onItemRemoved(ItemInstance itemInstance)
    {
    }

    /// <summary>
    /// Inventory callbacks: equipping attaches and unequipping detaches, while items added or
    /// removed without equipping do not change the model.
    /// </summary>
    public void onEquipped(ItemInstance itemInstance, Inventory.EquipSlot slot)
    {
        attach(itemInstance);
    }

    public void onUnequipped(ItemInstance itemInstance)
    {
        detach(itemInstance);
    }

    public virtual void onEquipmentChanged()
    {
    }

    /// <summary>
    /// Enum.Parse is case-sensitive and throws for a name that is not a MountPointID member.
    /// </summary>
    public static MountPointID convertMountPointName(string mountName)
    {
        return (MountPointID)System.Enum.Parse(typeof(MountPointID), mountName);
    }
}
