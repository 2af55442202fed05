/*
 * Keeps this object turned toward target every frame. horseController sets target to the next
 * barrier after each one is scored. Instance finds the scene's arrow the first time it is read and
 * caches it.
 */
using UnityEngine;
using UnityEngine.UI;
public class arrow : MonoBehaviour {
	//==============================================Singleton Section========================
	
	private static arrow _instance;
    public static arrow Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<arrow>();
            }
 
            return _instance;
        }
    }
//========================================main variables==================================
	public GameObject target;
	//==============================================method start section========================================
	void Start () {		
	}
	//==============================================method update section========================================
	void Update () {
		// target must be assigned before the first frame, because LookAt is called on it without a
		// check.
		transform.LookAt(target.transform);
	}
}
