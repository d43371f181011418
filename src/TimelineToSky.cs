using UnityEngine;
using System.Collections;

public class TimelineToSky : MonoBehaviour {

	CameraHandler camHandler;

	WaypointSystem waypoints;

	
	//shake vars
	public float shakeTime = 2.0f;
	public float decreaseFactor = 1.0f;

	float timer;
	bool updateTimer;//used for shake

	public AudioFadeOut audioOne;
	public AudioFadeOut audioTwo;
	public AudioSource ascentSound;

	public AnimGroupTiles[] lightBeams;

	public GameObject[] bars;
	public GameObject lights;
	public GameObject symbol;
	public GameObject playerGlitter;
	public GameObject endOfScene;
	EndOfScene scene;

	public float symbolStartSpeed;
	public GameObject vignette;

	void Start()
	{
		camHandler = Camera.main.GetComponent<CameraHandler>();
		waypoints = GetComponent<WaypointSystem>();
		scene = endOfScene.GetComponent<EndOfScene>();
	}

	/// <summary>
	/// Pause and movement are frozen before switching to camera 3, so the cutscene runs without
	/// player input.
	/// </summary>
	void OnTriggerEnter(Collider col)
    {
		//check if the player has entered
		if(col.CompareTag("PlayerCollider"))
        {
			//make sure the player can't pause
			CanvasHandler.canHan.paused = true;
			//make sure the player can't move
			PlayerState.freezeMovement = true;
			PlayerState.curState = PlayerState.MoveState.stoppedWalking;
			//switch to cutscene camera
			camHandler.SwitchCameras(3);
			//start the waypoints
			waypoints.StartMoving();
			StartCoroutine(AnimationToSky());
		}
    }

	/// <summary>
	/// Times from the trigger: shake starts at 11 s and runs 37.3 s, lights come on at 12 s, beams
	/// fade at 14 s, and the vignette shows at 46.8 s.
	/// </summary>
	IEnumerator AnimationToSky()
	{
		audioOne.StartFadeOut();

		//only if audioTwo isn't null
		if(audioTwo != null)
        {
			audioTwo.StartFadeOut();
		}
		
        //start music cue
		ascentSound.enabled = true;

		StartCoroutine(SpinSymbol(30f));

		yield return new WaitForSeconds(1f);

		yield return new WaitForSeconds(10f);
		//screen shake start
		StartCoroutine(ScreenShake(37.3f, .05f));

		yield return new WaitForSeconds(1f);
		//clear area
		lights.SetActive(true);

		yield return new WaitForSeconds(2f);
		//turn on and off lightbeams
		FadeLightBeams();

		yield return new WaitForSeconds(32.8f);

		vignette.SetActive(true);
	}

	/// <summary>
	/// Vector3 == uses a small tolerance, so the scene change fires once the mover reaches waypoint
	/// 11. It is called again every frame while it stays there.
	/// </summary>
	void Update()
    {
		
		//check if the player has made it to a spot
		if(transform.position == waypoints.waypoints[11].point.transform.position)
        {
			
			scene.ChangeScene();
        }
    }

	/// <summary>
	/// Moves the camera's x and z by up to shake, once per call.
	/// </summary>
	public void ScreenShakeHandler(float shake)
	{
		//change the camera's transform Z
		
			float xPos = Camera.main.transform.position.x + Random.insideUnitCircle.x * shake;
			float zPos = Camera.main.transform.position.z + Random.insideUnitCircle.y * shake;

			Camera.main.transform.position = new Vector3(xPos, Camera.main.transform.position.y, zPos);
		
	}

	/// <summary>
	/// Speed grows 0.5% per frame until it passes 450, so the ramp depends on frame rate: at 60 fps
	/// it roughly doubles every 2.3 s. symbolStartSpeed is changed in place, so the set value does
	/// not survive one run.
	/// </summary>
	IEnumerator SpinSymbol(float t)
    {
		float timer = 0;

		while(timer < t)
        {
			timer += Time.deltaTime;

			symbol.transform.Rotate(Vector3.down * Time.deltaTime * symbolStartSpeed);

			if(symbolStartSpeed < 450)
            {
				symbolStartSpeed *= 1.005f;
            }
			
			yield return null;
        }

		//turn off canvas
		CanvasHandler.canHan.paused = true;

	}

	/// <summary>
	/// All beams start together and each fades over 2 s.
	/// </summary>
	void FadeLightBeams()
    {
		for(int i = 0; i < lightBeams.Length; i++)
        {
			lightBeams[i].StartFadeOut(2f);
        }
    }

	IEnumerator ScreenShake(float t, float s)
	{
		float timer = 0;

		while (timer < t)
		{
			timer += Time.deltaTime;
			float xPos = Camera.main.transform.position.x + Random.insideUnitCircle.x * s;
			float zPos = Camera.main.transform.position.z + Random.insideUnitCircle.y * s;
			Camera.main.transform.position = new Vector3(xPos, Camera.main.transform.position.y, zPos);

			yield return null;
		}


	}
}
