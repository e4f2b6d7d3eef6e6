/*
 * Keeps every instance in the static Removers list while it exists, so KillAllBulletsOnScreen can
 * reach it. DestroySelf kills a living health component; otherwise it flags the object to be
 * destroyed in the next LateUpdate.
 */
using UnityEngine;
using System.Collections.Generic;

public class RNR_CutsceneRemover : MonoBehaviour {
    public static List<RNR_CutsceneRemover> Removers = new List<RNR_CutsceneRemover>();

    private bool _IsDestory;
    private RNRHealthComponent _Health;

	// Use this for initialization
	void Awake () {
        Removers.Add(this);
        _Health = GetComponent<RNRHealthComponent>();

	}

    private void LateUpdate() {
        
        if (!_IsDestory) { return; }

        Destroy(gameObject);
    }

    private void OnDestroy() {
        Removers.Remove(this);
    }

    public void DestroySelf() {

        if (_Health != null && _Health.IsAlive) {

            _Health.KillObject();
        }
        else {

            _IsDestory = true;
        }
    }
}
