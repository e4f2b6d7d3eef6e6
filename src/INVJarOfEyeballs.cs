/*
 * Equipment that adds one option through the player's option manager on each use and plays the
 * drop animation. It is usable only while the manager reports room.
 */
using UnityEngine;

[System.Serializable]
public class INVJarOfEyeballs : INVEquipment
{
	public int CurrentEyeballCount = 0;
	public int MaxActiveCount = 5;
	
	public GameObject BulletFire;
	public GameObject BulletShadow;
	public GameObject BulletIce;
	public GameObject BulletElectric;

	public INVJarOfEyeballs()
	{
		ItemBegan += SpawnOption;
		ItemBegan += PlayDropAnimation;
	}
	
	public override void SetupItemValues ()
	{
		base.SetupItemValues ();
	}
	
	public override bool CanBeUsed()
	{
		return Count > 0 && GlobalData.Player.OptionManager.HasRoom;
	}
	
	private void SpawnOption()
	{
		GlobalData.Player.OptionManager.AddOption();
	}
}
