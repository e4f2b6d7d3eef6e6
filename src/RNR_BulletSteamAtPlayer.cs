/*
 * In Start, spawns BulletCount inactive projectiles as children at this position. StartFiring then
 * activates them one by one, ShootInterval seconds apart, each set to follow the player's visual
 * center and turned toward it.
 */
using UnityEngine;
using System.Collections;

public class RNR_BulletSteamAtPlayer : MonoBehaviour {

    public GameObject Prefab;
    public int BulletCount;
    public float ShootInterval;

    private RNRProjectile[] Bullets;

	// Use this for initialization
	void Start () {

        Bullets = new RNRProjectile[BulletCount];

        for (int i = 0; i < Bullets.Length; ++i) {

            GameObject obj = (GameObject)Instantiate(Prefab);
            Bullets[i] = obj.GetComponent<RNRProjectile>();
            obj.SetActive(false);
            obj.transform.parent = transform;
            obj.transform.position = transform.position;
        }
	}


    [RNRMessengableAttribute]
    public void StartFiring() {

        StartCoroutine("ShootBullet");
    }

    private IEnumerator ShootBullet() {

        for (int i = 0; i < Bullets.Length; ++i) {

            RNRProjectile current = Bullets[i];
            // A slot is null when the prefab has no RNRProjectile; it is skipped with no wait.
            if (current != null) {

                current.FollowTarget = GlobalData.Player.VisualCenter;
                // The angle is taken at firing time, from this object toward the player.
                current.transform.rotation = RNRHelper.GetZRotation(GlobalData.Player.VisualCenter.position - transform.position);

                current.gameObject.SetActive(true);
                yield return new WaitForSeconds(ShootInterval);
            }
        }

    }
    
}
