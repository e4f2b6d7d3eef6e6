/*
 * Subscribes OpenShop to the base class's InteractionBegin event on start.
 */
using UnityEngine;

public class RNRShopTrigger : RNRInteractableObject
{	
	protected override void Start()
	{
		base.Start();
		InteractionBegin += OpenShop;
	}
	
	private void OpenShop()
	{
	}
}
