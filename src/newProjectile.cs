/*
 * On any collision, spawns the explosion if one is set, then destroys the projectile.
 */
using UnityEngine;

public class newProjectile : MonoBehaviour {

	public GameObject explosion;
	
	void OnCollisionEnter()
	{
		if(explosion)
		{
			Instantiate(explosion,transform.position,Quaternion.identity);
		}
		Destroy(gameObject);
	}
}
