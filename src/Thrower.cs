/*
 * Launches a pill target from below the stage on a random timer while gameState is 2. FixedUpdate
 * moves it upward until it stops rising, and hit hides it and bursts particles. init needs the
 * references set in Start and begins the throw timer.
 */
using UnityEngine;

public class Thrower : MonoBehaviour {

	private Transform pill;
    private ParticleSystem pillExplosion;
	
	private Game gameScript;
	
	private bool pillFlying;
	private Vector3 pillVelocity;
	private Vector3 pillAngularVelocity;
	
	private void Start () 
	{
		pill = GameObject.Find("pill").transform;
        pillExplosion = pill.gameObject.GetComponent<ParticleSystem>();
 		GameObject game = GameObject.Find("Game");
		gameScript = game.GetComponent<Game>();	
	}
	

	public void init()
	{
		pillExplosion.Stop();
		Invoke("throwPill", 1);
		pill.renderer.enabled = false;
		pillFlying = false;
	}
	
	
	/// <summary>
	/// If the pill is still on screen, it checks again in 1 s. A fresh throw starts on the side
	/// away from the active player: x from 2 to 18 for player 0, or -18 to -2 otherwise. The next
	/// attempt comes after 0 to 10 s. If gameState is not 2, nothing is rescheduled.
	/// </summary>
	private void throwPill()
	{
		if(gameScript.gameState == 2 && pill.renderer.isVisible)
		{
			Invoke("throwPill", 1);
		}
		else if(gameScript.gameState == 2)
		{
			float startX;
			
			if(gameScript.activePlayer == 0)
			{
				startX = Random.value * 16 + 2;
			}
			else
			{
				startX = -Random.value * 16 - 2;
			}
			
			pill.position = new Vector3(startX, -20, -100);		
			// The pill drifts up to ±0.1 sideways and rises 0.5 per fixed step. With 0.003
			// subtracted each step, it stops after about 167 steps at its peak.
			pillVelocity = new Vector3(-0.1f + Random.value * 0.2f, 0.5f, 0);
			pillAngularVelocity = new Vector3(20, 0, 0);	
			pillFlying = true;
			pill.renderer.enabled = true;
			pill.collider.enabled = true;
			pillExplosion.Stop();
			Invoke("throwPill", Random.value * 10);
		}		
	}

	
	public void hit()
	{
		pillFlying = false;
		pill.renderer.enabled = false;
		pill.collider.enabled = false;
        pillExplosion.Emit(10);
	}
	
	
	private void FixedUpdate()
	{
		if(pillFlying)
		{
			pill.position += pillVelocity;
			// Spins 5 degrees about both x and y on each fixed step.
			pill.transform.Rotate(Vector3.right * 5);
			pill.transform.Rotate(Vector3.up * 5);

			pillVelocity -= new Vector3(0, .003f, 0);
			
			if(pillVelocity.y < 0)
			{
				pillFlying = false;
			}
		}
	}
}
