/*
 * Shows the player's rank after a match. Start reads the stored "startrank" and "win" values,
 * turns the final value into a rank name and sprite, then compares the two raw values to print a
 * promoted, demoted or unchanged message. checkstart and checkfin use the same table, with tier
 * boundaries that double each step: below 1, then 1, 2, 4 and so on up to 8192 and above. They
 * write to separate widgets but share the destro field.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class bridgescreen: MonoBehaviour {

public int startrank;
public int finrank;
/// <summary>
/// Scratch value shared by checkstart and checkfin; it keeps whichever value was mapped last.
/// </summary>
public int destro;
public string rank_a;
public string rank_b;
public UILabel lbscore;
public UILabel llbscore_b;
public Texture2D a;
public Texture2D b;
public UISprite ranka;
public UISprite rankb;
public UILabel multiple;
public UILabel prodemo;



          
	void Start () {
	 startrank = ObscuredPrefs.GetInt("startrank");
            finrank= ObscuredPrefs.GetInt("win");
     Debug.Log("start rank"+startrank);
     Debug.Log("fin rank"+finrank);

    // Only the final rank is mapped here, so ranka and lbscore stay unset unless checkstart is
    // called.
    checkfin();
    check();
    
    }
	
	void Update () {
		
	}
 /// <summary>
 /// Maps startrank onto ranka and lbscore. The ranges do not overlap and cover every int, so
 /// exactly one branch runs; negatives fall into tier "1". Example: 100 lies in [64,128), giving
 /// sprite "8" and "Sergeant Major".
 /// </summary>
 public void checkstart()
    {
        destro = startrank;
        if (destro < 1)
        {
         ranka.spriteName ="1";
            rank_a = "Private";
lbscore.text = rank_a;
        }


        if (destro < 2 && destro >= 1)
        {
            ranka.spriteName = "2";
            
            rank_a = "Private 2";
lbscore.text = rank_a;
        }
        if (destro < 4 && destro >= 2)
        {
            ranka.spriteName = "3";
            rank_a = "Private First Class";
lbscore.text = rank_a;
        }
        if (destro < 8 && destro >= 4)
        {
            ranka.spriteName = "4";
           rank_a = "Specialist";
lbscore.text = rank_a;

        }
        if (destro < 16 && destro >= 8)
        {
             ranka.spriteName = "5";
           rank_a = "Corporal";
lbscore.text = rank_a;
        }
        if (destro < 32 && destro >= 16)
        {
            ranka.spriteName = "6";

           rank_a = "Sergeant";
lbscore.text = rank_a;

        }
        if (destro < 64 && destro >= 32)
        {
            ranka.spriteName = "7";
           rank_a = "Staff Sergeant";
lbscore.text = rank_a;

        }
        if (destro < 128 && destro >= 64)
        {
            ranka.spriteName = "8";
            rank_a = "Sergeant Major";
lbscore.text = rank_a;


        }
if (destro < 256 && destro >= 128)
        {
             ranka.spriteName = "9";
            rank_a = "Lieutenant";
lbscore.text = rank_a;

        }

if (destro < 512 && destro >= 256)
        {
             ranka.spriteName = "10";
            rank_a = "Captain";
lbscore.text = rank_a;

        }
if (destro < 1024 && destro >= 512)
        {
             ranka.spriteName = "11";
            rank_a = "Major";
lbscore.text = rank_a;

        }
if (destro < 2048 && destro >= 1024)
        {
             ranka.spriteName = "12";
            rank_a = "Colonel";
lbscore.text = rank_a;

        }
if (destro < 4096 && destro >= 2048)
        {
             ranka.spriteName = "13";
            rank_a = "Brigadier General";
lbscore.text = rank_a;

        }
if (destro < 8192 && destro >= 4096)
        {
            ranka.spriteName = "14";
            rank_a = "Lieutenant General";
lbscore.text = rank_a;

        }
if (destro >= 8192)
        {
            ranka.spriteName = "15";
            rank_a = "General";
lbscore.text = rank_a;

        }

}

  /// <summary>
  /// Uses the same table for finrank on rankb and llbscore_b, and also copies the tier number into
  /// multiple. Example: 5000 lies in [4096,8192), so both the sprite and multiple read "14".
  /// </summary>
  public void checkfin()
    {
        destro = finrank;
        if (destro < 1)
        {



 rankb.spriteName = "1";
        rank_b = "Private";
       llbscore_b.text = rank_b;
           multiple. text =rankb.spriteName;

        }

        
        if (destro < 2 && destro >= 1)
        {
             rankb.spriteName = "2";
        
        rank_b = "Private 2";
       llbscore_b.text = rank_b;
        multiple.text =rankb.spriteName;
        }
        if (destro < 4 && destro >= 2)
        {
             rankb.spriteName = "3";
        rank_b = "Private First Class";
       llbscore_b.text = rank_b;
       multiple. text =rankb.spriteName;
        }
        if (destro < 8 && destro >= 4)
        {
             rankb.spriteName = "4";
        rank_b = "Specialist";
      llbscore_b.text = rank_b;
       multiple. text =rankb.spriteName;
       
        }
        if (destro < 16 && destro >= 8)
        {
             rankb.spriteName = "5";
        rank_b = "Corporal";
       llbscore_b.text = rank_b;
       multiple.text =rankb.spriteName;
        }
        if (destro < 32 && destro >= 16)
        {
             rankb.spriteName = "6";
        rank_b = "Sergeant";
       llbscore_b.text = rank_b;
       multiple.text =rankb.spriteName;
      
        }
        if (destro < 64 && destro >= 32)
        {
            rankb.spriteName = "7";
        rank_b = "Staff Sergeant";
       llbscore_b.text = rank_b;
        multiple. text =rankb.spriteName;
       
        }
        if (destro < 128 && destro >= 64)
        {
            rankb.spriteName = "8";
            rank_b = "Sergeant Major";
       llbscore_b.text = rank_b;
       multiple. text =rankb.spriteName;
     
     
        }
if (destro < 256 && destro >= 128)
        {
             rankb.spriteName = "9";

            rank_b = "Lieutenant";
       llbscore_b.text = rank_b;
       multiple. text =rankb.spriteName;
      
        }

if (destro < 512 && destro >= 256)
        {
             rankb.spriteName = "10";
rank_b = "Captain";
       llbscore_b.text = rank_b;
       multiple. text =rankb.spriteName;
     
        }
if (destro < 1024 && destro >= 512)
        {
             rankb.spriteName = "11";
            rank_b = "Major";
       llbscore_b.text = rank_b;
       multiple. text =rankb.spriteName;
     
        }
if (destro < 2048 && destro >= 1024)
        {
             rankb.spriteName = "12";
            rank_b = "Colonel";
       llbscore_b.text = rank_b;
       multiple. text =rankb.spriteName;
       
        }
if (destro < 4096 && destro >= 2048)
        {
             rankb.spriteName = "13";
            rank_b = "Brigadier General";
       llbscore_b.text = rank_b;
       multiple. text =rankb.spriteName;
      
        }
if (destro < 8192 && destro >= 4096)
        {
            rankb.spriteName = "14";
            rank_b = "Lieutenant General";
       llbscore_b.text = rank_b;
       multiple. text =rankb.spriteName;
     
        }
if (destro >= 8192)
        {
            rankb.spriteName = "15";
            rank_b = "General";
       llbscore_b.text = rank_b;
       multiple. text =rankb.spriteName;
      
        }

}

/// <summary>
/// Compares raw values, not tiers, so a start of 2 and a final of 3 prints "PROMOTED" even though
/// both map to tier "3".
/// </summary>
public void check()
    {

       
     if(finrank>startrank)
        {
           Debug.Log("promoted");
          prodemo.text ="You've been PROMOTED!";
                      
        }

        if (finrank < startrank)
        {
              Debug.Log("demoted");
       prodemo.text = "You've been DEMOTED!";
        }


        if (finrank == startrank)
        {
                 Debug.Log("no change");
       prodemo.text = "No Change!";
        }
    }



}
