/*
 * Holds a monster name and caches the object's health component at start.
 */
using UnityEngine;

public class RNRMonsterBox : MonoBehaviour
{
    public string MonsterName = string.Empty;

    private RNRHealthComponent _health;

	// Use this for initialization
	void Start ()
    {
        _health = GetComponent<RNRHealthComponent>();
	}
}
