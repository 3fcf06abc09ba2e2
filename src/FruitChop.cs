/*
 * Pushes the two halves of a chopped fruit apart as soon as it spawns and destroys the whole
 * object after killTime seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FruitChop : MonoBehaviour
{
	public Rigidbody fruitFront;
	public Rigidbody fruitBack;
	public float topForce;
	public float bottomForce;
	public Vector3 explosionOffset;
	public float killTime;
	
	public void Awake()
	{
		Init();
	}
	
	public void Init()
	{
		// determine explosion offset
		if (this.transform.position.x > 0)
			explosionOffset = new Vector3(0.5f, 0, 0);
		else
			explosionOffset = new Vector3(-0.5f, 0, 0);
		
		explosionOffset += this.transform.position;
		
		ExplodeFruit();
	}
	
	public void ExplodeFruit()
	{	
		// Radius 10 for both halves; the back half gets a much larger upward modifier, 100 against
		// 10.
		fruitFront.AddExplosionForce(topForce, explosionOffset, 10f, 10);
		fruitBack.AddExplosionForce(bottomForce, explosionOffset, 10f, 100);
		StartCoroutine(Cleanup());
	}
	
	IEnumerator Cleanup()
	{
		yield return new WaitForSeconds(killTime);
		Object.Destroy(this.gameObject);
	}
}
