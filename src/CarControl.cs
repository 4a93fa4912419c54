/*
 * Drives the car and a linked plane each frame while start is true: the arrow keys move the car,
 * and space or its absence tilts and lifts or sinks the plane. currentPosition tracks the car's
 * travel and is shared by both parts. Its -6 to 9 window bounds the car, its value sets how fast
 * the plane turns under space, and dropping below -6 mutes all audio, clears start and shows the
 * button. Start clears start, so BirdSpawner's Start must run after this one for play to begin.
 */
using UnityEngine;

public class CarControl : MonoBehaviour {
	public GameObject button;

	public AudioSource standby;
	public AudioSource breaking;
	public AudioSource wind;

	public GameObject wheelRight;
	public GameObject wheelLeft;
	public GameObject body;
	public bool start;

	public GameObject plane;
	public GameObject planeRotation;
	private float planeAngle;
	private float planeForce;


	private float currentPosition;
	public GameObject car;
	private float speed = 1f;
	private Vector2 drive = new Vector2(0.05f , 0);
	private Vector2 fly = new Vector2(0 , -0.01f);
	private float frames;
	
	// Use this for initialization
	void Start () {
		// Replaces any assigned standby source with the AudioSource on this object, whose pitch
		// MoveCar raises and lowers.
		standby = GetComponent<AudioSource>();
		start = false;
	}

	// Update is called once per frame
	void Update () {
		// The steps below are each for one frame at 60 frames a second: scaled by the frame's time,
		// they keep their speed at any frame rate and stand still while the game is paused.
		frames = Time.deltaTime * 60;
		if(start)
		{
			MoveCar();

			if(Input.GetKeyDown(KeyCode.Space))
			{
				wind.Play();
			}
			if(Input.GetKeyUp(KeyCode.Space))
			{
				wind.Stop();
			}
			if(Input.GetKey(KeyCode.Space))
			{

				// Unity reports eulerAngles.z from 0 to 360, so these branches split the whole
				// circle. Under space the turn rate is currentPosition times a factor, so a car
				// behind its start turns the plane the other way.
				if(planeRotation.transform.rotation.eulerAngles.z >= 0  &&  planeRotation.transform.rotation.eulerAngles.z < 90)
				{
					
					planeRotation.transform.Rotate(Vector3.forward * currentPosition * 0.2f * frames);
					// fly times -4 moves 0.04 up along the plane's own axes, while times 8 below
					// moves it 0.08 down.
					plane.transform.Translate(fly * -4 * frames);
				
				}
				else if(planeRotation.transform.rotation.eulerAngles.z >= 90  &&  planeRotation.transform.rotation.eulerAngles.z < 270 )
				{
					planeRotation.transform.Rotate(Vector3.forward * currentPosition * 1f * frames);
					plane.transform.Translate(fly * 8 * frames);
				}
				else
				{
					planeRotation.transform.Rotate(Vector3.forward * currentPosition * 0.2f * frames);
					plane.transform.Translate(fly * -1 * frames);
				}
			}
			else
			{
				


				// Without space the plane sinks by an amount tied to its angle. At 60 degrees the
				// factor is 0.6 times 5, so it drops 0.03 per frame unit.
				if(planeRotation.transform.rotation.eulerAngles.z >= 0  &&  planeRotation.transform.rotation.eulerAngles.z < 90)
				{
					planeRotation.transform.Rotate(Vector3.forward * -0.1f * frames);
					planeAngle = Mathf.Abs(planeRotation.transform.rotation.eulerAngles.z) * 0.01f;
					plane.transform.Translate(fly * (Mathf.Abs(planeAngle) * 5f) * frames);
					
				}
				else if(planeRotation.transform.rotation.eulerAngles.z >= 90  &&  planeRotation.transform.rotation.eulerAngles.z < 270 )
				{
					planeRotation.transform.Rotate(Vector3.forward * 0.5f * frames);
					planeAngle = 5;
					plane.transform.Translate(fly * (Mathf.Abs(planeAngle)) * frames);
				}
				else if(planeRotation.transform.rotation.eulerAngles.z >= 270  &&  planeRotation.transform.rotation.eulerAngles.z < 300)
				{
					planeRotation.transform.Rotate(Vector3.forward * -0.2f * frames);
					// Here the factor is half the angle itself, so at 280 degrees the plane drops
					// 1.4 units per frame unit.
					planeAngle = Mathf.Abs(planeRotation.transform.rotation.eulerAngles.z) * 0.5f;
					plane.transform.Translate(fly * (Mathf.Abs(planeAngle)) * frames);
				}
				else
				{
					planeRotation.transform.Rotate(Vector3.forward * -0.2f * frames);
					planeAngle = Mathf.Abs(planeRotation.transform.rotation.eulerAngles.z) * 0.01f;
					plane.transform.Translate(fly * (Mathf.Abs(planeAngle)) * frames);
				}
			}
		}
	}

	void MoveCar()
	{
		if(Input.GetKey(KeyCode.RightArrow))
		{
			// Car movement and position change match at 0.05 per frame unit, so currentPosition
			// follows the car's travel. The same holds for -0.2 and -0.1 below.
			if(currentPosition < 9)
			{
				car.transform.Translate(drive * speed * frames);
				currentPosition += 0.05f * frames;
			}
			if(standby.pitch < 3)
			{
				// Adding pitch times deltaTime each frame grows the pitch about e-fold per second
				// until it passes 3.
				standby.pitch += standby.pitch * Time.deltaTime;
			}
			wheelLeft.transform.Rotate(Vector3.forward * -25 * frames);
			wheelRight.transform.Rotate(Vector3.forward * -25 * frames);
		}
		else
		{
			if(standby.pitch > 1)
			{
				standby.pitch += -standby.pitch * Time.deltaTime;
			}
		}
		if(Input.GetKeyDown(KeyCode.RightArrow))
		{
			// The tilt added on key down is undone on key up, so the body returns level.
			body.transform.Rotate(Vector3.forward * 5f);
		}
		if(Input.GetKeyUp(KeyCode.RightArrow))
		{
			body.transform.Rotate(Vector3.forward * -5f);
		}

		//========================================================================

		if(Input.GetKeyDown(KeyCode.LeftArrow))
		{
			body.transform.Rotate(Vector3.forward * -3f);
			breaking.Play();
		}
		if(Input.GetKeyUp(KeyCode.LeftArrow))
		{
			breaking.Stop();
			body.transform.Rotate(Vector3.forward * 3);
		}
		if(Input.GetKey(KeyCode.LeftArrow))
		{
			if(currentPosition > -6)
			{
				car.transform.Translate(drive * -4 * frames);
				currentPosition += -0.2f * frames;
			}
			
			wheelLeft.transform.Rotate(Vector3.forward * -10 * frames);
			wheelRight.transform.Rotate(Vector3.forward * -10 * frames);
		}
		// The limit is checked before each step, so the last step can cross -6. Coasting from 0
		// loses 6 per second, ending the run after about a second.
		if(currentPosition < -6)
		{
			standby.volume = 0f;
			breaking.volume = 0f;
			wind.volume = 0f;
			start = false;
			button.SetActive(true);
		}
		

		//========================================================================

		if(!Input.GetKey(KeyCode.RightArrow) && !Input.GetKey(KeyCode.LeftArrow))
		{
			if(currentPosition > -6)
			{
				car.transform.Translate(drive * -2 * frames);
				currentPosition += -0.1f * frames;
			}
			
			wheelLeft.transform.Rotate(Vector3.forward * -15 * frames);
			wheelRight.transform.Rotate(Vector3.forward * -15 * frames);
		}
	}
}
