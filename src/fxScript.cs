/*
 * Switches the scene between three looks: light with the stage, shadow over a nature background,
 * and a mirror box. It swaps lights, ambient colour and the background material for each. During
 * gameState 2, Update scrolls and tints that material. In shadow and mirror modes it regularly
 * starts a web image search, polls it with Invoke, and writes the downloaded image into
 * natureBackground. It also plays sound clips and emits fireworks.
 */
using UnityEngine;
using System.Xml;

public class fxScript : MonoBehaviour {
	
	/*	fxMode = 0 // Light
	    fxMode = 1 // Shadow
	    fxMode = 2 // Mirrors
	*/	
	
	public AudioClip[] clip = new AudioClip[3];
	public AudioClip winSound;
	public Texture2D lineBackground;
	public Texture2D natureBackground;
	public TextAsset testHTML;

	/// <summary>
	/// One term is drawn at random per search. Mirror mode always uses a fixed term instead.
	/// </summary>
	private string[] search = {"Romantic", "80s", "vintage", "rustical", "retro", "stage", "romantic nature", "jewelry", "stereo", "erotic", "exotic animal", "showmaster"};
	private AudioSource source;
	private GameObject stage;
	private GameObject light1;
	private GameObject light2;
	private GameObject mirrorBox;
	private Material backgroundMaterial;
	private Vector2 backgroundTextureScale;
	private ParticleSystem particleSystem;
	private WWW www;
	private int loadAttempts;
	/// <summary>
	/// Cleared after a search or image download runs out of attempts, which stops all later
	/// fetches.
	/// </summary>
	private bool webActive = true;
	
	private Color clr = new Color();
	/// <summary>
	/// Adds moveIndicatorEaseSpeed each frame in gameState 2. It drives the texture offset and the
	/// blue channel of the tint.
	/// </summary>
	private float count;
	private Game gameScript;
	
	public int fxMode;
	/// <summary>
	/// Holds the four figures' shadows plus the player's. Shadow mode hides them all.
	/// </summary>
	private SkinnedMeshRenderer[] blopshadow = new SkinnedMeshRenderer[5];
	
	
	void Start()
	{
		source = GetComponent<AudioSource>();	
		GameObject game = GameObject.Find("Game");
		gameScript = game.GetComponent<Game>();
		particleSystem = GetComponent<ParticleSystem>();

		if(!gameScript.tutorial)
			stage = GameObject.Find("stage_white");
		else
			stage = GameObject.Find("tutorial_stage");
		light1 = GameObject.Find("Directional light1");
		light2 = GameObject.Find("Directional light2");
		backgroundMaterial = GameObject.Find("background").renderer.material;		
		// The original tiling is saved because shadowMode resets it to (1,1) and lightMode
		// restores it.
		backgroundTextureScale = backgroundMaterial.GetTextureScale("_MainTex");
		
		blopshadow[0] = GameObject.Find("figure1/BlopShadow").GetComponent<SkinnedMeshRenderer>();
		blopshadow[1] = GameObject.Find("figure2/BlopShadow").GetComponent<SkinnedMeshRenderer>();
		blopshadow[2] = GameObject.Find("figure3/BlopShadow").GetComponent<SkinnedMeshRenderer>();
		blopshadow[3] = GameObject.Find("figure4/BlopShadow").GetComponent<SkinnedMeshRenderer>();
		blopshadow[4] = GameObject.Find("player/BlopShadow").GetComponent<SkinnedMeshRenderer>();
		
		mirrorBox = GameObject.Find("mirror_box");
		
		loadFromWeb();
	}
		
	
	public void playClip (int index) 
	{
		source.Stop();				
		source.clip = clip[index];
		source.Play();				
	}
	
	private void Update () 
	{		
		if(gameScript.gameState == 2)
		{			
			if(fxMode != 2)
			{
				// Red and green stay at 1 while blue follows sin(count).
				clr = new Color(1, 1, Mathf.Sin(count));
				backgroundMaterial.SetColor("_Color", clr);
			}
			
			if(fxMode == 0)
			{
				count += gameScript.moveIndicatorEaseSpeed * 1.0f;
				backgroundMaterial.mainTextureOffset = new Vector2(0, count);
			}
			else if(fxMode == 1)
			{
				
				count += gameScript.moveIndicatorEaseSpeed * 1.0f;		
				backgroundMaterial.mainTextureOffset = new Vector2(Random.value * 0.01f, count * 0.2f);

				// Each time count passes 10, a new image is fetched and count restarts. In light
				// mode count is never reset.
				if(count > 10)
				{
					loadFromWeb();
					count = 0;			
				}
			}
			else if(fxMode == 2)
			{
				
				count += gameScript.moveIndicatorEaseSpeed * 1.0f;		
				backgroundMaterial.mainTextureOffset = new Vector2(Random.value * 0.005f, Random.value * 0.005f);

				if(count > 10)
				{
					loadFromWeb();
					count = 0;			
				}
			}
		}
	}
	
	public void shadowMode()
	{
		fxMode = 1;
		light1.active = false;
		light2.active = false;
		stage.SetActiveRecursively(false);
		mirrorBox.active = false;
		RenderSettings.ambientLight = Color.black;
		// The background material is fetched again because mirrorMode points backgroundMaterial at
		// the mirror box.
		backgroundMaterial = GameObject.Find("background").renderer.material;
		backgroundMaterial.SetTexture("_MainTex", natureBackground);	
		backgroundMaterial.SetTextureScale("_MainTex", Vector2.one);
			
		for(int i = 0; i < blopshadow.Length; i++)
			blopshadow[i].renderer.enabled = false;
	}
	
	
	public void lightMode()
	{				
		fxMode = 0;	
		light1.active = true;
		light2.active = true;
		stage.active = true;
		mirrorBox.active = false;
		
		if(!gameScript.tutorial)
			RenderSettings.ambientLight = new Color(0.654902f,0.4117647f,0.62352943f,1);		
		stage.SetActiveRecursively(true);
		backgroundMaterial = GameObject.Find("background").renderer.material;
		backgroundMaterial.SetTexture("_MainTex", lineBackground);		
		backgroundMaterial.SetTextureScale("_MainTex", backgroundTextureScale);
		
		for(int i = 0; i < blopshadow.Length; i++)
			blopshadow[i].renderer.enabled = true;
	}
	
	public void mirrorMode()
	{				
		fxMode = 2;		
		light1.active = false;
		light2.active = false;
		stage.active = false;
		mirrorBox.active = true;
		RenderSettings.ambientLight = new Color(1, 0.8f, 0.8f, 1);
		// From here on, Update's texture jitter applies to the mirror box material.
		backgroundMaterial = mirrorBox.renderer.material;
		
		stage.SetActiveRecursively(false);
		
		for(int i = 0; i < blopshadow.Length; i++)
			blopshadow[i].renderer.enabled = true;
	}
	
	
	public void emitFireWorks()
	{
		particleSystem.Emit(200);
	}
	
	
	public void killFireworks()
	{
		particleSystem.Clear();
	}
	
	
	public void playWinSound()
	{
		source.Stop();				
		source.clip = winSound;
		source.Play();			
	}
	
	/// <summary>
	/// Builds a photo-search request for a random term, starts the download, and checks it one
	/// second later.
	/// </summary>
	private void loadFromWeb()
	{
		if(webActive)
		{			
			string searchTerm = search[Random.Range(0, search.Length)];
			
			if(fxMode == 2)
				searchTerm = "crystal";
			
			Debug.Log("Image search term: " + searchTerm);
			string url = "http://api.flickr.com/services/rest/?method=flickr.photos.search&api_key=YOUR_FLICKR_API_KEY&license=7&text=" + searchTerm;
		    www = new WWW(url);
			// Polling left from an earlier search or image stops; the new search gets its own 30 tries.
			CancelInvoke();
			loadAttempts = 0;
			Invoke("checkSearchLoad", 1);
		}
	}	
	
	
	/// <summary>
	/// Polls once a second, up to 30 tries. A finished request with an error also lands in the else
	/// branch and counts down. When a result arrives, a random photo is picked and its image
	/// address is built from attributes 0, 2, 3 and 4, read by position as id, secret, server and
	/// farm. An empty result starts a new search.
	/// </summary>
	private void checkSearchLoad()
	{
		if(www.isDone && www.error == null) // done and no errors
		{			
			Debug.Log("Received image result.");
			
			XmlDocument xml = new XmlDocument();        // Create an XML document object
			// With no resolver, the parser does not fetch external resources the response refers
			// to.
			xml.XmlResolver = null;
			xml.LoadXml(www.text);    // Load the XML with the photo search result.
    		XmlNodeList xnl = xml.GetElementsByTagName("photo");   // Create a list of all photo tags
		
			if(xnl.Count == 0)
			{
				loadFromWeb();
				Debug.Log("No search results. Retrying ...");				
			}
			else
			{
				// Select a random result item and load it for use as environment texture.
				int rand = Random.Range(0, xnl.Count);
				XmlAttributeCollection attributes = xnl[rand].Attributes;
				string id = attributes[0].Value;
				string secret = attributes[2].Value;
				string server = attributes[3].Value;
				string farm = attributes[4].Value;
				string fullUrl = "http://farm" + farm + ".staticflickr.com/" + server + "/" + id + "_" + secret + ".jpg";
				Debug.Log(fullUrl);
				www = new WWW(fullUrl);
				loadAttempts = 0;
				Invoke("checkImageLoad", 1);
			}
		}
		else
		{
			loadAttempts++;
			
			if(loadAttempts < 30)
				Invoke("checkSearchLoad", 1);				
			else
			{
				Debug.Log("No image search result available. Stopping all attempts.");
				webActive = false;
			}
		}
	}
	
	
	/// <summary>
	/// Gives the image download up to 10 one-second polls, then stops all web loading.
	/// </summary>
	private void checkImageLoad()
	{
		if(www.isDone)
		{
			// The downloaded image overwrites natureBackground in place; a failed download leaves it.
			if(www.error == null)
				www.LoadImageIntoTexture(natureBackground);
		}
		else 
		{
			loadAttempts++;
		
			if(loadAttempts < 10)
				Invoke("checkImageLoad", 1);		
			else
			{
				Debug.Log("Loading external texture timeout. Stopping all attempts.");
				webActive = false;
			}
		}
	}
}
