/*
 * Gives a breakable block five points of life that attacks wear down through BotAttack, swapping
 * in more damaged materials, spawning hit particles and playing a hit sound. The sound depends on
 * the current player and on the block's material. The material is read from the object's name
 * (Wood, Ice, Metal, Coal, Stone or Glass). Two special attacks rename the block, which changes
 * how every later hit, sound and Reset treats it. At zero life the block is destroyed, or, in the
 * level editor, only hidden so that Reset can restore it.
 */
using UnityEngine;

public class obstacle : MonoBehaviour {

	public struct Life
	{
		public int KelvinLife;
		public int NewtonLife;
		public int GlobalLife;
		public int DezibleLife; 
		
	}
	public Life myLife;
	
	private Material[] coal;
	private Material[] woodBroken;
	private Material[] iceBroken;
	private Material[] metalBroken;
	private Material[] rubberBroken;
	private Material[] stoneBroken;
	private Material[] glassBroken;
	private bool OnceLumenDP2;
	private bool OnceKelvinDP2;

	// Use this for initialization
	void Start ()
	{
		OnceLumenDP2 = false;
		OnceKelvinDP2 = false;
		// Only GlobalLife is counted down by attacks; the other Life fields are set only by Reset.
		myLife = new Life ();
		myLife.GlobalLife = 5; // For Newton, Lumen & Dezible
		woodBroken = new Material[5];
		coal = new Material[5]; // Lumen's DP2 mat
		iceBroken = new Material[5];
		metalBroken = new Material[5];
		coal = new Material[5];
		stoneBroken = new Material[5];
		glassBroken = new Material[5];	// For Kelvin
		// Indexes up to 4 are read, so each folder must hold at least five materials; these
		// results replace the arrays allocated above.
		woodBroken = Resources.LoadAll<Material> ("Materials/Obstacles/Wood");
		coal = Resources.LoadAll<Material> ("Materials/Obstacles/Coal");
		iceBroken = Resources.LoadAll<Material> ("Materials/Obstacles/Ice");
		metalBroken = Resources.LoadAll<Material> ("Materials/Obstacles/Metal");
		coal = Resources.LoadAll<Material> ("Materials/Obstacles/Coal");
		stoneBroken = Resources.LoadAll<Material> ("Materials/Obstacles/Stone");
		glassBroken = Resources.LoadAll<Material> ("Materials/Obstacles/Glass");
	}

	public delegate void DestroyCallBack();
	/// <summary>
	/// Invoked from OnDestroy, so subscribers hear when Unity destroys the block, including through
	/// the Destroy calls in BotAttack.
	/// </summary>
	public DestroyCallBack DestroyCallBackHandler;

	public void OnDestroy()
	{
		if(DestroyCallBackHandler != null)
		{
			DestroyCallBackHandler ();
		}
	}

	/// <summary>
	/// DP is either damage to subtract or a code. -1 passes one point of damage to a block up to 2
	/// units along transform.right, and -2 applies the current player's conversion.
	/// </summary>
	public void BotAttack(int DP)
	{
		if (DP == -1)
		{
			RaycastHit hit;
			Ray r = new Ray (transform.position, transform.right*1f);
			Debug.DrawRay (transform.position, transform.right*1f, Color.red, 100f);
			if(Physics.Raycast(r, out hit, 2.0f))
			{
				if(hit.collider != null)
				{
					// Only named blocks are hit; the neighbour takes one point through the
					// ordinary damage path, so it also gets a material change, a particle and a
					// sound.
					if(CheckObject(hit.collider.transform.gameObject))
					{
						(hit.collider.transform.gameObject).GetComponent<obstacle>().BotAttack(1);
					}
					else
					{
						Debug.Log("nothing to ray");
					}
				}
				
			}
			
		}
		else if (DP == -2)
		{
			if(playerMovement.currPlayer == playerMovement.playerType.Lumen)
			{
				if(transform.name.Contains("Wood"))
				{
					// Recording the conversion lets Reset show the wood material again, even
					// though the name stays Coal.
					OnceLumenDP2 = true;
					if(myLife.GlobalLife <= 0)
					{
                        ParticalManager.ParticalManagerObject.HitObstacleInstance(gameObject.transform.position);
						if(MainMenu.sc == MainMenu.SceneMode.LevelEditor)
						{
							gameObject.transform.GetComponent<BoxCollider>().enabled = false;
							gameObject.transform.renderer.enabled = false;
						}
						else
						{
							Destroy(gameObject);
						}
					}
					else
					{
						// Clamped to 4 so the index 4 - life into coal and glassBroken stays in
						// range.
						if(myLife.GlobalLife > 4)
						{
							myLife.GlobalLife = 4;
						}
						// A fresh block with 5 life drops to 4 here and shows coal[0]; otherwise
						// life is unchanged and only the material and name change.
						renderer.material = coal[4 - myLife.GlobalLife];
						transform.name = "Coal";
					}
				}
			}
			else if(playerMovement.currPlayer == playerMovement.playerType.Kelvin)
			{
				if(transform.name.Contains("Stone"))
				{
					// Same as the Lumen branch, but turns Stone into Glass and also spawns a hit
					// particle.
					OnceKelvinDP2 = true;
					if(myLife.GlobalLife <= 0)
					{
                        ParticalManager.ParticalManagerObject.HitObstacleInstance(gameObject.transform.position);
						if(MainMenu.sc == MainMenu.SceneMode.LevelEditor)
						{
							gameObject.transform.GetComponent<BoxCollider>().enabled = false;
							gameObject.transform.renderer.enabled = false;
						}
						else
						{
							Destroy(gameObject);
						}
					}
					else
					{
						if(myLife.GlobalLife > 4)
						{
							myLife.GlobalLife = 4;
						}
						renderer.material = glassBroken[4 - myLife.GlobalLife];
						transform.name = "Glass";
						ParticalManager.ParticalManagerObject.HitObstacleInstance(gameObject.transform.position);
					}
				}
			}

		}
		else
		{
			// For example, a fresh block hit for 2 goes to 3 life and, if it is Wood, shows
			// woodBroken[1].
			myLife.GlobalLife = myLife.GlobalLife - DP;
			
			if(myLife.GlobalLife <= 0)
			{
                ParticalManager.ParticalManagerObject.HitObstacleInstance(gameObject.transform.position);
                if (MainMenu.sc == MainMenu.SceneMode.LevelEditor)
				{
					gameObject.transform.GetComponent<BoxCollider>().enabled = false;
					gameObject.transform.renderer.enabled = false;
				}
				else
				{
					// Destroy takes effect after this frame, so the child sprite loop below still
					// runs.
					Destroy(gameObject);
				}
				// Hides child sprites but not a sprite on the block itself; Reset turns them back
				// on.
				Transform[] trans = gameObject.GetComponentsInChildren<Transform>();
				foreach(Transform t in trans)
				{
					if(t != gameObject.transform && t.transform.GetComponent<SpriteRenderer>() != null)
					{
						t.transform.GetComponent<SpriteRenderer>().enabled = false;
					}
				}
			}
			else
			{
				// A name matching none of the six fragments keeps its current material.
				if(transform.name.Contains("Wood"))
				{
					renderer.material = woodBroken[4 - myLife.GlobalLife];
				}
				else if(transform.name.Contains("Ice"))
				{
					renderer.material = iceBroken[4 - myLife.GlobalLife];
				}
				else if(transform.name.Contains("Metal"))
				{
					renderer.material = metalBroken[4 - myLife.GlobalLife];
				}
				else if(transform.name.Contains("Coal"))
				{
					renderer.material = coal[4 - myLife.GlobalLife];
				}
				else if(transform.name.Contains("Stone"))
				{
					renderer.material = stoneBroken[4 - myLife.GlobalLife];
				}
				else if(transform.name.Contains("Glass"))
				{
					renderer.material = glassBroken[4 - myLife.GlobalLife];
				}
				ParticalManager.ParticalManagerObject.HitObstacleInstance(gameObject.transform.position);
			}
			// Sound plays only for ordinary damage; a -1 attack gets its sound through the
			// neighbour's own call.
			ObstacleSoundSet();
		}
	}

	void ObstacleSoundSet()
	{
		// Only Newton's hits depend on the material; each other player has a single hit sound.
		if(playerMovement.currPlayer == playerMovement.playerType.Newton)
		{
			if(transform.name.Contains("Wood"))
			{
				SoundManager.soundManagerObject.playNewtonHitWood();
			}
			else if(transform.name.Contains("Ice"))
			{
				SoundManager.soundManagerObject.playNewtonHitIce();
			}
			else if(transform.name.Contains("Metal"))
			{
				SoundManager.soundManagerObject.playNewtonHitMetal();
			}
			else if(transform.name.Contains("Coal"))
			{
				SoundManager.soundManagerObject.playNewtonHitCoal();
			}
			else if(transform.name.Contains("Stone"))
			{
				SoundManager.soundManagerObject.playNewtonHitStone();
			}
			else if(transform.name.Contains("Glass"))
			{
				SoundManager.soundManagerObject.playNewtonHitGlass();
			}	
		}
		else if(playerMovement.currPlayer == playerMovement.playerType.Kelvin)
		{
			SoundManager.soundManagerObject.playKelvin();
		}
		else if(playerMovement.currPlayer == playerMovement.playerType.Lumen)
		{
			SoundManager.soundManagerObject.LumenHit();
		}
		else if(playerMovement.currPlayer == playerMovement.playerType.Dezibel)
		{
			SoundManager.soundManagerObject.DezibleHit();
		}
	}

	bool CheckObject(GameObject g)
	{
		bool found = false;
		// Uses the same six name fragments as the material choices, matched anywhere in the name.
		if(g.name.Contains("Wood") || g.name.Contains("Ice") || g.name.Contains("Metal") || g.name.Contains("Coal")
		   || g.name.Contains("Stone") || g.name.Contains("Glass"))
		{
			found = true;
		}
		
		Debug.Log("ObjectStatus = " + found);
		return found;
	}

	public void Reset()
	{
		// Undoes the level editor hiding done when life reached zero.
		gameObject.transform.GetComponent<BoxCollider>().enabled = true;
		gameObject.transform.renderer.enabled = true;
		// Brings back the child sprites hidden when the block was worn down to zero.
		foreach (SpriteRenderer sprite in GetComponentsInChildren<SpriteRenderer>())
		{
			if (sprite.transform != transform)
				sprite.enabled = true;
		}
		myLife.KelvinLife = 5;
		myLife.NewtonLife = 5;
		myLife.GlobalLife = 5;
		myLife.DezibleLife = 5;
		if (transform.name.Contains ("Wood")) {
						renderer.material = woodBroken [4];
				} else if (transform.name.Contains ("Ice")) {
						renderer.material = iceBroken [4];
				} else if (transform.name.Contains ("Metal")) {
						renderer.material = metalBroken [4];
				} else if (transform.name.Contains ("Coal")) {
						// A Coal block that began as Wood goes back to the wood material, and
						// likewise a Glass block that began as Stone goes back to stone.
						if (!OnceLumenDP2) {
								renderer.material = coal [4];
						} else {
								renderer.material = woodBroken [4];
						}
				} else if (transform.name.Contains ("Stone")) {
						renderer.material = stoneBroken [4];
				} else if (transform.name.Contains ("Glass")) {
						if (!OnceKelvinDP2) {
								renderer.material = glassBroken [4];
						} else {
								renderer.material = stoneBroken [4];
						}
				}
	}
}
