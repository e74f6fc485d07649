/*
 * Tracks this object's hit points and removes it when they run out. ApplyDamage, a Photon RPC,
 * broadcasts Dead to every client once HP reaches zero, while ApplyDamage2 calls Dead2 and
 * destroys the object on this client only. Dead posts the room number and an occupied value to a
 * web server, spawns the effect and removes the object. Start turns the Photon room name into that
 * room number.
 */
using UnityEngine;
using System.Collections;
using System;


public class DamageManager1 : MonoBehaviour
{

    public int HP = 100;
    public AudioClip[] HitSound;
    public GameObject Effect;
    public GameObject Box;

    public int winnumget;

    public string url2;
    GameObject weapon_minigun;

    string roomname;
    int roomnum;

    void Start()
    {
        roomname = PhotonNetwork.room.name;
        // int.Parse throws unless the room name is numeric; roomnum is later sent as the tower
        // field.
        roomnum = int.Parse(roomname);
    }

    [RPC]
    public void Applysupply()
    {
        Debug.Log("apply supply");
        // The minigun must sit at exactly this child path under this object.
        weapon_minigun = transform.Find("HeadPart/GunBase/weapon_minigun").gameObject;
        WeaponLauncher Wl = weapon_minigun.GetComponent<WeaponLauncher>();
        Wl.Applysupply2();
    }
    public void ApplyDamage2(int damage)
    {

        if (HitSound.Length > 0)
        {
            AudioSource.PlayClipAtPoint(HitSound[UnityEngine.Random.Range(0, HitSound.Length)], this.transform.position);
        }
        HP -= damage;

        if (HP <= 0)
        {
            Dead2();
        }

    }


    [RPC]
    public void ApplyDamage(int damage)
    {

        if (HitSound.Length > 0)
        {
            AudioSource.PlayClipAtPoint(HitSound[UnityEngine.Random.Range(0, HitSound.Length)], this.transform.position);
        }
        HP -= damage;

        if (HP <= 0)
        {

            GetComponent<PhotonView>().RPC("Dead", PhotonTargets.All, null);
        }
    }

    [RPC]
    public void Dead()
    {
      
        winnumget = GetComponent<Setcolor1>().winnum;

        // A winnum of 1 posts occupied 2; any other value posts 1.
        if (winnumget ==1)
        {
           
            StartCoroutine(setinfo(roomnum, 2));
        }
        else
        {
            StartCoroutine(setinfo(roomnum, 1));
        }
        
        if (Effect)
        {
            Instantiate(Effect, transform.position, transform.rotation);
        }

        // Dead runs on every client; only the harvester's owner puts the networked Box in.
        if (Box && GetComponent<PhotonView>().isMine)
        {
            PhotonNetwork.Instantiate("Box", transform.position, transform.rotation, 0);
        }

        // An instantiationId of 0 means Photon did not spawn this object, so each client destroys
        // its own copy; otherwise only the owner calls PhotonNetwork.Destroy, which removes it
        // everywhere.
        if (GetComponent<PhotonView>().instantiationId == 0) //로컬에 있으면 파괴시켜야됨
        {
            Destroy(gameObject);
        }

        else
        {
            if (GetComponent<PhotonView>().isMine) //photon이 있는 캐릭터가 나일 경우에
            {
                PhotonNetwork.Destroy(gameObject);
            }
        }




    }

    public void Dead2()
    {


        if (Effect)
        {
            Instantiate(Effect, transform.position, transform.rotation);
        }



        // Unlike Dead, this drops no Box and reports nothing to the server.
        Destroy(gameObject);







    }


    IEnumerator setinfo(int n, int m)
    {

        WWWForm fom2 = new WWWForm();
        url2 = "http://www.game-server.example/set.php";

        fom2.AddField("tower", n);
        fom2.AddField("occupied", m);



        WWW down2 = new WWW(url2, fom2);

        // The coroutine waits for the request to finish; the reply is only logged.
        yield return down2;

        Debug.Log("get    @@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@ " + down2.text);

      



    }
}
