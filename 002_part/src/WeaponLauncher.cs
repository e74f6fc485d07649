/*
 * Fires projectiles for one weapon slot, keeps that slot's ammo in ObscuredPrefs, aims along a
 * ray, locks homing targets and draws lock markers and a crosshair. Start reads the player name,
 * side and the ammo pair picked by the Missile prefab's name. FixedUpdate refreshes AimPoint and
 * AimObject through rayAiming; Update runs the post-shot cooldown, turns the turret and picks or
 * drops the seeker target; OnGUI draws from AimPoint and target. Shoot spawns networked
 * projectiles and starts the cooldown that Update ends, while Shoot2 spawns local copies and is
 * paced by nextFireTime. The Applysupply methods and leaveroom write ammo back to the same prefs
 * keys Start reads.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Unity adds an AudioSource when this component is added in the editor; Start still looks it up
/// and caches it in audio.
/// </summary>
[RequireComponent (typeof(AudioSource))]

public class WeaponLauncher : WeaponBase {
	/// <summary>
	/// Start fills both sprites from the objects found as Sprite_rocket_fill and Sprite_bomb_fill,
	/// unless rparent is set. During a cooldown Update writes elapsedtime / FireRate into their
	/// fillAmount.
	/// </summary>
	public UISprite rocketfill;
	public UISprite bombfill;
	/// <summary>
	/// Written only by Rereload, as its 0 to 1 progress value.
	/// </summary>
	public float fill;
	/// <summary>
	/// True from a rocket, minirocket, normal or cannon shot until Update sees elapsedtime reach
	/// FireRate; Shoot fires nothing while it is true.
	/// </summary>
	public bool timeron;
	/// <summary>
	/// Seconds since the last shot that started a cooldown; Shoot resets it to 0 and Update adds
	/// Time.deltaTime each frame.
	/// </summary>
	public float elapsedtime;
	/// <summary>
	/// Start replaces wa with the object named Sprite_rocket_fill; ra with Sprite_bomb_fill.
	/// </summary>
	public GameObject wa;
	/// <summary>
	/// Gates aiming in FixedUpdate, turret torque, seeking and lock checks in Update, and all
	/// drawing in OnGUI.
	/// </summary>
	public bool OnActive = false;
	/// <summary>
	/// When true the aim ray goes from CurrentCamera through the mouse position; when false it goes
	/// from this transform along its forward axis.
	/// </summary>
	public bool OnScreenAiming = false;
	/// <summary>
	/// Spawn points used in turn: currentOuter picks the slot for a shot, then moves on and wraps
	/// to 0.
	/// </summary>
	public Transform[] MissileOuter;
	public GameObject Missile;
	/// <summary>
	/// Set in Start from the prefs key pair picked by Missile's name; a name outside those four
	/// leaves both at 0. Each Shoot or Shoot2 call takes one off, whatever NumBullet is.
	/// </summary>
	private int Ammo;
	private int AmmoMax;
	/// <summary>
	/// Shoot and Shoot2 set Ammo to 1 before the Ammo &gt; 0 test, so it always passes; the
	/// decrement then leaves Ammo at 0, and that 0 is what the label and prefs writes receive.
	/// </summary>
	public bool InfinityAmmo;
	/// <summary>
	/// In Shoot this is the cooldown length in seconds that elapsedtime counts up to. In Shoot2 it
	/// paces shots through nextFireTime. Rereload overwrites it with 5.
	/// </summary>
	public float FireRate = 0.1f;
	/// <summary>
	/// Each axis of the aim offset is drawn from -Spread to Spread and divided by 100; with Spread
	/// 1 every axis moves the direction by at most 0.01 before it is added to forward.
	/// </summary>
	public float Spread = 1;
	/// <summary>
	/// Force given through AddForce along the spread direction, only when RigidbodyProjectile is
	/// set and the spawned object has a rigidbody.
	/// </summary>
	public float ForceShoot = 8000;
	/// <summary>
	/// Projectiles spawned per call; the branch for the Missile name runs once for each, so its
	/// label and prefs writes repeat with the same values.
	/// </summary>
	public int NumBullet=1;

	public bool ShowCrosshair = true;
    public Texture2D CrosshairTexture;
	public Texture2D TargetLockOnTexture;
	public Texture2D TargetLockedTexture;
	public float ReloadTime=1;

	public bool Seeker = false;
	public bool ShowHUD = true;

	/// <summary>
	/// Ray length for aiming; on a miss AimPoint is placed this far along the ray.
	/// </summary>
	public int MaxAimRange = 10000;
	/// <summary>
	/// Targets at or beyond this distance are neither locked nor drawn as candidates, and a locked
	/// target that moves past it is dropped.
	/// </summary>
	public float DistanceLock = 200;
	/// <summary>
	/// Seconds after an Unlock before any new lock is allowed.
	/// </summary>
	public float TimeToLock = 2;
	/// <summary>
	/// Lowest dot product between forward and the direction to a target; 0.8 allows about 37
	/// degrees off axis.
	/// </summary>
	public float AimDirection = 0.8f;
	
	public GameObject Shell; // it will also eject bullet shells or rockets if you want
	/// <summary>
	/// Eject points for Shell; Shoot picks one as currentOuter modulo this length.
	/// </summary>
	public Transform[] ShellOuter;
	public float ShellLifeTime=4;
	/// <summary>
	/// Force along the eject point's forward for a casing that has a rigidbody.
	/// </summary>
	public int ShellOutForce=300;
	
	public GameObject Muzzle;
	public float MuzzleLifeTime=2;
	public int rocket = 0;
	public int missle = 0;
	public int bomb = 0;
	public int gun = 0;
	
	public int mrocket =0;
	public int mmissle =0;
	public int mbomb =0;
	public int mgun =0;


	/// <summary>
	/// Start fills these from the objects named Label_rocket, Label_missle, Label_gun and
	/// Label_bomb, only when Label_gun is found; they show text as Ammo/AmmoMax.
	/// </summary>
	public UILabel rocket_l;
	public UILabel missle_l;
	public UILabel bomb_l;
	public UILabel gun_l;
	
	/// <summary>
	/// Prefabs used only by Shoot2, which spawns them locally; Shoot instead spawns networked
	/// copies by resource name.
	/// </summary>
	public GameObject bullet_normal;
	public GameObject bullet_cannon;
	public GameObject bullet_rocket;
	public GameObject bullet_minirocket;
	public GameObject bullet_Naparm;
	public GameObject bullet_grenade;
	public GameObject bullet_ray;


	/// <summary>
	/// Start overwrites these with the results of GameObject.Find, which are null when no object of
	/// that name exists.
	/// </summary>
	public GameObject flashing_rocket;
	public GameObject flashing_missle;
	public GameObject flashing_gun;
	public GameObject flashing_bomb;

	/// <summary>
	/// Shoot checks whether parent is named tank(Clone) before the tank-only steps of the cannon,
	/// normal and rocket branches; when rparent is set, Start skips the fill-sprite lookup.
	/// </summary>
	public GameObject parent;
	public GameObject rparent;

	/// <summary>
	/// stringmissile is reset from Missile's name for each projectile and picks the spawn branch;
	/// stringshell is set from Shell's name.
	/// </summary>
	string stringmuzzle;
	string stringmissile;
	string stringshell;
	
	
//sounds part
	public AudioClip[] SoundGun;
	public AudioClip SoundReloading;
	public AudioClip SoundReloaded;
	
	/// <summary>
	/// Lock is allowed only once timetolockcount + TimeToLock &lt; Time.time: after an Unlock at 10
	/// s with TimeToLock 2, no lock before 12 s.
	/// </summary>
	float timetolockcount = 0; // variable for count time after lose target
	/// <summary>
	/// Shoot sets this to Time.time and adds FireRate; Shoot2 also needs Time.time &gt;
	/// nextFireTime + FireRate. With FireRate 0.1 and a Shoot2 shot at 5.0, the value is 5.1, so
	/// the next Shoot2 shot needs a time past 5.2.
	/// </summary>
	float nextFireTime=0;
	GameObject target;
	/// <summary>
	/// Set to TorqueSpeedAxis on each shot; Update applies it to TorqueObject as degrees per second
	/// and lets it decay toward zero.
	/// </summary>
	Vector3 torqueTemp;
	public bool Reloading = false;
	[HideInInspector]	
	public float ReloadingProcess=0;
	float reloadTimeTemp =0;
	AudioSource audio;
	/// <summary>
	/// Holds the Siege component read when a cannon or rocket is fired from a tank.
	/// </summary>
	public GameObject SG;
	public bool siegeon = false;
	/// <summary>
	/// Source of tankhud, read in Start only when this object is tagged tank.
	/// </summary>
	public GameObject hud;
	public GameObject ra;
	[HideInInspector]
	public Vector3 AimPoint = new Vector3();
	[HideInInspector]
	public GameObject AimObject;
	/// <summary>
	/// Filled in Update from Camera.main, then Camera.current, when it is still null.
	/// </summary>
	public Camera CurrentCamera;
	/// <summary>
	/// Raised by Applysupply2; the bullet_normal branch of Shoot then rereads the gun counts from
	/// prefs and lowers it again.
	/// </summary>
	public bool changed = false;
	/// <summary>
	/// Loaded in Start from the name and side prefs and stamped on each Damage that Shoot spawns.
	/// </summary>
	public string shotname="";
	public string side;
	public TankHUD tankhud;


	/// <summary>
	/// Screen-space crosshair position that trails the projected AimPoint.
	/// </summary>
	Vector3 crosshairPos = new Vector3();
	/// <summary>
	/// Index into MissileOuter of the next spawn slot, advanced once per shot.
	/// </summary>
	int currentOuter=0;



	/// <summary>
	/// Writes the current Ammo under the prefs key that Start read for this Missile name: gun,
	/// missle, rocket or bomb. Any other name writes nothing.
	/// </summary>
	public void leaveroom()
		{
			if(Missile.transform.name=="bullet_normal")
			{
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("gun", Ammo);
			Debug.Log("leavegun");
			}
			if(Missile.transform.name=="bullet_minirocket")
			{
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("missle", Ammo);
			Debug.Log("leavemmmmmmmmmmmm");
			}			
			if(Missile.transform.name=="bullet_rocket")
			{
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("rocket", Ammo);
			Debug.Log("leavegunrrrrrrrrrrrrrrrrrrrrrrrrrrrrr");
			}			
			if(Missile.transform.name=="bullet_cannon")
			{
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("bomb", Ammo);
			Debug.Log("leaveguncccccccccccccccccccccccccccccccccccccccccccc");
			}
		}
	
	public void checkweapon()
		{

		}

	void Start()
		{
			// ObscuredPrefs stores the values encoded; the plain key names are what every reader
			// and writer in this class shares.
			shotname= CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("name");
			side= CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("side");


			// tankhud is only filled for objects tagged tank; the cooldown code in Update and the
			// cannon branch in Shoot check the same tag before using it.
			if(this.gameObject.tag=="tank")
			{
				tankhud=hud.GetComponent<TankHUD>();
			}
		
			// set owner
			if(!Owner)
			{
				// An Owner not set beforehand becomes the root object, which every spawned
				// projectile then receives.
				Owner = transform.root.gameObject;
			}
			// set audio
			if(!audio)
			{
				// audio keeps the AudioSource found here; every sound call checks audio before
				// playing.
				audio = GetComponent<AudioSource>();
				if(!audio)
				{
					gameObject.AddComponent<AudioSource>();
				}
			}
			
			// Missile's name picks the ammo pair: bullet_normal uses gun and mgun,
			// bullet_minirocket uses missle and mmissle, bullet_rocket uses rocket and mrocket,
			// bullet_cannon uses bomb and mbomb.
			if(Missile.transform.name=="bullet_normal")
			{
			Ammo= CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("gun");
				Debug.Log("amo gun"+Ammo);

			AmmoMax= CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("mgun");
			}
			if(Missile.transform.name=="bullet_minirocket")
			{
			Ammo= CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("missle");
				
			AmmoMax= CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("mmissle");
				Debug.Log("amo mr"+Ammo);
			}			
			if(Missile.transform.name=="bullet_rocket")
			{
			Ammo= CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("rocket");
			AmmoMax= CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("mrocket");
				Debug.Log("amo r"+Ammo);
			}			
			if(Missile.transform.name=="bullet_cannon")
			{
			Ammo= CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("bomb");
			AmmoMax= CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("mbomb");
				Debug.Log("amo b"+Ammo);
			}

			// These lookups run for every launcher, so all of them share the same HUD objects.
			flashing_rocket = GameObject.Find ("Label_rocket");
			flashing_missle = GameObject.Find ("Label_missle");
			flashing_gun = GameObject.Find ("Label_gun");
			flashing_bomb = GameObject.Find ("Label_bomb");

			wa = GameObject.Find ("Sprite_rocket_fill");
			ra = GameObject.Find ("Sprite_bomb_fill");
			// With rparent set the sprites stay as assigned in the inspector; the cooldown in
			// Update then needs them to be set there.
			if (rparent)
			{
			}
			else
			{
				rocketfill = wa.GetComponent<UISprite> ();
				bombfill = ra.GetComponent<UISprite>();
			Debug.Log("work welllllllllllllllllllllllll");
			}

			// Only Label_gun is tested; the other three labels are read from their objects without
			// a separate check.
			if (flashing_gun) 
			{
				
				
				rocket_l = flashing_rocket.GetComponent<UILabel> ();
				missle_l = flashing_missle.GetComponent<UILabel> ();
				gun_l = flashing_gun.GetComponent<UILabel> ();
				bomb_l = flashing_bomb.GetComponent<UILabel> ();
				
				
			}
			

		}

	/// <summary>
	/// Tries one ray per call and writes the result into AimPoint and AimObject.
	/// </summary>
	void rayAiming()
		{
			// AimPoint update
			RaycastHit hit;
			if(OnScreenAiming)
			{
				if (CurrentCamera) {
					Ray ray = CurrentCamera.ScreenPointToRay (Input.mousePosition);

					// A hit on a collider whose tag matches the Missile prefab's tag is skipped,
					// so AimPoint and AimObject keep the previous frame's values.
					if (Physics.Raycast (ray, out hit, MaxAimRange)) {
	// non owner collision
						if (Missile != null &&hit.collider.tag != Missile.tag ) {

							AimPoint = hit.point;
		
							AimObject = hit.collider.gameObject;
						}
					} else {
						// On a miss the aim point sits MaxAimRange along the ray, for example
						// 10000 units from the camera.
						AimPoint = ray.origin + ray.direction * MaxAimRange;
						AimObject = null;
					}
				}
			}
			else
			{
				// Without screen aiming the ray follows the weapon's own forward, so the crosshair
				// shows where the barrel points.
				if(Physics.Raycast(transform.position,transform.forward, out hit, MaxAimRange))
				{
	// non owner collision
					if (Missile != null &&hit.collider.tag != Missile.tag ) {

					AimPoint = hit.point;
					AimObject = hit.collider.gameObject;
					}
				}
				else
				{
					AimPoint = transform.position + transform.forward * MaxAimRange;
					AimObject = null;
				}
			}
		}
	//FixedUpdate for physics and rayAimming
	void FixedUpdate()
		{
			// MainWeapon AimPoint update
			if(OnActive)
				rayAiming();

		}
	
	/// <summary>
	/// Runs the cooldown first, then finds a camera, and with OnActive set turns the turret, seeks
	/// a target and drops a lost one.
	/// </summary>
	void Update()
		{
		if(timeron == true)
			{
				
				// Cooldown example with FireRate 2: after 1 s elapsedtime is 1 and the fill is
				// 0.5; once it reaches 2 or more the fill snaps to 1 and timeron clears.
				if (elapsedtime < FireRate) 
				{
					elapsedtime += Time.deltaTime;
					if(Missile.transform.name=="bullet_rocket")
						{
							// Only rocket and cannon launchers drive a fill sprite; each one also
							// tells the tank HUD the cooldown is over.
							rocketfill.fillAmount=(elapsedtime/FireRate);
						if (elapsedtime >= FireRate) {
							rocketfill.fillAmount=1;
							timeron = false;
								if(this.gameObject.tag=="tank")
								{
									tankhud.rocketonfalse();
								}
								
							}

					}
			
					
					if(Missile.transform.name=="bullet_cannon")
						{
							bombfill.fillAmount=(elapsedtime/FireRate);
						if (elapsedtime >= FireRate) {
							bombfill.fillAmount=1;
							timeron = false;
								if(this.gameObject.tag=="tank")
								{
									tankhud.rocketonfalse();
								}
								
							}

					}
			

		
				// Clears the cooldown for every other Missile name, which has no sprite to update.
				if (elapsedtime >= FireRate) {
					timeron = false;
					


					
				}
				
			}
		
    	}


		//Get Camera
		if (CurrentCamera == null)
			{
				// Camera.current is the fallback when nothing is tagged MainCamera.
				CurrentCamera = Camera.main;
				if(CurrentCamera == null)
				{
					CurrentCamera = Camera.current;
				}
			}
		
		
		// MainWeapon
		if(OnActive)
		{
			// this is for turret turning
			if(TorqueObject)
			{
				TorqueObject.transform.Rotate( torqueTemp*Time.deltaTime); //torqueTemp is rotation speed
				// Each frame the speed moves a Time.deltaTime fraction toward zero; at 60 frames
				// per second that is about 1.7 percent.
				torqueTemp = Vector3.Lerp(torqueTemp, Vector3.zero, Time.deltaTime);
				
			}

			//Seeker for homing missile

			if(Seeker)
			{
				// Each tag is searched in turn, and nearest starts again for each tag, so a match
				// under a later tag replaces one found under an earlier tag.
				for(int i=0;i<TargetTag.Length;i++)
				{
					if (GameObject.FindGameObjectsWithTag(TargetTag[i]).Length > 0) //search targettag array list if something is in targettag
					{
						// The tag search runs twice, once for the count test and once for the
						// array used here.
						GameObject[] tracked = GameObject.FindGameObjectsWithTag(TargetTag[i]); // put those to tracked array list
						float nearest = int.MaxValue;
						//first check: if aiming target is same as targettag array list get that directly
						if(AimObject != null && AimObject.tag == TargetTag[i])
							{
								// The aimed-at object may lock without the AimDirection cone test,
								// as long as it is within DistanceLock and the lock delay has
								// passed.
								float distance = Vector3.Distance(AimObject.transform.position  , transform.position);
								if( DistanceLock > distance && nearest > distance  && (timetolockcount + TimeToLock) < Time.time)
								{
									nearest = distance;
									target = AimObject;
						}
						}
						else // set nearest aim to target
						{
							for(int j=0;j<tracked.Length;j++)
							{
								if(tracked[j] )
								{
									// Other tagged objects need all three: inside the AimDirection
									// cone, closer than DistanceLock, and the lock delay passed;
									// the closest one wins.
									Vector3 dir = (tracked[j].transform.position - transform.position).normalized;
									float direction = Vector3.Dot(dir, transform.forward);
									float distance = Vector3.Distance(tracked[j].transform.position  ,transform.position);
									if(direction >= AimDirection && DistanceLock > distance && nearest > distance && (timetolockcount + TimeToLock) < Time.time)
									{
										nearest = distance;
										target = tracked[j];
									}
								}
							}
						}
					}
				}
			}
			// Lock is kept only while the target stays inside both the distance and the cone;
			// dropping it through Unlock starts the TimeToLock delay again.
			if (target) {
				float distance = Vector3.Distance (transform.position, target.transform.position);
				Vector3 dir = (target.transform.position - transform.position).normalized;
				float direction = Vector3.Dot (dir, transform.forward);

				//lost target
				if (distance > DistanceLock || direction <= AimDirection) {
					Unlock ();
				}
			}
			
			
			// reload
			if(Reloading)
			{
			}
				
		}
	}

	/// <summary>
	/// Draws one lock marker at the target's screen position, only when the target is within about
	/// 60 degrees of the camera's view direction, where the dot product is above 0.5.
	/// </summary>
	void DrawTargetLockon(Transform aimtarget,bool locked)
		{
			if(!ShowHUD)
				return;

			if (CurrentCamera) {
		
				Vector3 dir = (aimtarget.position - CurrentCamera.transform.position).normalized;
				float direction = Vector3.Dot (dir, CurrentCamera.transform.forward);
		
		
				if (direction > 0.5f) {
		
					// WorldToScreenPoint measures y from the bottom, while GUI rectangles measure
					// from the top, hence the Screen.height - y in each rectangle.
					Vector3 aimpos = CurrentCamera.WorldToScreenPoint (aimtarget.transform.position);

					float distance = Vector3.Distance(transform.position  , aimtarget.transform.position);
			
					// A locked target gets the locked texture and a label of name and whole
					// metres; an unlocked candidate gets only the lock-on texture.
					if (locked) {
				if (TargetLockedTexture) {
					GUI.DrawTexture (new Rect (aimpos.x - TargetLockedTexture.width / 2, Screen.height - aimpos.y - TargetLockedTexture.height / 2, TargetLockedTexture.width, TargetLockedTexture.height), TargetLockedTexture);
				}

				// For a spawned tank the label shows the owner name from its PhotonView instead of
				// the object name.
				if(aimtarget.name=="tank(Clone)")
					{
						GUI.Label(new Rect(aimpos.x+40, Screen.height - (aimpos.y*1.2f), 200, 30),aimtarget.GetComponent<PhotonView>().owner.name+" "+Mathf.Floor(distance)+"m.");
					Debug.Log("enemy name"+	aimtarget.GetComponent<PhotonView>().owner.name);
					}
					else
					{

						GUI.Label(new Rect(aimpos.x+40, Screen.height - (aimpos.y*1.2f), 200, 30),aimtarget.name+" "+Mathf.Floor(distance)+"m.");
					}
				// HP is read from DamageManager and shown, except for objects whose names start
				// with Blue R or Gold R.
				if(aimtarget.name.Substring(0,6)!="Blue R" && aimtarget.name.Substring(0,6)!="Gold R")
				{
				int myhp= aimtarget.GetComponent<DamageManager>().HP;
				GUI.Label(new Rect(aimpos.x+40, Screen.height - (aimpos.y), 200, 30),"HP: "+myhp);
				}
					} else {
				if (TargetLockOnTexture) {
					GUI.DrawTexture (new Rect (aimpos.x - TargetLockOnTexture.width / 2, Screen.height - aimpos.y - TargetLockOnTexture.height / 2, TargetLockOnTexture.width, TargetLockOnTexture.height), TargetLockOnTexture);
					
				}
				
					
			}
				
			}
			
			}
			else{
			}
		}

	/// <summary>
	/// Draws the crosshair texture centred on crosshairPos, which closes a fifth of the gap to the
	/// projected AimPoint on every call.
	/// </summary>
	void DrawCrosshair()
		{
			if(!ShowCrosshair)
				return;

			if (CurrentCamera) {
		Vector3 pos = CurrentCamera.WorldToScreenPoint (AimPoint);

		// From 0 toward a target of 100, successive calls give 20, 36 and 48.8; OnGUI can run more
		// than once per frame, so the pace follows GUI events rather than frames.
		crosshairPos += (pos - crosshairPos) / 5;

		if (CrosshairTexture) {
					GUI.DrawTexture (new Rect (crosshairPos.x - CrosshairTexture.width / 2, Screen.height - crosshairPos.y -CrosshairTexture.height / 2 , CrosshairTexture.width, CrosshairTexture.height), CrosshairTexture);
				}
				
					}

		}

	/// <summary>
	/// Draws the locked target, then every tagged object inside the cone and DistanceLock as a
	/// candidate, then the crosshair.
	/// </summary>
	void OnGUI()
		{
			if(OnActive)
			{
				if(Seeker)
				{
					// draw lock
					if (target)
						DrawTargetLockon (target.transform, true);

					// draw other
					for(int i=0;i<TargetTag.Length;i++)
					{
						if (GameObject.FindGameObjectsWithTag(TargetTag[i]).Length > 0) //if there are target
						{
							GameObject[] tracked = GameObject.FindGameObjectsWithTag(TargetTag[i]); // add array
							for(int j=0;j<tracked.Length;j++)
							{
								if(tracked[j] )
								{
									Vector3 dir = (tracked[j].transform.position - transform.position).normalized;
									float direction = Vector3.Dot(dir, transform.forward);
									if(direction >= AimDirection)
									{
										float distance = Vector3.Distance(tracked[j].transform.position  ,transform.position);
										if(DistanceLock > distance)
										{

											DrawTargetLockon(tracked[j].transform,false);
										}
									}
								}
							}
						}
					}
				}
				// draw crosshair
				DrawCrosshair();
			}
		}
	

	
	/// <summary>
	/// Stamps the time for the TimeToLock delay and clears the lock.
	/// </summary>
	void Unlock()
		{
			timetolockcount = Time.time;
			target = null;
		}

	/// <summary>
	/// Adds 10 gun rounds capped at mgun, saves the result and updates the label. With gun 95 and
	/// mgun 100 the gap of 5 is under 10, so gun becomes 100; with gun 50 it becomes 60.
	/// </summary>
	public void Applysupply2()
		{

			int ammotemp = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("gun");
			int maxammotemp= CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("mgun");

			if(SoundReloaded && audio)
			{
				audio.PlayOneShot(SoundReloaded);
			}

			// Makes the next bullet_normal shot reread the gun counts from prefs.
			changed = true;

			if(maxammotemp-ammotemp<10)
			{
				CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("gun", maxammotemp);
				Ammo = maxammotemp;
				AmmoMax=maxammotemp;
				gun_l.text=Ammo+"/"+AmmoMax;

			}
			else
			{
				Ammo = ammotemp+10;
				CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("gun", Ammo);
				AmmoMax=maxammotemp;
				gun_l.text=Ammo+"/"+AmmoMax;
			}
			
		}

	/// <summary>
	/// Same refill as Applysupply2 for the missle key, in steps of 7: missle 2 with mmissle 20
	/// becomes 9.
	/// </summary>
	public void Applysupplym()
		{
			
			
			int ammotemp = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("missle");
			int maxammotemp= CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("mmissle");
			Debug.Log("missle" +ammotemp );
			Debug.Log("mmissle" +maxammotemp );
			if(SoundReloaded && audio)
			{
				audio.PlayOneShot(SoundReloaded);
			}
			if(maxammotemp-ammotemp<7)
			{
				AmmoMax=maxammotemp;
				CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("missle", maxammotemp);
				
				Ammo = AmmoMax;
				missle_l.text=Ammo+"/"+AmmoMax;
			}
			else
			{
				Ammo = ammotemp+7;
				CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("missle", Ammo);
				AmmoMax=maxammotemp;
				missle_l.text=Ammo+"/"+AmmoMax;
			}
			
		}
	
	/// <summary>
	/// Same refill for the rocket key, in steps of 3: rocket 8 with mrocket 10 has a gap of 2, so
	/// it becomes 10.
	/// </summary>
	public void Applysupplyr()
		{
			
			
			int ammotemp = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("rocket");
			int maxammotemp=0;
			maxammotemp= CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("mrocket");
			Debug.Log("rr" +ammotemp );
			Debug.Log("mrr" +maxammotemp );
			if(SoundReloaded && audio)
			{
				audio.PlayOneShot(SoundReloaded);
			}
			if(maxammotemp-ammotemp<3)
			{
				AmmoMax=maxammotemp;
				CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("rocket", maxammotemp);
				Ammo = AmmoMax;
				rocket_l.text=Ammo+"/"+AmmoMax;
			}
			else
			{
				Ammo = ammotemp+3;
				CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("rocket", Ammo);
				AmmoMax=maxammotemp;
				rocket_l.text=Ammo+"/"+AmmoMax;
			}
			
		}
	
	/// <summary>
	/// Same refill for the bomb key, in steps of 5: bomb 0 with mbomb 12 becomes 5.
	/// </summary>
	public void Applysupplyb()
		{
			
			
			int ammotemp = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("bomb");
			int maxammotemp=0;
			maxammotemp= CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("mbomb");

			if(SoundReloaded && audio)
			{
				audio.PlayOneShot(SoundReloaded);
			}
			if(maxammotemp-ammotemp<5)
			{
				AmmoMax=maxammotemp;
				CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("bomb", maxammotemp);
				Ammo = AmmoMax;
				bomb_l.text=Ammo+"/"+AmmoMax;
			}
			else
			{
				Ammo = ammotemp+5;
				CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("bomb", Ammo);
				AmmoMax=maxammotemp;
				bomb_l.text=Ammo+"/"+AmmoMax;
			}
			
		}
		



	
	/// <summary>
	/// Fires only when Ammo is above 0 and no cooldown is running; a running cooldown ends the call
	/// without any output, and only a lack of ammo logs.
	/// </summary>
	public void Shoot() 
		{
			if (InfinityAmmo) 
			{
				Ammo = 1;
			}
			
			if (Ammo > 0) 
			{
			if ( timeron==false)
			{

				nextFireTime =  Time.time;
				torqueTemp = TorqueSpeedAxis;
				Ammo--;
				
				Vector3 spawnPos = transform.position;
				Quaternion spawnRot = transform.rotation;
				// The slot for this shot is taken before currentOuter moves on: with three outers,
				// shots leave from 0, 1, 2, 0.
				if (MissileOuter.Length > 0) {
					spawnRot = MissileOuter [currentOuter].transform.rotation;
					spawnPos = MissileOuter [currentOuter].transform.position;
				}

		
				if (MissileOuter.Length > 0)
				{
					currentOuter++;
					if(currentOuter>=MissileOuter.Length)
					{
						currentOuter=0;
					}
				}

		
				if (Muzzle) 
				{
					// The flash is destroyed after MuzzleLifeTime and is re-parented to the outer
					// just used: after the advance, (currentOuter + Length - 1) % Length steps
					// back one, so with Length 3 and currentOuter 0 it gives 2.
					GameObject muz = (GameObject)Instantiate (Muzzle, spawnPos, spawnRot); // variable for muzzle flash relation with outter
					muz.transform.parent = transform;
					Destroy (muz, MuzzleLifeTime);
					if (MissileOuter.Length > 0)
						muz.transform.parent = MissileOuter[(currentOuter + MissileOuter.Length - 1) % MissileOuter.Length].transform;
				}
		

		
				for (int m=0; m<NumBullet; m++) 
				{
					if (Missile) {
						// Every projectile in a multi-bullet shot gets its own random direction.
						Vector3 spread = new Vector3 (Random.Range (-Spread, Spread), Random.Range (-Spread, Spread), Random.Range (-Spread, Spread))/100;
						Vector3 newFor = (transform.forward + spread);
		
						stringmissile = Missile.transform.name;
						if(stringmissile == "bullet_cannon")
						{
							// PhotonNetwork.Instantiate spawns by resource name, so the resource
							// needs the name checked here; the copy is network-wide.
							GameObject shellinst = PhotonNetwork.Instantiate("bullet_cannon", spawnPos, spawnRot, 0);
							DamageBase projectile = shellinst.GetComponent<DamageBase> ();
							shellinst.GetComponent<MoverBullet>().enabled=true;
							Damage dama=shellinst.GetComponent<Damage>();
							dama.shootername=shotname;
							dama.sidecolor=side;
							// Each Damage receives the shooter's name and side, and rigidon is
							// called before the force below.
							dama.rigidon();
							Debug.Log("color wepon"+side);


							// Asks the projectile to run maincamera only when the parent tank's
							// Siege reports sg as false.
							if(parent.gameObject.name == "tank(Clone)")
								{
									Siege siege = SG.GetComponent<Siege>();
									Debug.Log("sg+++++++++++++++++++++++++++++++++++++++"+siege.sg);
									if(siege.sg==false)
									{
										projectile.SendMessage("maincamera");
									}

								}


							if (projectile) {
								projectile.Owner = Owner;
								projectile.TargetTag = TargetTag;
							}
							WeaponBase seek = shellinst.GetComponent<WeaponBase> ();
							if (seek) {
								seek.Owner = Owner;
								seek.Target = target;
								seek.TargetTag = TargetTag;
							}
							shellinst.transform.forward = newFor;
							if (RigidbodyProjectile) {
								if(shellinst.rigidbody)
								{
									if (Owner != null && Owner.rigidbody) 
									{
										// The projectile starts with the owner's velocity, so the
										// shooter's motion adds to the launch force.
										shellinst.rigidbody.velocity = Owner.rigidbody.velocity;
									}
									shellinst.rigidbody.AddForce(newFor *ForceShoot);
								}
							
							}
							// The cannon saves its count under the bomb key and starts the
							// cooldown that Update ends.
							bomb_l.text=Ammo+"/"+AmmoMax;
							CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("bomb", Ammo);
							elapsedtime = 0;
							timeron = true;
							// tankhud is assigned in Start only when this object is tagged "tank",
							// so this call makes the same check.
							if(this.gameObject.tag=="tank")
							{
								tankhud.rocketontrue();
							}
						}
						// The grenade, Naparm and ray branches neither start a cooldown nor save
						// ammo, so timeron stays false and they can fire on every call while Ammo
						// lasts.
						if(stringmissile == "bullet_grenade")
						{
							
							var shell1 = PhotonNetwork.Instantiate("bullet_grenade", spawnPos, spawnRot, 0);
							DamageBase projectile1 = shell1.GetComponent<DamageBase> ();
							Damage dama=shell1.GetComponent<Damage>();
							dama.shootername=shotname;
							dama.sidecolor=side;
							dama.rigidon();
							if (projectile1) {
								projectile1.Owner = Owner;
								projectile1.TargetTag = TargetTag;
							}
							WeaponBase seek = shell1.GetComponent<WeaponBase> ();
							if (seek) {
								seek.Owner = Owner;
								seek.Target = target;
								seek.TargetTag = TargetTag;
							}
							shell1.transform.forward = newFor;

							if (RigidbodyProjectile) {
								if(shell1.rigidbody)
								{
									if (Owner != null && Owner.rigidbody) 
									{
										shell1.rigidbody.velocity = Owner.rigidbody.velocity;
									}
									shell1.rigidbody.AddForce(newFor *ForceShoot);
								}
								
							}
						}

						if(stringmissile == "bullet_minirocket")
						{
							GameObject shell1 = PhotonNetwork.Instantiate("bullet_minirocket", spawnPos, spawnRot, 0);
							DamageBase projectile1 = shell1.GetComponent<DamageBase> ();
							// Minirockets turn on MoverMissile, then save under the missle key and
							// start the cooldown whether or not this is a tank.
							shell1.GetComponent<MoverMissile>().enabled=true;
							Damage dama=shell1.GetComponent<Damage>();
							dama.shootername=shotname;
							dama.sidecolor=side;
							dama.rigidon();

							if (projectile1) {
								projectile1.Owner = Owner;
								projectile1.TargetTag = TargetTag;
							}
							WeaponBase seek = shell1.GetComponent<WeaponBase> ();
							if (seek) {
								seek.Owner = Owner;
								seek.Target = target;
								seek.TargetTag = TargetTag;
							}
							shell1.transform.forward = newFor;
							
							if (RigidbodyProjectile) {
								if(shell1.rigidbody)
								{
									if (Owner != null && Owner.rigidbody) 
									{
										shell1.rigidbody.velocity = Owner.rigidbody.velocity;
									}
									shell1.rigidbody.AddForce(newFor *ForceShoot);
								}
								
							}
							elapsedtime = 0;
							timeron = true;
							missle_l.text=Ammo+"/"+AmmoMax;
							CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("missle", Ammo);
						}
						if(stringmissile == "bullet_Naparm")
						{
							
							var shell1 = PhotonNetwork.Instantiate("bullet_Naparm", spawnPos, spawnRot, 0);
							DamageBase projectile1 = shell1.GetComponent<DamageBase> ();
							Damage dama=shell1.GetComponent<Damage>();
							dama.shootername=shotname;
							dama.sidecolor=side;
							dama.rigidon();
							if (projectile1) {
								projectile1.Owner = Owner;
								projectile1.TargetTag = TargetTag;
							}
							WeaponBase seek = shell1.GetComponent<WeaponBase> ();
							if (seek) {
								seek.Owner = Owner;
								seek.Target = target;
								seek.TargetTag = TargetTag;
							}
							shell1.transform.forward = newFor;
							if (RigidbodyProjectile) {
								if(shell1.rigidbody)
								{
									if (Owner != null && Owner.rigidbody) 
									{
										shell1.rigidbody.velocity = Owner.rigidbody.velocity;
									}
									shell1.rigidbody.AddForce(newFor *ForceShoot);
								}
								
							}
							
						}

						if(stringmissile == "bullet_normal")
						{
							// changed is raised by Applysupply2. The gun count is reread from
							// prefs here, after the decrement at the top of Shoot, so this shot's
							// round is taken off again.
							if(changed)
							{
								Ammo= CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("gun")-1;
								AmmoMax= CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("mgun");
								changed=false;
								Debug.Log("dig prefs");
							}

							GameObject shell1 = PhotonNetwork.Instantiate("bullet_normal", spawnPos, spawnRot, 0);
							shell1.GetComponent<MoverBullet>().enabled=true;
							DamageBase projectile1 = shell1.GetComponent<DamageBase> ();
							Damage dama=shell1.GetComponent<Damage>();
							dama.shootername=shotname;
							dama.sidecolor=side;
							dama.rigidon();
							if (projectile1) {
								projectile1.Owner = Owner;
								projectile1.TargetTag = TargetTag;
							}
							WeaponBase seek = shell1.GetComponent<WeaponBase> ();
							if (seek) {
								seek.Owner = Owner;
								seek.Target = target;
								seek.TargetTag = TargetTag;
							}
							shell1.transform.forward = newFor;
							if (RigidbodyProjectile) {
								if(shell1.rigidbody)
								{
									if (Owner != null && Owner.rigidbody) 
									{
										shell1.rigidbody.velocity = Owner.rigidbody.velocity;
									}
									shell1.rigidbody.AddForce(newFor *ForceShoot);
								}
								
							}
							elapsedtime = 0;
							timeron = true;

							// Label and prefs are written only when the parent is a spawned tank;
							// otherwise the count lives only in Ammo.
							if(parent)
							{
								if(parent.gameObject.name == "tank(Clone)")
								{
									gun_l.text=Ammo+"/"+AmmoMax;
									CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("gun", Ammo);
									Debug.Log("here here");
								}
							}

						}

						if(stringmissile == "bullet_ray")
						{
							
							// The ray branch sets the shooter and side but does not call rigidon.
							GameObject shell1 = PhotonNetwork.Instantiate("bullet_ray", spawnPos, spawnRot, 0);
							DamageBase projectile1 = shell1.GetComponent<DamageBase> ();
							Damage dama=shell1.GetComponent<Damage>();
							dama.shootername=shotname;
							dama.sidecolor=side;

							if (projectile1) {
								projectile1.Owner = Owner;
								projectile1.TargetTag = TargetTag;
							}
							WeaponBase seek = shell1.GetComponent<WeaponBase> ();
							if (seek) {
								seek.Owner = Owner;
								seek.Target = target;
								seek.TargetTag = TargetTag;
							}
							shell1.transform.forward = newFor;
							if (RigidbodyProjectile) {
								if(shell1.rigidbody)
								{
									if (Owner != null && Owner.rigidbody) 
									{
										shell1.rigidbody.velocity = Owner.rigidbody.velocity;
									}
									shell1.rigidbody.AddForce(newFor *ForceShoot);
								}
								
							}
						}

						if(stringmissile == "bullet_rocket")
						{
							
							GameObject shell1 = PhotonNetwork.Instantiate("bullet_rocket", spawnPos, spawnRot, 0);
							DamageBase projectile1 = shell1.GetComponent<DamageBase> ();
							Damage dama=shell1.GetComponent<Damage>();
							dama.shootername=shotname;
							dama.sidecolor=side;
							// Rockets turn on MoverMissile; the label, the prefs save and the HUD
							// call below happen only for a spawned tank.
							shell1.GetComponent<MoverMissile>().enabled=true;
							Debug.Log("color wepon"+side);
							dama.rigidon();

							if(parent.gameObject.name == "tank(Clone)")
								{
									Siege siege = SG.GetComponent<Siege>();
									Debug.Log("sg+++++++++++++++++++++++++++++++++++++++"+siege.sg);
									if(siege.sg==false)
									{
										projectile1.SendMessage("maincamera");
									}

								}
							
									if (projectile1) {
								projectile1.Owner = Owner;
								projectile1.TargetTag = TargetTag;
									}
							WeaponBase seek = shell1.GetComponent<WeaponBase> ();
							if (seek) {
								seek.Owner = Owner;
								seek.Target = target;
								seek.TargetTag = TargetTag;
							}
							shell1.transform.forward = newFor;
							if (RigidbodyProjectile) {
								if(shell1.rigidbody)
								{
									if (Owner != null && Owner.rigidbody) 
									{
										shell1.rigidbody.velocity = Owner.rigidbody.velocity;
									}
									shell1.rigidbody.AddForce(newFor *ForceShoot);
								}
								
							}
							elapsedtime = 0;
							timeron = true;
							if (parent) 
							{
								if(parent.gameObject.name == "tank(Clone)")
								{
									rocket_l.text=Ammo+"/"+AmmoMax;
									CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("rocket", Ammo);
									tankhud.rocketontrue();
								}
							}
						}
						
						
						
					}
				}
		
			// The ejected casing is spawned locally, not through Photon, with a random rotation at
			// the ShellOuter slot given by currentOuter, wrapped to the ShellOuter count.
			if (Shell) {
					
					Transform outer = transform;
					// currentOuter has already moved on, so with two MissileOuter and two
					// ShellOuter entries a shot from outer 0 ejects at ShellOuter 1.
					if (ShellOuter.Length > 0) {
						outer = ShellOuter [currentOuter % ShellOuter.Length];
					}
					stringshell = Shell.transform.name;
					GameObject shell = (GameObject)Instantiate (Shell, outer.position, Random.rotation);
					Destroy (shell.gameObject, ShellLifeTime);
					if (shell.rigidbody) {
						shell.rigidbody.AddForce (outer.forward * ShellOutForce);
					}
		}
		
			if ( SoundGun.Length > 0 && audio) 
				{
					// Random.Range with integers excludes the upper bound, so any clip index from
					// 0 to Length - 1 can play.
					audio.PlayOneShot (SoundGun [Random.Range (0, SoundGun.Length)]);
				}
			
			
			nextFireTime += FireRate;
			
			}
			}
			else
			{
				Debug.Log("no bullet");
			}
		}

/// <summary>
/// Sets FireRate to 5, which also lengthens the cooldown in Update and the pacing in Shoot2; fill
/// is Lerp(0, 1, t / FireRate) mirrored into rocketfill, then is set to 1 before a one-second wait.
/// </summary>
IEnumerator Rereload()
	{

		float t=0;
				fill=0;
		FireRate=5;
				t = 0;
				while (t <= FireRate)
				{
					fill = Mathf.Lerp (0.0f, 1.0f, t / FireRate);
					t += Time.deltaTime/FireRate;
			
					Debug.Log ("refille"+fill);
					rocketfill.fillAmount=fill;
						
						
					
				}

				fill = 1;
		yield return new WaitForSeconds(1);

	}

	/// <summary>
	/// Local version of Shoot: spawns the prefab fields with Instantiate, sets no shooter or side,
	/// starts no cooldown, and neither saves ammo nor updates labels.
	/// </summary>
	public void Shoot2() 
	{
		if (InfinityAmmo) 
		{
			Ammo = 1;
		}
		
		// Pacing uses nextFireTime alone; timeron is ignored here.
		if (Ammo > 0 && Time.time > nextFireTime + FireRate) 
		{
			nextFireTime =  Time.time;
			torqueTemp = TorqueSpeedAxis;
			Ammo--;
			
			Vector3 spawnPos = transform.position;
			Quaternion spawnRot = transform.rotation;
			if (MissileOuter.Length > 0) {
				spawnRot = MissileOuter [currentOuter].transform.rotation;
				spawnPos = MissileOuter [currentOuter].transform.position;
			}
			

			
						
			if (MissileOuter.Length > 0)
			{
				currentOuter++;
				if(currentOuter>=MissileOuter.Length)
				{
					currentOuter=0;
				}
			}

			
			if (Muzzle) 
			{
				GameObject muz = (GameObject)Instantiate (Muzzle, spawnPos, spawnRot); // variable for muzzle flash relation with outter
				muz.transform.parent = transform;
				Destroy (muz, MuzzleLifeTime);
				if (MissileOuter.Length > 0)
					muz.transform.parent = MissileOuter[(currentOuter + MissileOuter.Length - 1) % MissileOuter.Length].transform;
			}
			
			
			
			for (int m=0; m<NumBullet; m++) 
			{
				if (Missile) {
					Vector3 spread = new Vector3 (Random.Range (-Spread, Spread), Random.Range (-Spread, Spread), Random.Range (-Spread, Spread))/100;
					Vector3 newFor = (transform.forward + spread);
					
					stringmissile = Missile.transform.name;
					if(stringmissile == "bullet_cannon")
					{

						GameObject shell1 = (GameObject)Instantiate (bullet_cannon, spawnPos, spawnRot);
						DamageBase projectile1 = shell1.GetComponent<DamageBase> ();
						
						if (projectile1) {
							projectile1.Owner = Owner;
							projectile1.TargetTag = TargetTag;
						}
						WeaponBase seek = shell1.GetComponent<WeaponBase> ();
						if (seek) {
							seek.Owner = Owner;
							seek.Target = target;
							seek.TargetTag = TargetTag;
						}
						shell1.transform.forward = newFor;
						if (RigidbodyProjectile) {
							if(shell1.rigidbody)
							{
								if (Owner != null && Owner.rigidbody) 
								{
									shell1.rigidbody.velocity = Owner.rigidbody.velocity;
								}
								shell1.rigidbody.AddForce(newFor *ForceShoot);
							}
							
						}
					}
					if(stringmissile == "bullet_grenade")
					{
						
						GameObject shell1 = (GameObject)Instantiate (bullet_grenade, spawnPos, spawnRot);
						DamageBase projectile1 = shell1.GetComponent<DamageBase> ();
						
						if (projectile1) {
							projectile1.Owner = Owner;
							projectile1.TargetTag = TargetTag;
						}
						WeaponBase seek = shell1.GetComponent<WeaponBase> ();
						if (seek) {
							seek.Owner = Owner;
							seek.Target = target;
							seek.TargetTag = TargetTag;
						}
						shell1.transform.forward = newFor;
						if (RigidbodyProjectile) {
							if(shell1.rigidbody)
							{
								if (Owner != null && Owner.rigidbody) 
								{
									shell1.rigidbody.velocity = Owner.rigidbody.velocity;
								}
								shell1.rigidbody.AddForce(newFor *ForceShoot);
							}
							
						}
					}
					
					if(stringmissile == "bullet_minirocket")
					{
						GameObject shell1 = (GameObject)Instantiate (bullet_minirocket, spawnPos, spawnRot);
						DamageBase projectile1 = shell1.GetComponent<DamageBase> ();
						
						if (projectile1) {
							projectile1.Owner = Owner;
							projectile1.TargetTag = TargetTag;
						}
						WeaponBase seek = shell1.GetComponent<WeaponBase> ();
						if (seek) {
							seek.Owner = Owner;
							seek.Target = target;
							seek.TargetTag = TargetTag;
						}
						shell1.transform.forward = newFor;
						
						if (RigidbodyProjectile) {
							if(shell1.rigidbody)
							{
								if (Owner != null && Owner.rigidbody) 
								{
									shell1.rigidbody.velocity = Owner.rigidbody.velocity;
								}
								shell1.rigidbody.AddForce(newFor *ForceShoot);
							}
							
						}
					}
					if(stringmissile == "bullet_Naparm")
					{
						
						GameObject shell1 = (GameObject)Instantiate (bullet_Naparm, spawnPos, spawnRot);
						DamageBase projectile1 = shell1.GetComponent<DamageBase> ();
						
						if (projectile1) {
							projectile1.Owner = Owner;
							projectile1.TargetTag = TargetTag;
						}
						WeaponBase seek = shell1.GetComponent<WeaponBase> ();
						if (seek) {
							seek.Owner = Owner;
							seek.Target = target;
							seek.TargetTag = TargetTag;
						}
						shell1.transform.forward = newFor;
						if (RigidbodyProjectile) {
							if(shell1.rigidbody)
							{
								if (Owner != null && Owner.rigidbody) 
								{
									shell1.rigidbody.velocity = Owner.rigidbody.velocity;
								}
								shell1.rigidbody.AddForce(newFor *ForceShoot);
							}
							
						}
					}
					// The gun and rocket branches here match names ending in " 1", so a Missile
					// named bullet_normal or bullet_rocket spawns nothing in Shoot2, although it
					// still uses up ammo and plays effects.
					if(stringmissile == "bullet_normal 1")
					{
						
						GameObject shell1 = (GameObject)Instantiate (bullet_normal, spawnPos, spawnRot);
						DamageBase projectile1 = shell1.GetComponent<DamageBase> ();
						
						if (projectile1) {
							projectile1.Owner = Owner;
							projectile1.TargetTag = TargetTag;
						}
						WeaponBase seek = shell1.GetComponent<WeaponBase> ();
						if (seek) {
							seek.Owner = Owner;
							seek.Target = target;
							seek.TargetTag = TargetTag;
						}
						shell1.transform.forward = newFor;
						if (RigidbodyProjectile) {
							if(shell1.rigidbody)
							{
								if (Owner != null && Owner.rigidbody) 
								{
									shell1.rigidbody.velocity = Owner.rigidbody.velocity;
								}
								shell1.rigidbody.AddForce(newFor *ForceShoot);
							}
							
						}
					}
					if(stringmissile == "bullet_ray")
					{
						
						GameObject shell1 = (GameObject)Instantiate (bullet_ray, spawnPos, spawnRot);
						DamageBase projectile1 = shell1.GetComponent<DamageBase> ();
						
						if (projectile1) {
							projectile1.Owner = Owner;
							projectile1.TargetTag = TargetTag;
						}
						WeaponBase seek = shell1.GetComponent<WeaponBase> ();
						if (seek) {
							seek.Owner = Owner;
							seek.Target = target;
							seek.TargetTag = TargetTag;
						}
						shell1.transform.forward = newFor;
						if (RigidbodyProjectile) {
							if(shell1.rigidbody)
							{
								if (Owner != null && Owner.rigidbody) 
								{
									shell1.rigidbody.velocity = Owner.rigidbody.velocity;
								}
								shell1.rigidbody.AddForce(newFor *ForceShoot);
							}
							
						}
					}
					if(stringmissile == "bullet_rocket 1")
					{
						
						GameObject shell1 = (GameObject)Instantiate (bullet_rocket, spawnPos, spawnRot);
						DamageBase projectile1 = shell1.GetComponent<DamageBase> ();
						
						if (projectile1) {
							projectile1.Owner = Owner;
							projectile1.TargetTag = TargetTag;
						}
						WeaponBase seek = shell1.GetComponent<WeaponBase> ();
						if (seek) {
							seek.Owner = Owner;
							seek.Target = target;
							seek.TargetTag = TargetTag;
						}
						shell1.transform.forward = newFor;
						if (RigidbodyProjectile) {
							if(shell1.rigidbody)
							{
								if (Owner != null && Owner.rigidbody) 
								{
									shell1.rigidbody.velocity = Owner.rigidbody.velocity;
								}
								shell1.rigidbody.AddForce(newFor *ForceShoot);
							}
							
						}
					}
					
				}
			}
			
			// Casing ejection, sound and the nextFireTime step are the same as in Shoot.
			if (Shell) {
				
				Transform outer = transform;
				if (ShellOuter.Length > 0) {
					outer = ShellOuter[currentOuter % ShellOuter.Length];
				}
				stringshell = Shell.transform.name;
				GameObject shell = (GameObject)Instantiate (Shell, outer.position, Random.rotation);
				Destroy (shell.gameObject, ShellLifeTime);
				if (shell.rigidbody) {
					shell.rigidbody.AddForce (outer.forward * ShellOutForce);
				}
				
				

			}
			
			if ( SoundGun.Length > 0 && audio) 
			{
				audio.PlayOneShot (SoundGun [Random.Range (0, SoundGun.Length)]);
			}
			
			
			// After this, the next Shoot2 shot needs Time.time beyond the shot time plus twice
			// FireRate.
			nextFireTime += FireRate;
			
		}

	}



	
}
