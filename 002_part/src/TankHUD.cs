/*
 * Keeps a WeaponController's weapon index in step with player input and blinks the HUD sprite for
 * the selected weapon. Each Update first runs the flash method for the index copied on the
 * previous frame, then applies scroll-wheel, "reload" and changeco requests, then copies the new
 * index. A HUD change therefore shows one frame after the index changes. The four flash methods
 * share the timer and onoff fields, and each forces the other weapons' sprites back on. The
 * rocketon flag holds the rocket and bomb sprites lit instead of blinking.
 */
using UnityEngine;
using UnityEngine.UI;

public class TankHUD : MonoBehaviour
{
    /// <summary>
    /// Copied from weaponManager at the end of each Update, and picks the flash method on the next
    /// frame. Values outside 0 to 3 blink nothing.
    /// </summary>
    private int currentWeapon;
    public Texture w0;
    public Texture w1;
    public Texture w2;
    public Texture w3;
    public GameObject pa;
    public int hpp;
    public GUIStyle mystyle2;
    public GameObject left, right;
    public GameObject flashing_rocket_dim;
    public GameObject flashing_rocket;
    public GameObject flashing_missle;
    public GameObject flashing_gun;
    public GameObject flashing_bomb;
    public GameObject flashing_bomb_dim;
    public GameObject wl;
    /// <summary>
    /// Time.time after which the next blink toggle happens. It is shared by all flash methods, so a
    /// weapon change keeps the running phase.
    /// </summary>
    public double timer;
    public bool onoff;
    /// <summary>
    /// Set by changeco and cleared by the next Update that has a weaponManager.
    /// </summary>
    public bool changeweapon;
    public bool rocketon;
    

    public UISprite rsp;
    
    private WeaponController weaponManager;


    void Start()
    {
        weaponManager = GetComponent<WeaponController>();
        // Read once here, and nothing in this class refreshes it.
        hpp = pa.GetComponent<DamageManager>().HP;

        flashing_rocket = GameObject.Find("Sprite_rocket_fill");
        flashing_rocket_dim = GameObject.Find("Sprite_rocket");


        flashing_missle = GameObject.Find("Sprite_missle");
        flashing_gun = GameObject.Find("Sprite_gun");
        flashing_bomb = GameObject.Find("Sprite_bomb");
        // This looks up the same name as flashing_bomb, so both fields hold the same object.
        flashing_bomb_dim = GameObject.Find("Sprite_bomb");
    }

    public void rocketontrue()
    {
        rocketon = true;
    }
    public void rocketonfalse()
    {
        rocketon = false;
    }
    /// <summary>
    /// Every 0.4 s it flips onoff and shows or hides the dim sprite and the fill sprite together.
    /// For example, at Time.time 2.0 with timer 1.9, the next toggle comes at 2.4. While rocketon
    /// is true the fill stays enabled and timer is not advanced.
    /// </summary>
    private void rocket_flash()
    {
        if (Time.time > timer)
        {
            if (rocketon == false)
            {
                timer = Time.time + 0.4;
                onoff = !onoff;
                flashing_rocket_dim.SetActive(onoff);
                if (onoff == true)
                    flashing_rocket.GetComponent<UISprite>().enabled = true;
                else
                    flashing_rocket.GetComponent<UISprite>().enabled = false;
            }
            else
                flashing_rocket.GetComponent<UISprite>().enabled = true;
        }
        flashing_missle.SetActive(true);
        flashing_gun.SetActive(true);
        flashing_bomb.SetActive(true);
        // This re-enables the bomb sprite, which bomb_flash may have left disabled.
        flashing_bomb.GetComponent<UISprite>().enabled = true;

    }
    /// <summary>
    /// Blinks the missile sprite by toggling its active state. It reactivates the other sprites and
    /// re-enables any UISprite that rocket_flash or bomb_flash disabled.
    /// </summary>
    private void missle_flash()
    {
        if (Time.time > timer)
        {
            timer = Time.time + 0.4;
            onoff = !onoff;
            flashing_missle.SetActive(onoff);
        }
        flashing_bomb.SetActive(true);
        flashing_rocket.SetActive(true);
        flashing_rocket_dim.SetActive(true);
        flashing_gun.SetActive(true);


        flashing_bomb.GetComponent<UISprite>().enabled = true;
        flashing_rocket.GetComponent<UISprite>().enabled = true;
    }
 
    /// <summary>
    /// Same as missle_flash, but it blinks the gun sprite.
    /// </summary>
    private void gun_flash()
    {
        if (Time.time > timer)
        {
            timer = Time.time + 0.4;
            onoff = !onoff;
            
            flashing_gun.SetActive(onoff);
        }
        flashing_missle.SetActive(true);
        flashing_bomb.SetActive(true);
        flashing_rocket.SetActive(true);
        flashing_rocket_dim.SetActive(true);
        flashing_bomb.GetComponent<UISprite>().enabled = true;
        flashing_rocket.GetComponent<UISprite>().enabled = true;
    }
    /// <summary>
    /// Mirrors rocket_flash for the bomb sprite and uses the same rocketon flag.
    /// </summary>
    private void bomb_flash()
    {
        if (Time.time > timer)
        {
            if (rocketon == false)
            {
                timer = Time.time + 0.4;
                onoff = !onoff;
                flashing_bomb_dim.SetActive(onoff);
                if (onoff == true)
                    flashing_bomb.GetComponent<UISprite>().enabled = true;
                else
                    flashing_bomb.GetComponent<UISprite>().enabled = false;
            }
            else
                flashing_bomb.GetComponent<UISprite>().enabled = true;
        }
        flashing_missle.SetActive(true);
        flashing_rocket.SetActive(true);
        flashing_rocket_dim.SetActive(true);
        flashing_gun.SetActive(true);
        flashing_rocket.GetComponent<UISprite>().enabled = true;
    }


    void Update()
    {
        if (currentWeapon == 0)
        {
            rocket_flash();
        }
        if (currentWeapon == 1)
        {
            missle_flash();
        }
        if (currentWeapon == 2)
        {
            gun_flash();
        }
        if (currentWeapon == 3)
        {
            bomb_flash();
        }


        // Without a controller the HUD keeps blinking its last index but ignores all input.
        if (!weaponManager)
        {
            return;
        }

        // Weapon switching
        if (Input.GetAxis("Mouse ScrollWheel") < 0f)
        {
            weaponManager.CurrentWeapon--;
            // Wraps around; with four weapons, scrolling down from 0 gives 3.
            if (weaponManager.CurrentWeapon < 0)
            {
                weaponManager.CurrentWeapon = weaponManager.WeaponLists.Length - 1;
            }
        }
        if (Input.GetAxis("Mouse ScrollWheel") > 0f)
        {
            weaponManager.CurrentWeapon += 1;
            // Wraps forward; with four weapons, 3 becomes 0.
            if (weaponManager.CurrentWeapon >= weaponManager.WeaponLists.Length)
            {
                weaponManager.CurrentWeapon = 0;
            }
        }

        if (CFInput.GetButtonDown("reload"))
        {
            Debug.Log("click reload");
            weaponManager.CurrentWeapon += 1;
            if (weaponManager.CurrentWeapon >= weaponManager.WeaponLists.Length)
            {
                weaponManager.CurrentWeapon = 0;
            }
        }
        if (changeweapon == true)
        {
            // Cleared before advancing, so each changeco call moves exactly one step.
            changeweapon = false;
            Debug.Log("click reload");
            weaponManager.CurrentWeapon += 1;
            if (weaponManager.CurrentWeapon >= weaponManager.WeaponLists.Length)
            {
                weaponManager.CurrentWeapon = 0;
            }
        }

        if (CFInput.GetButtonDown("Siege"))
        {
            Debug.Log("click siege");
        }

        currentWeapon = weaponManager.CurrentWeapon;
    }

    /// <summary>
    /// Defers the switch to the next Update instead of changing the index here.
    /// </summary>
    public void changeco()
    {
        changeweapon = true;
    }
    /// <summary>
    /// These direct selectors use the flash order: 0 rocket, 1 missile, 2 gun, 3 bomb.
    /// </summary>
    public void rocket()
    {
        weaponManager.CurrentWeapon =0;
    }
    public void mortar()
    {
        weaponManager.CurrentWeapon = 3;
    }
    public void mini()
    {
        weaponManager.CurrentWeapon = 1;
    }
    public void gun()
    {
        weaponManager.CurrentWeapon = 2;
    }


    /// <summary>
    /// Returns when there is no controller or the index is past the list. Otherwise it only sets
    /// the shared label font size.
    /// </summary>
    void OnGUI()
    {
        if (!weaponManager || currentWeapon > weaponManager.WeaponLists.Length)
        {
            return;
        }
        GUI.skin.label.fontSize = 15;

   }
}
