/*
 * Measures how far the on-screen joystick object has moved from where it sat at startup. It
 * exposes that offset as pos, which horseController reads and divides by 70.
 */
using UnityEngine;
using UnityEngine.UI;

public class moveController : MonoBehaviour {
	//========================================main variables==================================
	public GameObject	Joy;
	public Vector3	pos;
	Vector3 startpos;
	//==============================================Singleton Section========================
	
	private static moveController _instance;
    public static moveController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<moveController>();
            }
 
            return _instance;
        }
    }
	//==============================================method start section========================================
	void Start () {		
		// startpos is captured once, so the joystick's starting position is the zero point from
		// then on.
		startpos = Joy.transform.position;
	}
	//==============================================method update section========================================
	void Update () {
		 // pos is a world-space offset that is recomputed every frame.
		 pos = Joy.transform.position-startpos;
	}
}
