/*
 * Controls one ship in a mission. Start sets the salvo size and speed multiplier from ShipType and
 * MissionType. FixedUpdate moves the ship and respawns or removes it at x ±2, while Update runs
 * the missile salvo timer and the sink animation. OnTriggerEnter handles torpedo hits, fire zones,
 * pirate boarding and convoy arrival, reporting results through public fields on MissionControl.
 * In classic missions a hit starts FlipShip and toggles hitted instead of sinking the ship, so it
 * can be hit repeatedly.
 */
using UnityEngine;
using System.Collections;

public class ShipController : MonoBehaviour
{
	public enum ShipType
	{
		light,
		medium,
		heavy,
		civilian
	}

	public enum MissionType
	{
	    combat,
		sniper,
		convoy,
		protect,
		pirate,
		classic,
	}

	private GameObject MasterLight;
	public GameObject BlastSound;
	public GameObject blast;
	/// <summary>
	/// Seconds left before the next missile of a salvo; reset to 0.1 after each shot.
	/// </summary>
	private float rof;
	private int missilesFired;
	private bool fireSalvo;
	public GameObject missile;
	public GameObject shootingPoint;
	private bool startSunkAnimation;
	public GameObject spriteContainer;
	private int hits;
	public MissionType currentMission;
	/// <summary>
	/// Missiles per salvo: 2 for medium and 3 for heavy. Light and civilian ships end at 1.
	/// </summary>
	private int maxMissilesFired = 1;
	public float shipSpeed = 0.3f;
	/// <summary>
	/// Set only in SpawnAtSide; until that runs, Movement translates by a zero vector.
	/// </summary>
	private Vector3 direction;
	private int modifier = 1;
	public ShipType shipType = ShipType.medium;
	public bool lookRight;
	private bool canBeKilled = true;
	private float sunkAnimationDelay = 1.5f;
	private float speedModifier = 1F;
	private int convoySpawnPosition;
	public GameObject crossLevelControl;
	private bool isNight;
    /// <summary>
    /// In classic missions this toggles after each flip. While it is true, the ship is destroyed at
    /// the screen edge instead of respawning.
    /// </summary>
    public bool hitted;
    public GameObject normalSprite;
    public GameObject pirateSprite;
    private GameObject clasicShip;

   
	void Start ()
	{
        clasicShip = FindObjectOfType<MissionControl>().mediumShip;
		isNight = crossLevelControl.GetComponent<CrossLevelControl> ().isNight;
		MasterLight = GameObject.Find ("MasterLight");

		// Later assignments override earlier ones. A pirate-mission civilian matches no type block
		// and keeps 0. A heavy ship in a sniper mission ends at Random.Range(15, 20)/10, one of
		// 1.5 to 1.9, not 0.5.
		if (currentMission == MissionType.pirate && shipType == ShipType.civilian) {
			speedModifier = 0F;
		}

		if (shipType == ShipType.light) {
			maxMissilesFired = 1;
			speedModifier = 1.5F;
		}

		if (shipType == ShipType.medium) {
			maxMissilesFired = 2;
			speedModifier = 1F;
		}

		if (shipType == ShipType.heavy) {
			maxMissilesFired = 3;
			speedModifier = 0.5F;
		}

		if (currentMission == MissionType.sniper) {
			speedModifier = Random.Range (15, 20) / 10F;
		}

		if (currentMission == MissionType.convoy) {
			speedModifier = 0.7F;
		}

		if (shipType != ShipType.civilian && currentMission == MissionType.pirate) {
			speedModifier = 0.4F;
			SpawnAtSide ();
		}
	}


	void Update ()
	{
		FireMissiles ();
		SunkAnimation ();
    }


	void FixedUpdate ()
	{
		Movement ();
	}


	void Movement ()
	{
		// Example: a light ship moves 0.3 * 1.5 = 0.45 units per second along direction.
		transform.Translate (shipSpeed * speedModifier * direction * Time.deltaTime);

		// A respawned ship is placed at ±1.9, just inside this bound, so it is not caught again on
		// the next step.
		if (transform.position.x >= 2F || transform.position.x <= -2F) {
            if (!hitted)
            {
                SpawnAtSide();
            }
            else
            {
                Destroy (gameObject, 0.1f);
            }
		}
	}


	/// <summary>
	/// rof starts at 0, so the first missile fires on the frame fireSalvo turns true and the rest
	/// follow 0.1 s apart. A heavy ship's three missiles span about 0.2 s.
	/// </summary>
	void FireMissiles ()
	{
		if (fireSalvo) {
			if (rof > 0) {
				rof -= Time.deltaTime;
			}

			if (rof <= 0) {
				rof = 0.1F;
				Instantiate (missile, shootingPoint.transform.position, missile.transform.rotation);
				missilesFired += 1;

				if (missilesFired >= maxMissilesFired) {
					missilesFired = 0;
					fireSalvo = false;
				}
			}
		}
	}


	void SpawnAtSide ()
	{
		// Integer Random.Range excludes the maximum, so side is 0 or 1; convoy ships are forced to
		// start on the left.
		int side = Mathf.Abs (Random.Range (0, 2));

		if (currentMission == MissionType.convoy) {
			side = 0;
		}
		
		Vector3 newPosition = transform.position; 

		if (side == 0) {
			newPosition.x = -1.9F;
			direction = Vector3.right;

			// DoFlip mirrors the sprite through a negative x scale and keeps lookRight in step, so
			// the ship faces the way it travels.
			if (!lookRight){ 
				DoFlip ();
			}
		}
		
		if (side == 1) {
			newPosition.x = 1.9F;
			direction = Vector3.right * -1;

			if (lookRight) {
				DoFlip ();
			}
		}

		transform.position = newPosition;
	}


    void DoFlip()
    {
        Vector3 scale = transform.localScale;
        scale.x *= -1;
        transform.localScale = scale;

        lookRight = !lookRight;
    }


	/// <summary>
	/// After the delay, ships outside classic missions sink at 0.1 units per second while the
	/// sprite container tilts 20 degrees per second, every frame from then on. In classic missions
	/// the ship steps once against its facing. The delay then resets to 0.5 s for the next hit, and
	/// the animation stops.
	/// </summary>
	void SunkAnimation ()
	{
		if (startSunkAnimation && currentMission != MissionType.classic) {
			if (sunkAnimationDelay > 0) {
				sunkAnimationDelay -= Time.deltaTime;
			}

			if (sunkAnimationDelay <= 0) {
				transform.Translate (Vector3.down * Time.deltaTime / 10);
				spriteContainer.transform.Rotate (Vector3.forward * (-1) * Time.deltaTime * 20, Space.World);
			}
		}

		if (startSunkAnimation && currentMission == MissionType.classic){
			if (sunkAnimationDelay > 0) {
				sunkAnimationDelay -= Time.deltaTime;
			}

            
			if (sunkAnimationDelay <= 0) {
				if (lookRight){
				   	gameObject.transform.Translate(-Vector3.right * Time.deltaTime);
				}

				if (!lookRight) {
					gameObject.transform.Translate(-Vector3.left * Time.deltaTime);
				}

				sunkAnimationDelay = 0.5f;
				startSunkAnimation = false;
               

			}
		}
    }

	
	void OnTriggerEnter (Collider collision)
	{
		// canBeKilled goes false after the first torpedo hit outside classic missions. From then
		// on every trigger, including fire zones, is ignored.
		if (canBeKilled) {
			if (collision.gameObject.name == "Torpeda(Clone)") {
                startSunkAnimation = true;
                // A ship already flipped is turned to 180 degrees about y and pulled back 0.5 in
                // z; GetChild(1) needs at least two children.
                if (hitted)
                {
                    Quaternion newRotation = gameObject.transform.localRotation;
                    newRotation = Quaternion.Euler(newRotation.eulerAngles.x, 180, newRotation.eulerAngles.z);
                    gameObject.transform.localPosition = gameObject.transform.localPosition - new Vector3(0, 0, 0.5f);
                    gameObject.transform.localRotation = newRotation;
                    gameObject.transform.GetChild(1).transform.localPosition = gameObject.transform.GetChild(1).transform.localPosition + new Vector3(0, 0, 0.072f);
                }

                if (shipType == ShipType.civilian) {
					GameObject.Find ("MissionControl").GetComponent<MissionControl> ().civilianHit = true;
				}

				// In classic missions every repeat hit on the same ship adds another count.
				if (shipType != ShipType.civilian) {
					GameObject.Find ("MissionControl").GetComponent<MissionControl> ().shipsDestroyed += 1;
				}
                                
				GameObject blastSound = Instantiate (BlastSound, transform.position, transform.rotation);
				shipSpeed = 0F;
				StartCoroutine (LightRed ());

                if (currentMission == MissionType.classic)
                {
                    StartCoroutine(FlipShip());
                }

               

                if (currentMission != MissionType.classic) { 
					int playerEnemyShipsDestroyed = PlayerPrefs.GetInt ("playerEnemyShipsDestroyed");
					playerEnemyShipsDestroyed += 1;
					PlayerPrefs.SetInt ("playerEnemyShipsDestroyed", playerEnemyShipsDestroyed);
				}

				if (currentMission != MissionType.classic) {
					canBeKilled = false;
				}
               
                Destroy (blastSound, 3f);
			}
		    
			
			// A protect-mission ship fires only when heading toward the centre: at x ≥ 0.9 facing
			// left, or at x ≤ -0.9 facing right.
			if (collision.gameObject.name == "FireZone" && currentMission == MissionType.protect) {
				if (transform.position.x >= 0.9 && !lookRight) {
					modifier = 0;
					fireSalvo = true;
				}

				if (transform.position.x <= -0.9 && lookRight) {
					modifier = -150;
					fireSalvo = true;
				}
			}
		           
			// A pirate ship touching a civilian is removed after one second, and the hijack is
			// reported.
			if (collision.gameObject.name == "PirateShip(Clone)" && currentMission == MissionType.pirate && shipType == ShipType.civilian) {
				Destroy (collision.gameObject, 1F);
				GameObject.Find ("MissionControl").GetComponent<MissionControl> ().civilianHijacked = true;
			}

			if (collision.gameObject.name == "ConvoyDestination" && currentMission == MissionType.convoy && shipType != ShipType.civilian) {
				GameObject.Find ("MissionControl").GetComponent<MissionControl> ().convoyLeft = true;
			}
		}
	}


	/// <summary>
	/// Spins the second child at 180 degrees per second for about one second, a half turn.
	/// Afterwards shipSpeed becomes -0.3 with multiplier 1, so the ship moves opposite to
	/// direction. The sequence runs: first hit, hits=1, and hitted ends true; second hit, hits=2,
	/// and it ends false. On the third hit the pose is copied from MissionControl's mediumShip and
	/// hits restarts at 1.
	/// </summary>
	IEnumerator FlipShip()
	{
        hits++;
		float duration = 1f;
		float elapsed = 0f;
		float spinSpeed = 1f;

        if (!hitted && hits == 3)
        {
            gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, clasicShip.transform.localPosition.y, clasicShip.transform.localPosition.z);
            gameObject.transform.rotation = clasicShip.transform.rotation;
            gameObject.transform.GetChild(1).transform.localPosition = clasicShip.transform.GetChild(1).transform.localPosition;
            Vector3 scale = gameObject.transform.GetChild(1).transform.localScale;
            scale.x *= -1;
            gameObject.transform.GetChild(1).transform.localScale = scale;
            hits = 1;
        }

        if (hitted)
        {
            Vector3 scale = gameObject.transform.GetChild(1).transform.localScale;
            scale.x *= -1;
            gameObject.transform.GetChild(1).transform.localScale = scale;
        }

		while (elapsed < duration){
			elapsed += Time.deltaTime;

            if (!hitted)
            {
                gameObject.transform.GetChild(1).transform.Rotate(Vector3.up, spinSpeed * Time.deltaTime * 180f);
            }

            if (hitted)
            {
                gameObject.transform.GetChild(1).transform.Rotate(-Vector3.up, spinSpeed * Time.deltaTime * 180f);
            }

			yield return new WaitForEndOfFrame();
		}
        yield return new WaitForEndOfFrame();

        if (currentMission == MissionType.classic)
        {
            hitted = !hitted;
        }
        shipSpeed = -0.3f;
        speedModifier = 1f;
    }


	IEnumerator LightRed ()
	{
		// The flag stays true until the end of the sequence, about 0.8 s. Intensity drops from 1
		// to 0.5 and green and blue fall from 0.9 to 0.1 in 0.05 s steps, followed by a 0.4 s
		// hold.
		MasterLight.GetComponent<MasterLightControl> ().coroutineWorking = true;

		blast.SetActive (true);
		MasterLight.GetComponent<Light> ().intensity = 1f;
		MasterLight.GetComponent<Light> ().color = new Color (1f, 0.9f, 0.9f, 1f);
		yield return new WaitForSeconds (0.05f);

		MasterLight.GetComponent<Light> ().intensity = 0.9f;
		MasterLight.GetComponent<Light> ().color = new Color (1f, 0.8f, 0.8f, 1f);
		yield return new WaitForSeconds (0.05f);

		MasterLight.GetComponent<Light> ().intensity = 0.8f;
		MasterLight.GetComponent<Light> ().color = new Color (1f, 0.7f, 0.7f, 1f);
		yield return new WaitForSeconds (0.05f);

		MasterLight.GetComponent<Light> ().intensity = 0.7f;
		MasterLight.GetComponent<Light> ().color = new Color (1f, 0.6f, 0.6f, 1f);
		yield return new WaitForSeconds (0.05f);

		MasterLight.GetComponent<Light> ().intensity = 0.6f;
		MasterLight.GetComponent<Light> ().color = new Color (1f, 0.5f, 0.5f, 1f);
		yield return new WaitForSeconds (0.05f);

		MasterLight.GetComponent<Light> ().intensity = 0.5f;
		MasterLight.GetComponent<Light> ().color = new Color (1f, 0.4f, 0.4f, 1f);
		yield return new WaitForSeconds (0.05f);

		MasterLight.GetComponent<Light> ().intensity = 0.5f;
		MasterLight.GetComponent<Light> ().color = new Color (1f, 0.3f, 0.3f, 1f);
		yield return new WaitForSeconds (0.05f);

		MasterLight.GetComponent<Light> ().intensity = 0.5f;
		MasterLight.GetComponent<Light> ().color = new Color (1f, 0.2f, 0.2f, 1f);
		yield return new WaitForSeconds (0.05f);

		MasterLight.GetComponent<Light> ().intensity = 0.5f;
		MasterLight.GetComponent<Light> ().color = new Color (1f, 0.1f, 0.1f, 1f);
		yield return new WaitForSeconds (0.4f);

		MasterLight.GetComponent<MasterLightControl> ().coroutineWorking = false;
		blast.SetActive (false);
	}
}
