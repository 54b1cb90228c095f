/*
 * Keeps a pool of four point-arrow objects created in Start and parked out of view at (999, 999,
 * 999). Each scoring event plays a panned sound for the move and activates the next arrow in
 * round-robin order. Both are skipped entirely in tutorial mode.
 */
using UnityEngine;

public class PointDisplayManager : MonoBehaviour
{
	public Texture2D[] pointTexture = new Texture2D[6];
	public float scale;

	public GameObject pointArrowPrefab;
	
	/// <summary>
	/// playSound uses only slots 0, 1 and 3.
	/// </summary>
	public AudioClip[] tinyNoise = new AudioClip[5];

	private pointArrow[] arrow = new pointArrow[4];

	/// <summary>
	/// Index of the next arrow to reuse. It wraps from 3 back to 0, so a fifth event reuses the
	/// first arrow.
	/// </summary>
	private int currentPointArrow;
	
	private AudioSource audioSource;
	
	private Game gameScript;

    void Start()
    {
		for(int i = 0; i < arrow.Length; i++)
		{
			GameObject pointPrefab = Instantiate(pointArrowPrefab) as GameObject;
			arrow[i] = pointPrefab.GetComponent<pointArrow>();
			pointPrefab.transform.position = new Vector3(999, 999, 999);			
		}		

		audioSource = GetComponent<AudioSource>();
		init();
		
		GameObject game = GameObject.Find("Game");
		gameScript = game.GetComponent<Game>();
    }	


	public void init ()
	{
		currentPointArrow = 0;
	}

	
	/// <summary>
	/// The two overloads differ only in where the arrow is placed: by player index here, or by
	/// world position in the other.
	/// </summary>
	public void newArrow (int points, int player, int playerMove)
	{		
		if(!gameScript.tutorial)
		{
			playSound(playerMove);
			
			arrow[currentPointArrow].activate (points, player);
			currentPointArrow++;
			if(currentPointArrow == arrow.Length) 
				currentPointArrow = 0;
		}
	}	
	
	
	public void newArrow (int points, Vector3 pos, int playerMove)
	{		
		if(!gameScript.tutorial)
		{
			playSound(playerMove);
			
			arrow[currentPointArrow].activate (points, pos);
			currentPointArrow++;
			if(currentPointArrow == arrow.Length) 
				currentPointArrow = 0;
		}
	}	
	
	
	/// <summary>
	/// Right and left share clip 0, panned to +0.8 and -0.8. Up and down share clip 1, panned to 0
	/// and 0.5. Move 5 uses clip 3, and any other value plays nothing.
	/// </summary>
	private void playSound (int playerMove)
	{
		if(playerMove == 1) // Right
		{			
			audioSource.clip = tinyNoise[0];
			audioSource.pan = 0.8f;
			audioSource.Play();
		}
		else if(playerMove == 2) // Left
		{
			audioSource.clip = tinyNoise[0];
			audioSource.pan = -0.8f;
			audioSource.Play();
		}
		else if(playerMove == 3) // Up
		{
			audioSource.clip = tinyNoise[1];
			audioSource.pan = 0;
			audioSource.Play();
		}
		else if(playerMove == 4) // Down
		{
			audioSource.clip = tinyNoise[1];
			audioSource.pan = 0.5f;
			audioSource.Play();
		}
		else if(playerMove == 5)
		{
			audioSource.clip = tinyNoise[3];
			audioSource.pan = 0.5f;
			audioSource.Play();
		}
	}
}
