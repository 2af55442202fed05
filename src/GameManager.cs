/*
 * Holds the level state (chosen horse, level, gold), the course barriers and the UI objects the
 * round results are written into; Instance looks up the live GameManager on first use and caches
 * it.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {
	//========================================main variables==================================
	public int currenthorse;
	public int currentlvl;
	public int gold;
	public GameObject[] barriers;
	public Text Passed, Failed, TextScores, PF;
	public GameObject Nextlvl, PopupWin, PopupGUI, CameraMain;
	//==============================================Singleton Section========================
	
	private static GameManager _instance;
    public static GameManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<GameManager>();
            }
 
            return _instance;
        }
    }
}
