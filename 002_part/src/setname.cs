/*
 * Sends the saved player name to every client, and where it equals the local Photon player name,
 * the saved win count picks a texture and the saved values go on to DamageManager. Start reads the
 * name from ObscuredPrefs, and only the owning PhotonView calls the setname2 RPC. setname2 reads
 * the saved shield and win values and loads one of the Resources textures "1" to "15" onto both f
 * and b, chosen by win-count tier. It then sends shield and the win count through the Sethp RPC of
 * the DamageManager on the same object.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class setname : MonoBehaviour {
	/// <summary>
	/// Filled in Start from the ObscuredPrefs key "name" and sent as the only RPC argument.
	/// </summary>
	public string name1;
	public string win1;
	public string name2;
	public string win2;
	/// <summary>
	/// f and b both receive the same chosen texture on their renderer materials.
	/// </summary>
	public GameObject f;
	public GameObject b;
	/// <summary>
	/// Holds ObscuredPrefs "win" once setname2 matches; it selects the texture tier and is the
	/// second Sethp argument.
	/// </summary>
	public int destro;
	/// <summary>
	/// Holds ObscuredPrefs "shield" once setname2 matches; it is the first Sethp argument.
	/// </summary>
	public int shield;
    void Start () {
		name1 = ObscuredPrefs.GetString("name");
		Debug.Log("player#################################" + name1);
		Debug.Log("photon#################################" + PhotonNetwork.playerName);
        // Only the owner sends. AllBuffered makes players who join later also receive this name, so
        // every client runs setname2.
        if (GetComponent<PhotonView>().isMine)
        {
        GetComponent<PhotonView>().RPC("setname2", PhotonTargets.AllBuffered, name1);
        }
	}

	/// <summary>
	/// Runs on each client that gets the RPC, but does work only where the received name equals
	/// that client's own Photon player name; if two players share a name, both match.
	/// </summary>
	[RPC]public void setname2(string nam)
	{
		if(nam == PhotonNetwork.playerName)
		{
				shield = ObscuredPrefs.GetInt("shield");
				destro = ObscuredPrefs.GetInt("win");
			    // Sethp is sent through this DamageManager's PhotonView, so it reaches the
			    // DamageManager of this same object.
			    DamageManager dm = GetComponent<DamageManager> ();
				Debug.Log ("destro" + destro);
				// The tiers double in width: below 1 gives "1", [1,2) gives "2", [2,4) gives "3",
				// and each further power of two adds one up to 8192. The ranges never overlap, so
				// exactly one branch runs, and negative counts land here.
				if (destro < 1) {
						Texture2D myTexture = (Texture2D)Resources.Load ("1", typeof(Texture2D));
						f.renderer.material.mainTexture = myTexture;
						b.renderer.material.mainTexture = myTexture;
						// AllBuffered lets clients that join later also receive this call; since
						// one branch runs, Sethp is sent once per match.
						dm.GetComponent<PhotonView>().RPC ("Sethp", PhotonTargets.AllBuffered, shield, destro);
				}
					
				if (destro < 2 && destro >= 1) {
						Texture2D myTexture = (Texture2D)Resources.Load ("2", typeof(Texture2D));
						f.renderer.material.mainTexture = myTexture;
						b.renderer.material.mainTexture = myTexture;
						dm.GetComponent<PhotonView>().RPC ("Sethp", PhotonTargets.AllBuffered, shield, destro);
				}
					
				if (destro < 4 && destro >= 2) {
						Texture2D myTexture = (Texture2D)Resources.Load ("3", typeof(Texture2D));
						f.renderer.material.mainTexture = myTexture;
						b.renderer.material.mainTexture = myTexture;
						dm.GetComponent<PhotonView>().RPC ("Sethp", PhotonTargets.AllBuffered, shield, destro);
				}
					
				// Example: destro = 5 fails every earlier test and passes 5 < 8 && 5 >= 4, so
				// texture "4" is loaded.
				if (destro < 8 && destro >= 4) {
						Texture2D myTexture = (Texture2D)Resources.Load ("4", typeof(Texture2D));
						f.renderer.material.mainTexture = myTexture;
						b.renderer.material.mainTexture = myTexture;
						dm.GetComponent<PhotonView>().RPC ("Sethp", PhotonTargets.AllBuffered, shield, destro);
				}
					
				if (destro < 16 && destro >= 8) {
						Texture2D myTexture = (Texture2D)Resources.Load ("5", typeof(Texture2D));
						f.renderer.material.mainTexture = myTexture;
						b.renderer.material.mainTexture = myTexture;
						dm.GetComponent<PhotonView>().RPC ("Sethp", PhotonTargets.AllBuffered, shield, destro);
				}

				if (destro < 32 && destro >= 16) {
						Texture2D myTexture = (Texture2D)Resources.Load ("6", typeof(Texture2D));
						f.renderer.material.mainTexture = myTexture;
						b.renderer.material.mainTexture = myTexture;
						dm.GetComponent<PhotonView>().RPC ("Sethp", PhotonTargets.AllBuffered, shield, destro);
				}

				if (destro < 64 && destro >= 32) {
						Texture2D myTexture = (Texture2D)Resources.Load ("7", typeof(Texture2D));
						f.renderer.material.mainTexture = myTexture;
						b.renderer.material.mainTexture = myTexture;
						dm.GetComponent<PhotonView>().RPC ("Sethp", PhotonTargets.AllBuffered, shield, destro);
				}

				if (destro < 128 && destro >= 64) {
						Texture2D myTexture = (Texture2D)Resources.Load ("8", typeof(Texture2D));
						f.renderer.material.mainTexture = myTexture;
						b.renderer.material.mainTexture = myTexture;
						dm.GetComponent<PhotonView>().RPC ("Sethp", PhotonTargets.AllBuffered, shield, destro);
				}
				if (destro < 256 && destro >= 128) {
					Texture2D myTexture = (Texture2D)Resources.Load ("9", typeof(Texture2D));
					f.renderer.material.mainTexture = myTexture;
					b.renderer.material.mainTexture = myTexture;
					dm.GetComponent<PhotonView>().RPC ("Sethp", PhotonTargets.AllBuffered, shield, destro);
				}
				if (destro < 512 && destro >= 256) {
					Texture2D myTexture = (Texture2D)Resources.Load ("10", typeof(Texture2D));
					f.renderer.material.mainTexture = myTexture;
					b.renderer.material.mainTexture = myTexture;
					dm.GetComponent<PhotonView>().RPC ("Sethp", PhotonTargets.AllBuffered, shield, destro);
				}
				if (destro < 1024 && destro >= 512) {
					Texture2D myTexture = (Texture2D)Resources.Load ("11", typeof(Texture2D));
					f.renderer.material.mainTexture = myTexture;
					b.renderer.material.mainTexture = myTexture;
					dm.GetComponent<PhotonView>().RPC ("Sethp", PhotonTargets.AllBuffered, shield, destro);
				}
				if (destro < 2048 && destro >= 1024) {
					Texture2D myTexture = (Texture2D)Resources.Load ("12", typeof(Texture2D));
					f.renderer.material.mainTexture = myTexture;
					b.renderer.material.mainTexture = myTexture;
					dm.GetComponent<PhotonView>().RPC ("Sethp", PhotonTargets.AllBuffered, shield, destro);
				}
				if (destro < 4096 && destro >= 2048) {
					Texture2D myTexture = (Texture2D)Resources.Load ("13", typeof(Texture2D));
					f.renderer.material.mainTexture = myTexture;
					b.renderer.material.mainTexture = myTexture;
					dm.GetComponent<PhotonView>().RPC ("Sethp", PhotonTargets.AllBuffered, shield, destro);
				}
				if (destro < 8192 && destro >= 4096) {
					Texture2D myTexture = (Texture2D)Resources.Load ("14", typeof(Texture2D));
					f.renderer.material.mainTexture = myTexture;
					b.renderer.material.mainTexture = myTexture;
					dm.GetComponent<PhotonView>().RPC ("Sethp", PhotonTargets.AllBuffered, shield, destro);
				}
				// The top tier has no upper bound, so every count from 8192 up shares texture
				// "15".
				if ( destro >= 8192) {
					Texture2D myTexture = (Texture2D)Resources.Load ("15", typeof(Texture2D));
					f.renderer.material.mainTexture = myTexture;
					b.renderer.material.mainTexture = myTexture;
					dm.GetComponent<PhotonView>().RPC ("Sethp", PhotonTargets.AllBuffered, shield, destro);
				}



		}
	}   
	/// <summary>
	/// Empty; all work happens in Start and the setname2 RPC.
	/// </summary>
	void Update () {

	}
}
