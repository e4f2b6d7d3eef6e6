// Plays the physics engine's part in the zones' fights, which the stand-in does not simulate: each
// fixed step, a collider of the enemies' side (an enemy or boss, a shot aimed at the player, a
// trigger waiting for him) that overlaps one of the player's side (the player, his shots) in the
// XY plane, where the game is laid out, gets what Unity sends: OnTriggerEnter/Exit when either is a
// trigger, else OnCollisionEnter/Exit, on both objects.
using System.Collections.Generic;
using UnityEngine;

public class Contacts : MonoBehaviour
{
	private HashSet<(Collider, Collider)> _touching = new HashSet<(Collider, Collider)>();

	private void FixedUpdate()
	{
		List<Collider> enemySide = new List<Collider>();
		List<Collider> playerSide = new List<Collider>();
		foreach (Collider collider in FindObjectsOfType(typeof(Collider)))
		{
			if (!collider.enabled)
				continue;
			if (IsPlayerSide(collider))
				playerSide.Add(collider);
			else if (IsEnemySide(collider))
				enemySide.Add(collider);
		}

		HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		foreach (Collider enemy in enemySide)
			foreach (Collider player in playerSide)
				// A trigger waiting for the player meets him only, not his shots.
				if (enemy.enabled && player.enabled && Overlap(enemy.bounds, player.bounds) && (player.CompareTag("Player") || enemy.GetComponent<RNRPlayerTrigger>() == null))
				{
					touching.Add((enemy, player));
					if (!_touching.Contains((enemy, player)))
						Send(enemy, player, "Enter");
				}
		foreach ((Collider enemy, Collider player) in _touching)
			if (!touching.Contains((enemy, player)) && enemy != null && player != null && enemy.enabled && player.enabled)
				Send(enemy, player, "Exit");
		_touching = touching;
	}

	private static bool IsPlayerSide(Collider aCollider)
	{
		return UnityHelper.GetComponentUpward<RNRPlayer>(aCollider.transform) != null || Targets(aCollider, "Enemy") || Targets(aCollider, "Boss");
	}

	private static bool IsEnemySide(Collider aCollider)
	{
		RNRActor actor = UnityHelper.GetComponentUpward<RNRActor>(aCollider.transform);
		return (actor != null && (actor.CompareTag("Enemy") || actor.CompareTag("Boss"))) || Targets(aCollider, "Player") || aCollider.GetComponent<RNRPlayerTrigger>() != null;
	}

	private static bool Targets(Collider aCollider, string aTag)
	{
		RNRContactDamage damage = aCollider.GetComponent<RNRContactDamage>();
		return damage != null && damage.DamageInfo != null && damage.DamageInfo.Targets.Contains(aTag);
	}

	private static bool Overlap(Bounds a, Bounds b)
	{
		return a.min.x <= b.max.x && a.max.x >= b.min.x && a.min.y <= b.max.y && a.max.y >= b.min.y;
	}

	private static void Send(Collider a, Collider b, string aPhase)
	{
		if (a.isTrigger || b.isTrigger)
		{
			a.gameObject.SendMessage("OnTrigger" + aPhase, b, SendMessageOptions.DontRequireReceiver);
			b.gameObject.SendMessage("OnTrigger" + aPhase, a, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			a.gameObject.SendMessage("OnCollision" + aPhase, new Collision(b), SendMessageOptions.DontRequireReceiver);
			b.gameObject.SendMessage("OnCollision" + aPhase, new Collision(a), SendMessageOptions.DontRequireReceiver);
		}
	}
}
