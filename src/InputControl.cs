/*
 * Reads cross-platform stick, button and touch input for the locally owned character and turns it
 * into movement, sprint, aim, fire and melee values on AnimStates, turning the body toward the
 * camera's aim point. Update works only when the object has no PhotonView or owns it. It calls
 * ControlInput every frame, but copies the results into AnimStates only while AssignInput is set,
 * and zeroes them when the character is dead. Stamina drains with forward input. When it runs out,
 * the nested Stamina calls ControlsPaused on the instance registered in Awake and hands control
 * back once it refills. The same component also drives the health-pack button, the auto-fire
 * toggle and zoom.
 */
using System.Runtime.CompilerServices;
using Belderix;
using Belderix.Enum;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;


public class InputControl : MonoBehaviour
{

	/// <summary>
	/// Cleared by ControlsPaused and set again by Stamina.Use after a refill; while false,
	/// ControlInput still runs, so stamina can recover, but nothing reaches AnimStates.
	/// </summary>
	public bool AssignInput;
	internal AnimStates AS_Script;
	internal WeaponControl  Weap_Script;
	internal Health Health_Script;
	internal CoverSystemControl Cover_Script;

	Animator anim;
    private	bool leftfree, Rightfree, Sprint, isSprint ;
	/// <summary>
	/// With ToggleRun on, both axes are multiplied by speedMultiply, so a full stick gives 2 at the
	/// default setting.
	/// </summary>
	[SerializeField] private float 	v, H;
    [SerializeField] private bool 	aim;

	private	float turn;
	private	bool fire, melee;
	[HideInInspector] public GameObject cam;
	[HideInInspector] public Camera Mcamera;

	[SerializeField]
	public Transform sprintButton;
	[System.Serializable]
	
	public class OtherSettings
	{
		public LayerMask aimDetectionLayers;
		public float lookSpeed = 10f;
		public float lookDistance = 30f;
		public bool requireInputForTurn = true;
		
	}
	[SerializeField]
	public OtherSettings other;
	
    private bool zoom;
	private int touchCount;

	#region stamina
	[System.Serializable]
	[SerializeField] 
	class Stamina {
		public ProgressUI ui;
		[Range(0f,100f)]
		public float max = 100f;
		[Range(0f,100f)]

		public float current = 100f;

		[Range(0, 1.5f)] 
		public float useRatio =1f;
		
		public bool autoUpdate;
		[Range(0f, 50f)]
		public float autoUpdateLimit = 50f;
		
		bool isUpdating;

		/// <summary>
		/// Called with the previous frame's forward value. At useRatio 1, forward 1 drains about 1
		/// unit per second, so a full bar of 100 lasts about 100 seconds.
		/// </summary>
		public void Use(float forward)
		{
			if (isUpdating)
			{
				// Refill runs at 30 units per second times useRatio. From 0 to the default limit
				// of 50, that takes about 1.7 s. Without autoUpdate only StaminaAdd can raise
				// current.
				current += autoUpdate ? Time.deltaTime* useRatio * 30 : 0;
				ui.Show(current, max);
				// The refill state ends once current reaches the limit, and only then is input
				// handed back.
				isUpdating = (current >= autoUpdateLimit) ? false : true;
				if(!isUpdating) GameController.Instance.inputControl.AssignInput = true;
				return;
			}
			
			current -= Time.deltaTime * useRatio * forward;
			if (current < 0)
			{
				isUpdating = true;
				GameController.Instance.inputControl.ControlsPaused();
				 Belderix.Inventory.InstantPurchase.Instance.Show(InventoryType.Drinks, 0f);
				// Clamps to zero so the refill always starts from an empty bar.
				current = 0f;
			}

			ui.Show(current, max);
		}

		
	} 

	[SerializeField]
	Stamina stamina;	
	#endregion

	#region HealthPack
	[Space]
	[SerializeField][Header("......Health Pack.....")]
	Button HealthPackButton;
	Text healthPackCount;
	Belderix.Inventory.Details HealthPackDetail;

	private GamePlayUI UI => GameController.Instance.gameplayUI;
	[SerializeField, Range(1,50)] float speedMultiply =2;

	/// <summary>
	/// Takes the current Health inventory detail and rebinds the button. RemoveAllListeners runs
	/// first so repeated calls don't stack click handlers. The count label is the button's first
	/// Text child.
	/// </summary>
	void HealthPackStart() {
		HealthPackDetail = Generic.Instance.ivDetail.getCurrentDetail(InventoryType.Health);
		HealthPackButton.onClick.RemoveAllListeners();
		HealthPackButton.onClick.AddListener(()=> UseHealthPack());
		healthPackCount = HealthPackButton.GetComponentInChildren<Text>();
		ShowHealthPack();
	}

	bool IsHealthPack => HealthPackDetail.amount > 0 ? true : false;

	
	/// <summary>
	/// The "00" format pads to two digits, e.g. 7 becomes "07".
	/// </summary>
	public void ShowHealthPack() => healthPackCount.text = HealthPackDetail.amount.ToString("00");
	[SerializeField]
	float healthInPack=250;
	/// <summary>
	/// A pack is spent only when missing health is at least healthInPack. With maxHealth 1000 and
	/// health 800, 200 is missing, which is below 250, so only a message shows. At health 700, 300
	/// is missing, so one pack is used and 250 is added. With no packs left, the purchase dialog
	/// opens.
	/// </summary>
	public void UseHealthPack() {
		if (IsHealthPack) {
			if (Health_Script.maxHealth - Health_Script.health >= healthInPack) {
				UI.ShowMessage(" Health Pack ", "One Health Pack Add", true);
				
				HealthPackDetail.amount -=1;
				Health_Script.UpdateHealth(healthInPack);
				ShowHealthPack();
			}
			else UI.ShowMessage(" Health Pack ", "Health Pack Greater than Consume Health",true);
		}
		else GameController.Instance.cPurchase.Show(HealthPackDetail, false);
	}

	#endregion
	#region Auto Fire

	[Header("..........Auto Fire..............")]
	[Space]
	public bool AutoFire;
	public Button autoFireButton;

	/// <summary>
	/// Child 0 and child 1 are shown opposite each other, and child 2 holds the label. Switching to
	/// manual releases a Fire1 press that is still held down.
	/// </summary>
	public void OnAutoFireClick()
	{
		AutoFire = !AutoFire;
		autoFireButton.transform.GetChild(0).gameObject.SetActive(!AutoFire);
		autoFireButton.transform.GetChild(1).gameObject.SetActive(AutoFire);
		autoFireButton.transform.GetChild(2).gameObject.GetComponent<Text>().text = AutoFire ? "Auto Fire" : "Manual Fire";
		if (!AutoFire && CrossPlatformInputManager.GetButton("Fire1")) CrossPlatformInputManager.SetButtonUp("Fire1");
	}
	#endregion
	private void Awake()
    {
		// Registers the local player as the controller's input instance; stamina pause and resume
		// go through this reference.
		if (GetComponent<PhotonView>() == null || GetComponent<PhotonView>().isMine) GameController.Instance.inputControl = this;
		 AS_Script = GetComponent (typeof(AnimStates)) as AnimStates;
		 Weap_Script = GetComponent (typeof(WeaponControl)) as WeaponControl;
		 anim = GetComponent (typeof(Animator)) as Animator;
		 Cover_Script = GetComponent (typeof(CoverSystemControl)) as CoverSystemControl;
		 cam = GetComponent<GlobalVars>().cam;
		 Mcamera = GetComponent<GlobalVars>().Mcamera;
		Health_Script = GetComponent<Health>();
		if (GetComponent<PhotonView>() == null)
		{
			cam = GetComponent<GlobalVars>().cam;
			Mcamera = GetComponent<GlobalVars>().Mcamera;
		}
		else
		{
			if (GetComponent<PhotonView>().isMine)
			{
				cam = GetComponent<GlobalVars>().cam;
				Mcamera = GetComponent<GlobalVars>().Mcamera;
			}
		}
		CrossPlatformInputManager.SetButtonUp("Fire1");
		HealthPackStart();
		if (autoFireButton != null)
		{
			autoFireButton.onClick.RemoveAllListeners();
			autoFireButton.onClick.AddListener(() => OnAutoFireClick()); 
		}
    }

	/// <summary>
	/// Both branches do the same work, except that the offline one divides steering by 4 rather
	/// than 5 while sprinting and also turns the body during a throw.
	/// </summary>
	private void Update()
	{

		if (GetComponent<PhotonView>() == null)
		{
			if (Health_Script.alive == true)
			{
				ControlInput();

				if (AssignInput)
				{

					if (v != 0 || H != 0)
					{
						// Moving turns the body only outside cover and when no parkour move is
						// playing.
						if (!AS_Script.InCover && anim.GetFloat("ParkourState") == 0)
						{
							CharacterLook();
						}
					}
					if (aim == true || Weap_Script.IsThrow)
					{
						CharacterLook();
					}
					AS_Script.Speed = v;
					// Sprinting damps steering: H = 1 becomes 0.25 here.
					AS_Script.Direction = Sprint ? H / 4 : H;
					AS_Script.Sprint = Sprint;
					AS_Script.Turn = turn;
					AS_Script.Aiming = aim;
					AS_Script.Firing = fire;
					AS_Script.Fighting = melee;
					// The cover edge flags are stored for the next ControlInput, which reads H
					// from them.
					leftfree = Cover_Script.CoverOutLeft;
					Rightfree = Cover_Script.CoverOutRight;

				}
			}
			else
			{
				// A dead character gets every animation input zeroed, so no pose stays held.
				AS_Script.Speed = 0;
				AS_Script.Direction = 0;
				AS_Script.Sprint = false;
				AS_Script.Turn = 0;
				AS_Script.Aiming = false;
				AS_Script.Firing = false;
				AS_Script.Fighting = false;
			}

		}
		else
		{
			if (GetComponent<PhotonView>().isMine == true)
			{
				if (Health_Script.alive == true)
				{
					ControlInput();

					if (AssignInput)
					{


						if (v != 0 || H != 0)
						{
							if (!AS_Script.InCover && anim.GetFloat("ParkourState") == 0)
							{
								CharacterLook();
							}

						}
						if (aim == true)
						{
							CharacterLook();
						}
						AS_Script.Speed = v;
						AS_Script.Direction = Sprint ? H/5 : H;
						AS_Script.Sprint = Sprint;
						AS_Script.Turn = turn;
						AS_Script.Aiming = aim;
						AS_Script.Firing = fire;
						AS_Script.Fighting = melee;
						leftfree = Cover_Script.CoverOutLeft;
						Rightfree = Cover_Script.CoverOutRight;

					}

				}
				else
				{
					AS_Script.Speed = 0;
					AS_Script.Direction = 0;
					AS_Script.Sprint = false;
					AS_Script.Turn = 0;
					AS_Script.Aiming = false;
					AS_Script.Firing = false;
					AS_Script.Fighting = false;
				}
			}
		}
	}

	/// <summary>
	/// stamina.Use runs before the axes are read, so it drains by last frame's v.
	/// </summary>
	void ControlInput() {

		stamina.Use(v);

        if (AS_Script.ToggleRun)
        {            
            	v = CrossPlatformInputManager.GetAxis("Vertical") * speedMultiply ;
            if
                (!Cover_Script.Cover)
            {
	            H = CrossPlatformInputManager.GetAxis("Horizontal") * speedMultiply;
            }
            else
            {

                // In cover, H is updated only when at most one edge flag is set. With both set, H
                // keeps its previous value.
                if (!leftfree && !Rightfree)
                {
                    H = CrossPlatformInputManager.GetAxis("Horizontal") * speedMultiply;

                }
                if (leftfree && !Rightfree)
                {
                    H = CrossPlatformInputManager.GetAxis("Horizontal") * speedMultiply;
                }
                if (!leftfree && Rightfree)
                {
                    H = CrossPlatformInputManager.GetAxis("Horizontal") * speedMultiply;
                }
            } 
        }
        else 
		{

            v = CrossPlatformInputManager.GetAxis("Vertical");


            if (!Cover_Script.Cover)
            {

                H = CrossPlatformInputManager.GetAxis("Horizontal");


            }
            else
            {

                if (!leftfree && !Rightfree)
                {
                    H = CrossPlatformInputManager.GetAxis("Horizontal");

                }
                if (leftfree && !Rightfree)
                {
                    H = CrossPlatformInputManager.GetAxis("Horizontal");
                }
                if (!leftfree && Rightfree)
                {
                    H = CrossPlatformInputManager.GetAxis("Horizontal");
                }
            }
        }
		// Sprint follows the stick. With ToggleRun at multiplier 2, a half stick gives v = 1.0,
		// which is enough to sprint. Dropping below 0.95 also clears a latched sprint toggle.
		if(v >= 0.95f)
		{
			Sprint = true;

		}

		else
		{
			Sprint = false;
			if(isSprint)
			{
				isSprint = false;
				if(sprintButton != null) sprintButton.GetChild(0).gameObject.SetActive(isSprint);
			}
		}
       
		// The Sprint button latches isSprint. While it is latched, the virtual Vertical axis is
		// forced to 1 every frame, so v keeps reading at least 0.95.
		if(CrossPlatformInputManager.GetButtonDown("Sprint"))
		{
			isSprint = !isSprint;
			CrossPlatformInputManager.SetAxis("Vertical",0);
			if(sprintButton != null) sprintButton.GetChild(0).gameObject.SetActive(isSprint);
		}

		if(isSprint)
        {
            CrossPlatformInputManager.SetAxis("Vertical", 1);
        }
		

	   // A roll also drops cover.
	   if (CrossPlatformInputManager.GetButtonDown("Jump") && anim.GetFloat("ParkourState") == 0)
	   {
		   anim.SetTrigger("Roll");
		   
		   Cover_Script.Cover = false;

	   }

	   // Holding Melee switches to weapon 0, through a buffered RPC when networked.
	   if (CrossPlatformInputManager.GetButton("Melee"))
	   {

		   AS_Script.Aggressive = false;

		   melee = true;
		   CharacterLook();

		   if (Weap_Script.WeaponIndex> 0)
		   {
			   if (GetComponent<PhotonView>() == null)
			   {
				   Weap_Script.SwitchWeapon(0);
			   }
			   else
			   {
				   if (GetComponent<PhotonView>().isMine)
				   {
					   // Networked switches pass the weapon's index through a buffered RPC so
					   // clients joining later replay the weapon change.
					   GetComponent<PhotonView>().RPC("SwitchWeapon", PhotonTargets.AllBuffered, 0);
				   }


			   }
		   }

	   }
	   else
	   {
		   melee = false;
	   }

	   // ToggleRun flips once per press of the button.
	   if (CrossPlatformInputManager.GetButtonDown("ToggleMovement"))
	   {

		   AS_Script.ToggleRun = !AS_Script.ToggleRun;

	   }

	   // The T key taunts only when not aiming, climbing or in cover. Letting go clears it.
	   if (Input.GetKey(KeyCode.T) && !aim)
	   {

		   if (!GetComponent<LadderControl>().isClimbing && !AS_Script.InCover)
		   {
				AS_Script.Taunting = true;
					if (Weap_Script.WeaponIndex> 0)
					{
						if (GetComponent<PhotonView>()==null)
						{
							Weap_Script.SwitchWeapon(0);
						}
						else
						{
							if (GetComponent<PhotonView>().isMine)
							{
								GetComponent<PhotonView>().RPC("SwitchWeapon", PhotonTargets.AllBuffered, 0);
							}


						}
					}

		   }


	   }
	   else
	   {
		   AS_Script.Taunting = false;
	   }


		// A scoped camera sits at the weapon's bullet spawn. Otherwise it returns to its parent's
		// origin.
		if (AS_Script.Scoped)
		{
			Mcamera.transform.position = Weap_Script.CurrentWeapon.weaponInfo.bulletspawn.position;

		}

		else {
			Mcamera.transform.localPosition = new Vector3(0f, 0f, 0f);

		}

		// touchCount counts the frames Fire1 is held. Unzoomed, aim starts on frame 4 and fire on
		// frame 6, while zoomed fire starts at once. Releasing resets the count and puts aim back
		// to the zoom state.
		if (CrossPlatformInputManager.GetButton("Fire1") && anim.GetFloat("ParkourState")==0)
		{
			touchCount++;
			if (!zoom)
			{
				aim = touchCount> 3 ? true : aim;
				fire = touchCount>5 ? true : fire ;
			}
			else
			{
				fire = true;
			}
		}
		else
		{
			fire =false;
			touchCount = 0;
			aim = zoom;
			Scope(zoom);
		}


        if (CrossPlatformInputManager.GetButtonDown("Zoom"))
        {
            Zoom();
        }


        // Weapons switch only when not aiming and BZWep is 0. Offline, NextWeapon increments
        // WeaponIndex itself before switching. Networked, NextWeapon or a wheel step sends index
        // ±1 through a buffered RPC.
        if (!aim && anim.GetFloat("BZWep")==0)
		{
			int plus = Weap_Script.WeaponIndex + 1;
			int minus = Weap_Script.WeaponIndex - 1;

			if (GetComponent<PhotonView>()==null)
			{
				if (CrossPlatformInputManager.GetButtonDown("NextWeapon"))
				{
					Weap_Script.SwitchWeapon(++ Weap_Script.WeaponIndex);
				}

			}
			else
			{
				if (GetComponent<PhotonView>().isMine)
				{

					if (CrossPlatformInputManager.GetButtonDown("NextWeapon") || Input.GetAxis("Mouse ScrollWheel")>0)
					{

						GetComponent<PhotonView>().RPC("SwitchWeapon", PhotonTargets.AllBuffered, plus);
					}
					if (Input.GetAxis("Mouse ScrollWheel") < 0)
					{
						GetComponent<PhotonView>().RPC("SwitchWeapon", PhotonTargets.AllBuffered, minus);
					}
				}


			}
		}
    }

	/// <summary>
	/// This does nothing while allowFire is false, which Limiter sets from the cover angle. aim
	/// ends up equal to the new zoom value.
	/// </summary>
	public void Zoom()
	{
		if (!AS_Script.allowFire) return;
        aim = zoom ? false : true;
		zoom = !zoom;
		Scope(zoom);
	}

    void Scope(bool value)
    {
        Weap_Script.CurrentWeapon.Zoom(value);
        AS_Script.Zooming = value;
    }

    /// <summary>
    /// Turns the body in yaw toward a point lookDistance ahead of the camera's parent. Zeroing x
    /// and z keeps only yaw, and Lerp normalises the result. At 60 fps the step is about 0.5 of the
    /// remaining turn when aiming (speed 30) and 0.17 otherwise (speed 10). It is skipped while
    /// sliding.
    /// </summary>
    public void CharacterLook()
	{ 

		if (anim.GetBool("Slide")==false)
		{

			if (aim)
			{
				other.lookSpeed = 30;
			}
			else
			{
				other.lookSpeed = 10;
			}
			Transform camParent = Mcamera.transform.parent;

			Vector3 lookTarget = camParent.position + (camParent.forward * other.lookDistance);
			Quaternion lookRotation = Quaternion.LookRotation(lookTarget - transform.position);
			lookRotation.x = 0;
			lookRotation.z = 0;
			transform.rotation = Quaternion.Lerp(transform.rotation, lookRotation, Time.deltaTime * other.lookSpeed);

		}

	}

	void UnAgresive() {
		AS_Script.Aggressive = false;

	}

	public void SwitchShoulder(CameraRig.Shoulder shoulder)
	{
		AS_Script.CamRig.shoulder = shoulder;
	}

	/// <summary>
	/// Clears AssignInput first so Update won't overwrite the zeroed values before stamina refills.
	/// </summary>
	public void ControlsPaused() {
		AssignInput = false;
		AS_Script.Speed = 0;
		AS_Script.Direction = 0;
		AS_Script.Sprint = false;
		AS_Script.Turn = 0;
		AS_Script.Aiming = false;
		AS_Script.Firing = false;
		AS_Script.Fighting = false;

	}

	#region stamina
	/// <summary>
	/// Adds without clamping to max. The bar redraws on the next Use, which can also end a refill
	/// once current passes the limit.
	/// </summary>
	public void StaminaAdd(float value) {
		stamina.current += value;
	}
	#endregion
}
