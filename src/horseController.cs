/*
 * Drives the player's horse. Each Update reads the joystick offset from moveController, then
 * either turns and moves the transform and cross-fades the horse and rider animations, or, when a
 * jump is pending, plays the jump and applies an upward impulse. Trigger colliders track progress
 * through GameManager.barriers. A "Trueway" collider arms scoring, and a later "Score" collider
 * counts a success, activates the next barrier and points the arrow at it. Colliders on layers 8
 * and 10 count as failures. After every barrier is scored, an "end" collider sets endgame, and the
 * next Update pauses time, fills the result popup, awards gold and saves progress to PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class horseController : MonoBehaviour {
	//========================================main variables==================================
	public float speedMove = 50;
	public float speedRotation = 2.0f;
	public float jumpheight = 1.2f;
	public float horsespeed = 1.0f;
	public Animation horse;
	public Animation ridden;
	public Vector2 joy;
	public Rigidbody rb;
	public bool needtojump;
	public int currentbarrier;
	public bool endgame;
	public int numbersuccess;
	public int numberfalis;
	public GameObject[] meshs;
	public AudioSource[] clips;
	//===========================================Player============================
	[Header("Player")]
	public bool wrongway = true;
	//==============================================Singleton Section========================
	
	private static horseController _instance;
    public static horseController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<horseController>();
            }
 
            return _instance;
        }
    }
	//==============================================method start section========================================
	void Start () {
		endgame = false;
		// clips is indexed from 0 to 4 in this class, so it needs at least five entries.
		clips[0].Play();
		rb = GetComponent<Rigidbody>();
		// Only the mesh at GameManager.currenthorse stays active, so meshs must have more entries
		// than that index.
		for (int a = 0; a < meshs.Length; a++){
			meshs[a].SetActive(false);
		}
		meshs[GameManager.Instance.currenthorse].SetActive(true);
		// gold is reloaded from PlayerPrefs so that the end-of-game reward is added to the saved
		// total.
		GameManager.Instance.gold = PlayerPrefs.GetInt ("gold");

	}
	//==========================================Script to signal jump animation===================================
	public void jump(){
		// Each clip starts only if it is not already playing, so repeated calls during a jump
		// don't restart it.
		if (!ridden.IsPlaying("rider_jump")){
			ridden["rider_jump"].speed = 0.8f;
			ridden.Play("rider_jump");
		}
		if (!horse.IsPlaying("horse_jump")){
			horse["horse_jump"].speed = 0.8f;
			horse.Play("horse_jump");
		}
	}
	//========================================method calls when player collide with somethings==========================================
	void OnTriggerEnter(Collider col){
		// currentbarrier rises only on a Score, so failed barriers keep the end collider from
		// finishing the game.
		if (col.tag=="end" && currentbarrier>=GameManager.Instance.barriers.Length){endgame=true;}
		// Retagging and disabling the collider stop this Trueway from arming scoring again.
		if (col.tag=="Trueway"){
			wrongway = false;
			col.tag = "Wayed";
			col.enabled = false;
		}
		// A Score counts only after a Trueway. For example, with 3 barriers and currentbarrier 0,
		// a score makes it 1 and activates barriers[1] as the arrow target. After the third score
		// it is 3 and nothing more is activated.
		if (col.tag=="Score" && !wrongway){
			numbersuccess++;
			col.tag = "Scored";
			wrongway = true;
			col.gameObject.SetActive(false);
			currentbarrier++;
			if (currentbarrier<GameManager.Instance.barriers.Length){
			    GameManager.Instance.barriers[currentbarrier].SetActive(true);
				arrow.Instance.target = GameManager.Instance.barriers[currentbarrier];
			}
		}
		// Layer 8 objects are handed to physics. Moving them to layer 1 makes each count only
		// once, and it re-shows the current barrier. numbersuccess can go negative here until it
		// is clamped at endgame.
		if (col.gameObject.layer == 8){
				clips[4].Play();
				col.GetComponent<Rigidbody>().isKinematic=false;
				numberfalis++;
				numbersuccess--;
				col.gameObject.layer = 1;
				if (currentbarrier<GameManager.Instance.barriers.Length){GameManager.Instance.barriers[currentbarrier].SetActive(true);}
		}
		// Same as layer 8, except that the object's Rigidbody is left untouched.
		if (col.gameObject.layer == 10){
				clips[4].Play();
				numberfalis++;
				numbersuccess--;
				col.gameObject.layer = 1;
				if (currentbarrier<GameManager.Instance.barriers.Length){GameManager.Instance.barriers[currentbarrier].SetActive(true);}
		}
	}
	//========================================method Move==============================================
	void move(){
		// joy is the joystick offset divided by 70. Above 0.3 on y the horse turns, and above 0.6
		// it also runs. Within 0.2 on both axes it stands, and otherwise it walks, stepping
		// backward below -0.3.
		joy = new Vector2(moveController.Instance.pos.x,moveController.Instance.pos.y)/70;
		if (joy.y > 0.3f) {
			if (!clips[3].isPlaying){clips[3].Play();}
			transform.eulerAngles = new Vector3(0,transform.eulerAngles.y+joy.x*speedRotation,0);
		    if (joy.y > 0.6f){
				if (!clips[2].isPlaying){clips[2].Play();}
				// Speed grows with the square of joy.y. With speedMove 50, horsespeed 1 and joy.y
				// 0.8, the step is 50*2*0.64 = 64 units per second. Zeroing y keeps the run
				// horizontal.
				Vector3 face = transform.forward*speedMove*2*joy.y*joy.y*horsespeed;
				face.y = 0;
	  			transform.position += face * Time.deltaTime;
//===========================================animation run===========================================
				horse["horse_run"].speed = 1.0f;
				// Cross-fades are skipped while a jump plays, so the jump animation can finish.
				if (!ridden.IsPlaying("rider_run")&&!ridden.IsPlaying("rider_jump")){ridden.CrossFade("rider_run");}
				if (joy.x > 0.3f) {
						if (!horse.IsPlaying("horse_run_R")&&!horse.IsPlaying("horse_jump")){
						horse["horse_run_R"].speed = 0.7f;
						horse.CrossFade("horse_run_R");
						}
				}
				else
				if (joy.x < -0.3f) {
						if (!horse.IsPlaying("horse_run_L")&&!horse.IsPlaying("horse_jump")){
						horse["horse_run_L"].speed = 0.7f;
						horse.CrossFade("horse_run_L");
						}
				}
				else
				{if (!horse.IsPlaying("horse_run")&&!horse.IsPlaying("horse_jump")){horse.CrossFade("horse_run");}}
			}
		}
		else
		{	if (!clips[3].isPlaying){clips[3].Play();}
			// Idle adds a zero vector, so the position stays where it is.
			if (Mathf.Abs(joy.x) < 0.2f && Mathf.Abs(joy.y) <= 0.2f){
//===========================================animation stay===========================================
				if (!ridden.IsPlaying("rider_stay")&&!ridden.IsPlaying("rider_jump")){ridden.CrossFade("rider_stay");}
				if (!horse.IsPlaying("horse_stay")&&!horse.IsPlaying("horse_jump")){horse.CrossFade("horse_stay");}
				Vector3 face = Vector3.zero;
				transform.position += face * Time.deltaTime;
				face.y = 0;
				transform.eulerAngles = new Vector3(0,transform.eulerAngles.y,0);
			}
			else{
				transform.eulerAngles = new Vector3(0,transform.eulerAngles.y+joy.x*speedRotation,0);
//===========================================animation walk===========================================
				if (!ridden.IsPlaying("rider_walk")&&!ridden.IsPlaying("rider_jump")){ridden.CrossFade("rider_walk");}
				horse["horse_walk"].speed = 1.0f;
				if (!horse.IsPlaying("horse_walk")&&!horse.IsPlaying("horse_jump")){horse.CrossFade("horse_walk");}
				if (joy.y < -0.3f) {
					// Backing up moves at a fifth of speedMove, which is 10 units per second with
					// speedMove 50 and horsespeed 1.
					Vector3 face = transform.forward/5*-1*speedMove*horsespeed;
					face.y = 0;
					transform.position += face * Time.deltaTime;
//===========================================animation walk===========================================
					if (!ridden.IsPlaying("rider_walk")&&!ridden.IsPlaying("rider_jump")){ridden.CrossFade("rider_walk");}
					horse["horse_walk"].speed = 1.0f;
					if (!horse.IsPlaying("horse_walk")&&!horse.IsPlaying("horse_jump")){horse.CrossFade("horse_walk");}
				}
			}
		}
	}
	//========================================method calls when you jump===============================
	public void setjump(){
		// A jump is only requested close to the ground, below y 0.12, which keeps jumps from
		// stacking in mid-air.
		if (transform.position.y < 0.12f){needtojump = true;}
	}
	//========================================method update section=====================================
	void Update () {
		if (Input.GetKeyDown(KeyCode.Space)){
			if (transform.position.y < 0.12f){setjump();}
		}
//=================================================check if gamer jump=====================
		if (needtojump == false){
			move();
		}else{
//================================================jump===================================================
			if (joy.y >= 0) {
			jump();
			clips[1].Play();
			Vector3 face = transform.up*jumpheight*speedMove*joy.y;
			rb.AddForce(face,ForceMode.Impulse);}
			needtojump = false;
		}
//============================================EndGame================================================
		if (endgame){
			clips[2].volume = 0;
			clips[3].volume = 0;
			Time.timeScale = 0;
			if (numbersuccess < 0){numbersuccess = 0;}
			GameManager.Instance.Passed.text = "Passed Barriers: "+numbersuccess.ToString();
			GameManager.Instance.Failed.text = "Failed Barriers: "+numberfalis.ToString();
			// Both divisions are integer. Horse 1, level 2 and 4 of 5 barriers give 2*3/2 = 3,
			// plus 40/5 = 8, for 11 gold.
			GameManager.Instance.gold += (GameManager.Instance.currenthorse+1)*(GameManager.Instance.currentlvl+1)/2+(numbersuccess*10/GameManager.Instance.barriers.Length);
			  				GameManager.Instance.TextScores.text = "Gold: "+GameManager.Instance.gold.ToString();
			if (numbersuccess == GameManager.Instance.barriers.Length){
				GameManager.Instance.Nextlvl.SetActive(true);
				  GameManager.Instance.PF.text = "You Win";
  				// maxopen only ever grows, and it records the level after this one.
  				PlayerPrefs.SetInt ("maxopen",Mathf.Max(PlayerPrefs.GetInt ("maxopen"),GameManager.Instance.currentlvl+1));}else{
				GameManager.Instance.Nextlvl.SetActive(false);
  				GameManager.Instance.PF.text = "You took "+numbersuccess.ToString()+" hardles of "+GameManager.Instance.barriers.Length.ToString();}
			GameManager.Instance.PopupWin.SetActive(true);
		  	GameManager.Instance.PopupGUI.SetActive(false);
		    GameManager.Instance.CameraMain.transform.LookAt(transform); 
			PlayerPrefs.SetInt ("gold",GameManager.Instance.gold);
			endgame = false;
		LANRIDORFlurry.Instance.pSetEventStr("User Win");
		GBNHZshow.Instance.Show("win");	}			  		
	}
}
