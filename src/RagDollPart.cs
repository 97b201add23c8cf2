/*
 * Sets up a ragdoll whose own colliders ignore each other, and destroys it and its two jointed
 * parts five seconds after Start. Addforce pushes the Lung rigidbody up and along a direction and
 * plays the death clip. BreakJoint removes both hinge joints, slows time, flings the pieces and
 * triggers camera, rage-bar, blood and effect feedback. DelayCam then restores normal time and
 * camera.
 */
using UnityEngine;
public class RagDollPart : MonoBehaviour
{
    public GameObject Lung;
    public HingeJoint Mong, Weapon;
    Collider[] allColliders;
    public GameObject PrefabEFX, PrefabEFXfly;
    public AudioSource Audio;
    public AudioClip DeathBody, Death;
    void Awake() {
        // Passing true also collects colliders on inactive children; Awake fills this before Start
        // loops over it.
        allColliders = GetComponentsInChildren<Collider>(true);
        Audio = GetComponent<AudioSource>();
    }
    // Use this for initialization
    void Start () {
        for (int ii = 0; ii < allColliders.Length; ii++)
        {
            // Starting at ii + 1 ignores each pair once, so four colliders make six calls.
            for (int jj = ii + 1; jj < allColliders.Length; jj++)
            {
                Physics.IgnoreCollision(allColliders[ii], allColliders[jj]);
            }
        }
        Destroy(Mong.gameObject, 5);
        Destroy(Weapon.gameObject,5);
        Destroy(gameObject,5);
    }
	
	// Update is called once per frame
	void Update () {
		
	}
    public void Addforce(Vector3 dir,float force1,float force2) {
        Lung.GetComponent<Rigidbody>().AddForce(Vector3.up * force1, ForceMode.Acceleration);
        Lung.GetComponent<Rigidbody>().AddForce((dir * force2), ForceMode.Acceleration);
        Audio.clip = Death;
        Audio.Play();
    }   
    public void BreakJoint(Vector3 direction) {
        for (int i = 0; i < allColliders.Length; i++) {
            allColliders[i].isTrigger = false;
        }
        // This destroys only the HingeJoint components, so the jointed objects stay and can be
        // reparented below.
        Destroy(Mong);
        Destroy(Weapon);
        Time.timeScale = 0.4f;
        // Only direction's x is kept, so direction.x = -1 gives (-1000, 1000, 0).
        Mong.transform.GetComponent<Rigidbody>().AddForce(new Vector3(direction.x, 1, 0) * 1000,ForceMode.Acceleration);
        Mong.transform.parent = GameControl.gamecontrol.Train.transform;
        Weapon.transform.parent = GameControl.gamecontrol.Train.transform;
        Lung.GetComponent<Rigidbody>().AddForce(new Vector3(direction.x, 1, 0) *700,ForceMode.Acceleration);
        GameControl.gamecontrol.CameraFollow(5, 3, 0.05f);
        if (GameControl.gamecontrol.UltimateBar.activeSelf) {
            GameControl.gamecontrol.TweenRageBar.PlayForward();
        }
        // Invoke counts scaled time, so at timeScale 0.4 this waits about 1.25 real seconds.
        Invoke("DelayCam",0.5f);
        PrefabEFX.SetActive(true);
        GameControl.gamecontrol.HienBlood(Mong.transform.position.x, Mong.transform.position.y);
        Audio.clip = DeathBody;
        Audio.Play();
    }
    void DelayCam() {
        Time.timeScale = 1;
        GameControl.gamecontrol.CameraFollow(3, 5, 0.1f);
        if (GameControl.gamecontrol.UltimateBar.activeSelf)
        {
            GameControl.gamecontrol.TweenRageBar.PlayReverse();
        }
    }
    public void ShowEfxFly() {
        PrefabEFXfly.SetActive(true);
    }
}
