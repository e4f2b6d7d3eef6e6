/*
 * Base for single-use items. Each use fires ItemBegan, which decrements the stack, spawns the
 * optional use particle at the player and plays the optional use sound, in that order.
 * SetupItemValues must run before DropIndex is read, because that is where DropIcon is resolved to
 * an index in the drop atlas.
 */
using UnityEngine;

public class INVConsumable : INVUsableItem
{
    public GameObject UseParticle;
    public AudioClip UseSound;
    public string DropIcon = string.Empty;
    /// <summary>
    /// Stays 0 until SetupItemValues looks up DropIcon.
    /// </summary>
    private int _dropIndex;

    // Getter for drop index
    public int DropIndex { get { return _dropIndex; } }
    
    // Constructor
    public INVConsumable()
    {
        this.ItemBegan += this.DecrementCount;
        this.ItemBegan += this.SpawnUseParticle;
        this.ItemBegan += this.PlayUseSound;
    }

    // Spawn Use Particle
    public void SpawnUseParticle()
    {
        if (UseParticle != null)
        {
            GameObject go = (GameObject)GameObject.Instantiate(UseParticle, GlobalData.Player.VisualCenter.position + GlobalData.Player.UseParticleOffset, UseParticle.transform.rotation);
            // Parented to the player's visual center so the effect follows the player while it
            // plays.
            go.transform.parent = GlobalData.Player.VisualCenter;
        }
    }

    // Play Use Sound
    public void PlayUseSound()
    {
        if (UseSound != null) {
            GlobalData.Player.audio.PlayOneShot(UseSound, 1.0f);
        }
    }

    // Override
    public override void SetupItemValues()
    {
        base.SetupItemValues();
        _dropIndex = GlobalData.Instance.DropAtlas.GetIndexByName(DropIcon);
    }

    // Called when we need to decrement the count of this item
    public void DecrementCount()
    {
        Count--;
        // Clamping keeps Count between 0 and GetMaxCount. A use at 0 stays at 0, and a subclass's
        // upgraded cap is respected.
        Count = Mathf.Clamp(Count, 0, this.GetMaxCount());
    }
}
