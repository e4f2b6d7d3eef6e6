/*
 * Chain-lightning ability. On equip it creates a pool of arc objects, one per possible chain link.
 * On each ItemUsed tick while active, it raycasts ahead of the player, builds a chain of nearby
 * interactables, reconciles that chain with the current targets and places arcs between them.
 * Handlers are wired in SetupItemValues, so that must run before equip and use. Mana is spent and
 * arc damage set through the first target's LightningEffect callback. Ending or unequipping hides
 * the arcs and detaches every interactable.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class INVLightning : INVAbility
{
    /// <summary>
    /// Static so the static comparer can read it. While a chain is built it holds the most recently
    /// added link, and the value is shared by every instance.
    /// </summary>
    private static RNRLightningInteractable _previous = null;
    private bool _isLightningActive;
    /// <summary>
    /// Fixed on equip from the secondary upgrade. It bounds both the chain length and the number of
    /// arcs.
    /// </summary>
    private int _chainCount;
	/// <summary>
	/// Layer mask passed to every raycast.
	/// </summary>
	public LayerMask ContactLayers;
    public int ChainCountNormal = 5;
    public int ChainCountUpgraded = 7;

    private List<RNRLightningInteractable> _targets = new List<RNRLightningInteractable>();		// Current Connected Targets with lightning
    private List<RNRLightningArc> _arcs = new List<RNRLightningArc>();			// GameObjects for the lightning
    public float ContactRadius = 75;
    /// <summary>
    /// Serves as both the ray length and the length of the free arc when nothing is hit.
    /// </summary>
    public float MaxArcLength = 6.4f;
    /// <summary>
    /// Largest allowed distance between consecutive chain links.
    /// </summary>
    public float MaxConductionRadius = 300f;
    public float SpawnerOffset = 40;
    /// <summary>
    /// Used by ForwardOffset to push the free arc's end point along z.
    /// </summary>
    public float ZDepthOffset = 500;
    /// <summary>
    /// Mana charged per callback instead of ManaCost when the primary upgrade is owned.
    /// </summary>
    public int ManaCostReduced = 1;
    public int EffectDamage = 1;
    /// <summary>
    /// End point of the free arc when no target is chained. It is refreshed on every targeting
    /// pass.
    /// </summary>
    private Vector3 _dummyPoint = Vector3.zero;

    // Getters
    public Vector3 Origin { get { return GlobalData.Player.VisualCenter.position + (this.GetSpawnDirection() * SpawnerOffset); } }
    public Vector3 ForwardOffset { get { return Vector3.forward * ZDepthOffset; } }
    /// <summary>
    /// Returns the live list itself, so callers see later changes and can change it.
    /// </summary>
    public List<RNRLightningInteractable> Targets { get { return _targets; } }

    // Override
    public override void SetupItemValues()
    {
        base.SetupItemValues();
        
		// The handlers are added here rather than in the constructor. Running SetupItemValues
		// again would subscribe each of them a second time.
		Equipped += new EventsDelegatesAndEnums.NotifyHandler(CreateLightningObjects);
        UnEquipped += new EventsDelegatesAndEnums.NotifyHandler(DestroyLightningObjects);
		ItemBegan += new EventsDelegatesAndEnums.NotifyHandler(BeginLightning);
		// Drops the base squash-stretch on use. SpendPlayerMana plays it instead, and only while
		// targets exist.
		ItemBegan -= new EventsDelegatesAndEnums.NotifyHandler(PlayUseSquashAnim);
		ItemUsed += new EventsDelegatesAndEnums.NotifyHandler(UpdateLightning);
		ItemEnded += new EventsDelegatesAndEnums.NotifyHandler(EndLightning);
		ItemEnded += new EventsDelegatesAndEnums.NotifyHandler(EndShootAnimation);
        DamageType = EventsDelegatesAndEnums.DamageType.Light;
    }

    // Main update for the Light Slot, called from Player
    private void UpdateLightning()
    {
        if (GlobalData.Player.Mana <= 0)
        {
            // With no mana left, the slot-A item is ended and this tick does nothing more.
            GlobalData.Player.Inventory.EndSlotAItem();
            return;
        }

        // Ticks before BeginLightning, or after DeactivateLightning, stop here.
        if (!_isLightningActive) { return; }

        // Targets are reconciled before the arcs are placed, because ConnectTargets reads _targets
        // and the _dummyPoint that the raycast just set.
        this.UpdateTargets(this.GetTargetsRaycast());
        this.ConnectTargets();
        this.UpdateFacingDirection();
        this.PlaceSpawner();
    }

    // Update spawner position
    private void PlaceSpawner()
    {
        Vector3 spawnerPos = this.Origin;
		
		// Get Desired Z Offset
		float offset = RNRLayerManager.Instance.LayerElementOffset / 2.0f;
		// Same half-layer z rule as elsewhere: below the visual center subtracts, above adds.
		if(spawnerPos.y < GlobalData.Player.VisualCenter.position.y)
		{
			spawnerPos.z = GlobalData.Player.VisualCenter.position.z - offset;
		}
		else
		{
			spawnerPos.z = GlobalData.Player.VisualCenter.position.z + offset;
		}
		
        GlobalData.Player.SetSpawnerPosition(spawnerPos);
    }

    // Based on the spawn point, set the actors facing direction
    private void UpdateFacingDirection()
    {
        Vector3 spawnDir = this.GetSpawnDirection();
        // Facing is forced only when the quantized direction differs from the current one, so
        // small aim changes within one direction leave facing alone.
        EventsDelegatesAndEnums.ComplexDirection spawnDirEnum = RNRHelper.Vector2ToComplexDirection(spawnDir);

        // Set the player facing direction
        if (GlobalData.Player.ComplexFacingDirection != spawnDirEnum)
        {
            GlobalData.Player.ForceSetFacingDirection(spawnDir);
        }
    }

    // Connect the arc sections
    private void ConnectTargets()
    {
        // Later in the same tick, PlaceSpawner overwrites this with a z-adjusted position.
        GlobalData.Player.SetSpawnerPosition(this.Origin);
		
		Vector3 offset = Vector3.forward * RNRLayerManager.Instance.LayerElementOffset / 2.0f;
		// The chain start sits at Origin, shifted half a layer offset in +z when above the visual
		// center and in -z when below it.
		Vector3 start = this.Origin.y > GlobalData.Player.VisualCenter.position.y ? this.Origin + offset : this.Origin - offset;
		

        // We got no targets
        if (_targets.Count == 0)
        {
            // With no targets, arc 0 runs from the start to the free end point. This requires
            // _arcs to be non-empty, which holds only after CreateLightningObjects has run on
            // equip.
            RNRLightningArc arc = _arcs[0];
            if (arc == null)
            {
                Debug.Log("Lightning Section is null");
            }

            // The free end is pulled back by ForwardOffset, which is 500 units along z by default.
            arc.Place(start, _dummyPoint - this.ForwardOffset);

            // Disable the other arcs
            for (int i = 1; i < _arcs.Count; ++i)
            {
                _arcs[i].gameObject.SetActive(false);
            }
        }
        // We got targets
        else
        {
            Vector3 origin = start;

            // Connect the arc target
            for (int i = 0; i < _arcs.Count; ++i)
            {
                // Arc i runs from the previous link (or the start, when i is 0) to target i, and
                // arcs past the chain are hidden. Example: 3 targets with 5 arcs places arcs 0 to
                // 2 and hides arcs 3 and 4.
                if (i < _targets.Count)
                {
                    RNRLightningInteractable next = _targets[i];
                    if (i == 0)
                    {
                        if (start.y < GlobalData.Player.VisualCenter.position.y)
                        {
                            // When the start is below the visual center, the first arc begins at
                            // the first target's depth.
                            origin.z = next.AttachPoint.z;
                        }
                    }

                    _arcs[i].Place(origin, next.AttachPoint);
                    origin = next.AttachPoint;
                }
                else
                {
                    _arcs[i].gameObject.SetActive(false);
                }
            }
        }
    }

	/// <summary>
	/// Casts three parallel rays along the spawn direction: from the visual center, and from points
	/// half ContactRadius to either side of it (37.5 units at the default 75). The || stops at the
	/// first ray that hits, so hit holds that ray's result. That hit's transform seeds the chain.
	/// </summary>
	private List<RNRLightningInteractable> GetTargetsRaycast()
	{
        List<RNRLightningInteractable> foundTargets = new List<RNRLightningInteractable>();
		float offset = ContactRadius/2.0f;
		
        Vector3 spawnDir = this.GetSpawnDirection();
		Vector3 tailVisCenter = GlobalData.Player.VisualCenter.position;
		Vector3 frontVisCenter = GlobalData.Player.VisualCenter.position + (RNRHelper.GetPerpendicularLine(spawnDir, -1).normalized * offset);
		Vector3 backVisCenter = GlobalData.Player.VisualCenter.position + (RNRHelper.GetPerpendicularLine(spawnDir, 1).normalized * offset);
		
        RaycastHit hit;
		if(Physics.Raycast(tailVisCenter, spawnDir, out hit, MaxArcLength, ContactLayers.value) ||
			Physics.Raycast(backVisCenter, spawnDir, out hit, MaxArcLength, ContactLayers.value) ||
			Physics.Raycast(frontVisCenter, spawnDir, out hit, MaxArcLength, ContactLayers.value))
		{
            foundTargets = GetTargetChain(hit.transform);
            // A hit with no chainable interactable ends the free arc at the hit point.
            if (foundTargets.Count == 0) { _dummyPoint = hit.point; }
        }
        else
        {
            // With no hit, the free arc reaches MaxArcLength along the direction from the visual
            // center.
            _dummyPoint = GlobalData.Player.VisualCenter.position + (spawnDir.normalized * MaxArcLength);
        }

        return foundTargets;
    }
	
    // Get the beginning targets from point on screen
    private List<RNRLightningInteractable> GetTargets()
    {
        // Candidates start as every registered interactable. The hit one and each examined
        // candidate are removed so that none is visited twice.
        List<RNRLightningInteractable> foundTargets = new List<RNRLightningInteractable>();
        foundTargets.AddRange(RNRLightningInteractable.Interactables);

        List<RNRLightningInteractable> targets = new List<RNRLightningInteractable>();
        Vector3 spawnDir = this.GetSpawnDirection();

        RaycastHit hit;
        // Sphere-cast variant of the search, using ContactRadius as the sphere radius. The
        // chain-building rules match GetTargetChain.
        if (Physics.SphereCast(GlobalData.Player.VisualCenter.position, ContactRadius, spawnDir, out hit, MaxArcLength, ContactLayers.value))
		{
			if(hit.collider.isTrigger)
			{
				Debug.Log("Trigger hit");
			}
			
            Debug.Log("Target found");

            RNRLightningInteractable hitInteractable = hit.transform.GetComponent<RNRLightningInteractable>();
            if (hitInteractable != null && hitInteractable.IsAttachable && hitInteractable.gameObject.activeSelf)
            {
                foundTargets.Remove(hitInteractable);
                _previous = hitInteractable;
                targets.Add(hitInteractable);
                for (int i = 0; i < _chainCount - 1; ++i)
                {
                    if (foundTargets.Count > 0 && _previous.IsConductor)
                    {                        
                        foundTargets.Sort(CompareDistanceToPrevious);
                        RNRLightningInteractable found = foundTargets[0];
                        if (found.IsAttachable && found.gameObject.activeSelf)
                        {
                            if (Vector3.Distance(_previous.AttachPoint, found.AttachPoint) > MaxConductionRadius)
                            {
                                return targets;
                            }
                            _previous = found;
                            targets.Add(found);
                        }
                        foundTargets.Remove(found);
                    }
                    else
                    {
                        return targets;
                    }
                }
            }
            else
            {
                // A hit on something not attachable or inactive only moves the free arc's end to
                // the hit point.
                _dummyPoint = hit.point;
            }
        }
		else
        {
            _dummyPoint = GlobalData.Player.VisualCenter.position + (spawnDir.normalized * MaxArcLength);
        }

        return targets;
    }
	
	// Get Target Chain For Hit Point
	private List<RNRLightningInteractable> GetTargetChain(Transform aHitTransform)
	{
        List<RNRLightningInteractable> foundTargets = new List<RNRLightningInteractable>();
        foundTargets.AddRange(RNRLightningInteractable.Interactables);
		
        List<RNRLightningInteractable> targets = new List<RNRLightningInteractable>();
		
		// Looks on the hit transform first and falls back to UnityHelper.GetComponentUpward when
		// it has none.
		RNRLightningInteractable hitInteractable = aHitTransform.GetComponent<RNRLightningInteractable>();
		if(hitInteractable == null)
		{
			hitInteractable = UnityHelper.GetComponentUpward<RNRLightningInteractable>(aHitTransform);
		}
		
        // The chain starts only from an attachable, active interactable. Otherwise the list comes
        // back empty.
        if (hitInteractable != null && hitInteractable.IsAttachable && hitInteractable.gameObject.activeSelf)
        {
            foundTargets.Remove(hitInteractable);
            _previous = hitInteractable;
            targets.Add(hitInteractable);
            // Adds up to _chainCount - 1 more links. Each step sorts the remaining candidates by
            // distance to _previous and takes the nearest. It stops when no candidates remain, the
            // current link is not a conductor, or the nearest is beyond MaxConductionRadius.
            // Example: with a chain count of 5, a conducting chain yields at most 5 targets.
            for (int i = 0; i < _chainCount - 1; ++i)
            {
                if (foundTargets.Count > 0 && _previous.IsConductor)
                {                        
                    foundTargets.Sort(CompareDistanceToPrevious);
                    RNRLightningInteractable found = foundTargets[0];
                    // A nearest candidate that is not attachable or is inactive is dropped but
                    // still uses up one iteration.
                    if (found.IsAttachable && found.gameObject.activeSelf)
                    {
                        if (Vector3.Distance(_previous.AttachPoint, found.AttachPoint) > MaxConductionRadius)
                        {
                            return targets;
                        }
                        _previous = found;
                        targets.Add(found);
                    }
                    foundTargets.Remove(found);
                }
                else
                {
                    return targets;
                }
            }
        }
      
        return targets;
	}

    // Sort by distance order
    private static int CompareDistanceToPrevious(RNRLightningInteractable a, RNRLightningInteractable b)
    {
        // Orders by ascending distance to _previous, which must be set before Sort is called.
        float d1 = Vector3.Distance(a.AttachPoint, _previous.AttachPoint);
        float d2 = Vector3.Distance(b.AttachPoint, _previous.AttachPoint);
        return d1.CompareTo(d2);
    }

    // Take the found targets and add / remove / combine them with the actually targets
    private void UpdateTargets(List<RNRLightningInteractable> aFoundTargets)
    {
        // Store old first
        RNRLightningInteractable oldFirst = null;
        if (_targets.Count > 0)
        {
            oldFirst = _targets[0];
        }

        // A snapshot is taken because AddTarget and RemoveTarget change _targets while these loops
        // run.
        List<RNRLightningInteractable> oldTargets = new List<RNRLightningInteractable>();
        oldTargets.AddRange(_targets);
        // Add new ones
        for (int i = 0; i < aFoundTargets.Count; ++i)
        {
            RNRLightningInteractable newObj = aFoundTargets[i];
            if (!oldTargets.Contains(newObj))
            {
                // A newly found object at chain index i is attached with arc i's damage info.
                // Example: a new third link uses _arcs[2].
                AddTarget(newObj, _arcs[i]);
            }
        }


        // remove old ones
        for (int i = 0; i < oldTargets.Count; ++i)
        {
            RNRLightningInteractable oldObj = oldTargets[i];
            if (!aFoundTargets.Contains(oldObj))
            {
                // Objects that dropped out of the chain are detached.
                RemoveTarget(oldObj);
            }
        }

        // Store new ones
        _targets.Clear();
        // Rebuilding from the found list replaces the entries AddTarget appended, so _targets
        // follows the chain order.
        _targets.AddRange(aFoundTargets);

        // Set new spend mana function
        if (_targets.Count > 0)
        {
            RNRLightningInteractable newFirst = _targets[0];
            if (newFirst != oldFirst)
            {
                // The mana callback moves to the new first link and is removed from the old one.
                // An unchanged first link keeps its subscription.
                newFirst.LightningEffect += this.SpendPlayerMana;
                if (oldFirst != null)
                {
                    oldFirst.LightningEffect -= this.SpendPlayerMana;
                }
            }
        }
        else
        {
            if (oldFirst != null)
            {
                oldFirst.LightningEffect -= this.SpendPlayerMana;
            }
        }
    }

    // Spend player mana callback
    private void SpendPlayerMana()
    {
        // Damage is computed before the mana charge, so all arcs carry the value for this
        // callback.
        this.DetermineLightningDamage();

        for (int i = 0; i < _targets.Count; ++i)
        {
            RNRLightningInteractable curTarget = _targets[i];
            if (curTarget != null && curTarget.IsDamagable)
            {
                if (curTarget.tag == "Enemy" || curTarget.tag == "Boss")
                {
                    // Mana is charged once per callback when any damagable Enemy or Boss is
                    // chained. Example: with the primary upgrade the charge is ManaCostReduced (1
                    // by default).
                    int manaAmt = HasPrimaryUpgrade ? ManaCostReduced : ManaCost;
                    GlobalData.Player.SpendMana(manaAmt);
                    break;
                }
            }
        }
		
		if(_targets.Count > 0)
		{
			GlobalData.Player.Actor.PlaySquashStretch(UseSquashAnim);
		}
    }

    private void DetermineLightningDamage()
    {
        // Damage starts as ability buffs plus DamageNormal. With buff charges left and an Enemy or
        // Boss chained, DamageBuffed replaces DamageNormal and one charge is used per call.
        // Example: buffs 2, DamageNormal 1, DamageBuffed 3 gives 4 with a charge and 3 without.
        // The status icon is removed when the charges run out.
        int damage = GlobalData.Player.StatusEffects.AbilityBuffs;
        damage += DamageNormal;
        if (EssenceBuffCount > 0)
        {
            
            for (int i = 0; i < _targets.Count; ++i)
            {
                RNRLightningInteractable curTarget = _targets[i];
                if (curTarget.tag == "Enemy" || curTarget.tag == "Boss")
                {
                    damage -= DamageNormal;
                    damage += DamageBuffed;
                    EssenceBuffCount--;
                    if (EssenceBuffCount <= 0)
                    {
                        GlobalData.UIManager.StatusEffectsUI.RemoveStatusIcon("STATUS_Lightning");
                    }
                    break;
                }
            }  
        }

        for (int i = 0; i < _arcs.Count; ++i)
        {
            // Every arc gets the same damage, including hidden ones.
            _arcs[i].DamageInfo.StaticDamage = damage;
        }
    }
		
	// Create Lightning Objects from the prefab on equip of item
    private void CreateLightningObjects()
    {
        _arcs.Clear();
        // The arc count is fixed when the item is equipped, so a later secondary upgrade changes
        // it only on the next equip. Example: with the upgrade, 7 arcs are created.
        _chainCount = HasSecondaryUpgrade ? ChainCountUpgraded : ChainCountNormal;
        for (int i = 0; i < _chainCount; ++i)
        {
            GameObject ltnGO = (GameObject)GameObject.Instantiate(UsePrefab);
            ltnGO.name = ("Arc " + i);
            _arcs.Add(ltnGO.GetComponent<RNRLightningArc>());
            // Arcs start hidden until ConnectTargets places them.
            ltnGO.SetActive(false);
        }
    }

    // UnEquip, Destroy Lightning Objects
    private void DestroyLightningObjects()
    {
        // Ending the lightning first detaches every interactable before its arc is destroyed.
        this.EndLightning();
        GlobalData.Player.EndSpawner();
        for (int i = _arcs.Count - 1; i >= 0; i--)
        {
            UnityEngine.Object.Destroy(_arcs[i].gameObject);
        }
        _arcs.Clear();
    }

    // Shoot Lightning
    private void BeginLightning()
    {
        this.PlayShootAnimation();
        this.ActivateLightning();
    }

    private void EndLightning()
    {
        this.EndShootAnimation();
        this.DeactivateLightning();
    }

    private void PlayShootAnimation()
    {
        GlobalData.Player.SetAnimationState("Shoot In");
    }

    private void EndShootAnimation()
    {
        GlobalData.Player.SetAnimationState("Shoot Out");
    }

    public void ActivateLightning()
    {
        // Activation happens only while this is slot A's item. Otherwise UpdateLightning stops at
        // the active check.
        if (GlobalData.Player.Inventory.SlotAItem != this)
        {
            return;
        }

        _isLightningActive = true;
    }

    public void DeactivateLightning()
    {
        _isLightningActive = false;
        for (int i = 0; i < _arcs.Count; ++i)
        {
            _arcs[i].gameObject.SetActive(false);
        }

        // Every registered interactable is detached and loses the mana callback, not just the
        // current targets. Removing a handler that was never added has no effect.
        for (int i = 0; i < RNRLightningInteractable.Interactables.Count; ++i)
        {
            RNRLightningInteractable obj = (RNRLightningInteractable)RNRLightningInteractable.Interactables[i];
            if (obj.IsLightningAttached)
            {
                obj.RemoveLightning();
            }
            obj.LightningEffect -= this.SpendPlayerMana;
        }

        _targets.Clear();
    }

    // Adding a target to the lightning
    private void AddTarget(RNRLightningInteractable aInteractable, RNRLightningArc aArc)
    {
        if (aInteractable != null)
        {
            _targets.Add(aInteractable);
            // Hands the interactable the damage info of the arc it is paired with.
            aInteractable.AttachLightning(aArc.DamageInfo);
        }
    }

    // Removing a target from the lightning
    private void RemoveTarget(RNRLightningInteractable aInteractable)
    {
        if (aInteractable != null)
        {
            aInteractable.RemoveLightning();
            _targets.Remove(aInteractable);
        }
    }

    // Clear list of targets
    private void ClearTargets()
    {
        // Walks backwards because RemoveTarget removes entries from _targets during the loop.
        for (int i = _targets.Count - 1; i >= 0; --i)
        {
            RNRLightningInteractable curTarget = _targets[i];
            RemoveTarget(curTarget);
        }
        _targets.Clear();
    }
}
