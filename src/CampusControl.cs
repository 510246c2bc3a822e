/*
 * Builds a random grid of buildings when the scene starts and flies the main camera over it. Start
 * fills the grid and puts the camera above the centre of one cell. FixedUpdate turns the goal cell
 * into a world point, eases a smoothed goal toward it and adds a spring pull to
 * cameraSpringVelocity. Update then applies that velocity to the camera position. FixedUpdate also
 * moves the goal to a random neighbouring cell whenever the camera gets close, while Update blends
 * the view between random rotations and sets fog density from camera height.
 */
using UnityEngine;

[System.Serializable]
public class CampusControl : MonoBehaviour
{
	
	public GameObject[] buildingPrefabs;
	public float buildingSpacing;
	public int campusSize;
	
	public float cameraSpringForce;
	public float cameraYForce;
	public float cameraSpringDamp;
	[HideInInspector]public Vector3 cameraSpringVelocity = Vector3.zero;
	/// <summary>
	/// The x and z values are grid cell indices, but y is a world height; the code turns x and z
	/// into world coordinates at cell centres.
	/// </summary>
	[HideInInspector]public Vector3 goalPosition = new Vector3(9,20,9);
	[HideInInspector]public Vector2 goalRotation;
	[HideInInspector]public Vector3 smoothedGoal;
	[HideInInspector]public Vector2 oldRotation;
	
	private Camera cam;
	private float rotateTimer, rotateResetTime;
	
	public virtual void Start ()
	{
		cam = Camera.main;
		goalRotation=new Vector2(Random.Range (-15f, 25f), Random.Range(0.0f,360.0f));
		oldRotation = goalRotation;
		rotateTimer = 5;
		rotateResetTime = Random.Range(5f, 20f);
		int x;
		int z;
		float h;
		Transform placedBlock;
		
		var campus = new GameObject();
		campus.name = "Campus Container";
		
		//Randomly build a grid of blocks.
		for(x=0;x<=campusSize;x++)
		{
			// Both loops include campusSize, so the grid holds (campusSize+1) squared buildings.
			for(z=0;z<=campusSize;z++)
			{
				// Integer Random.Range excludes its upper bound, so heights are multiples of 5
				// from 20 to 95, and the block's centre is raised by half of that.
				h = Random.Range(4, 20)*5;
				placedBlock = (Instantiate(buildingPrefabs[Random.Range(0,buildingPrefabs.Length)], new Vector3(x*buildingSpacing, h/2, z*buildingSpacing), Quaternion.Euler(0, Random.Range(0, 4)*90, 0)) as GameObject).transform;
				placedBlock.transform.parent = campus.transform;
				placedBlock.localScale = new Vector3(Random.Range(12, 40), h, Random.Range(12, 40));
				placedBlock.gameObject.AddComponent(typeof(NoShadows));
				placedBlock.gameObject.AddComponent(typeof(NoCastShadows));
			}
		}
		smoothedGoal = new Vector3(goalPosition.x*buildingSpacing+buildingSpacing*.5f, goalPosition.y, goalPosition.z*buildingSpacing+buildingSpacing*.5f);
		cam.transform.position = new Vector3(goalPosition.x*buildingSpacing+buildingSpacing*.5f, goalPosition.y, goalPosition.z*buildingSpacing+buildingSpacing*.5f);
		cam.transform.eulerAngles = new Vector3(goalRotation.x, goalRotation.y, 0);
		
		// Moving the goal one cell along right after the camera is placed gives it somewhere to
		// travel from the first step.
		goalPosition.x ++;
	}
	
	public virtual void FixedUpdate()
	{
		if(blindMenuControl.menuState == "main")
			goalPosition.y = 20;
		else
			goalPosition.y = 80;
		if(TransitionControl.transitionAction != string.Empty)
			goalPosition.y = 1000;
		var goal = Vector3.zero;
		goal.x = goalPosition.x*buildingSpacing+buildingSpacing*.5f;
		goal.y = goalPosition.y;
		goal.z = goalPosition.z*buildingSpacing+buildingSpacing*.5f;
		// Inside FixedUpdate, Time.deltaTime is the fixed step, so at 0.02 the smoothed goal
		// closes 1% of the remaining gap each step.
		smoothedGoal = Vector3.Lerp(smoothedGoal, goal, .5f*Time.deltaTime);
		
		cameraSpringVelocity += (smoothedGoal-cam.transform.position)*cameraSpringForce;
		// This pulls toward the raw goal height rather than the smoothed one, so height changes
		// from the menu or a transition are not held back by the lerp.
		cameraSpringVelocity.y += (goal.y - cam.transform.position.y)*cameraYForce;
		cameraSpringVelocity*=cameraSpringDamp;
		
		Vector2 tg;
		
		tg = new Vector2 (goal.x-cam.transform.position.x, goal.z-cam.transform.position.z);
		
		if(tg.magnitude < 10)
		{
			var newGoal=goalPosition;
			if(Random.value < .5f)
			{
				if(Random.value < .5f) newGoal.x++;
				else newGoal.x--;
			}
			else
			{
				if(Random.value < .5f) newGoal.z++;
				else newGoal.z--;
			}
				
			// A step that would leave cells 2 to campusSize-3 is dropped, and another direction is
			// tried on a later step.
			if(newGoal.x > 1 && newGoal.x < campusSize-2 && newGoal.z > 1 && newGoal.z < campusSize-2)
				goalPosition = newGoal;
		}
		
	}
	
	public virtual void Update()
	{
		float throttle;
		rotateTimer+=Time.deltaTime;
		throttle= rotateTimer/5;
		if(throttle <= 1)
			throttle = (3*throttle*throttle)-(2*throttle*throttle*throttle);
		else
			throttle = 1;
		cam.transform.rotation = Quaternion.Slerp(Quaternion.Euler(oldRotation.x, oldRotation.y, 0), Quaternion.Euler(goalRotation.x, goalRotation.y, 0), throttle);
		cam.transform.position += cameraSpringVelocity*Time.deltaTime;
		if(rotateTimer > rotateResetTime)
		{
			rotateResetTime = Random.Range(5.0f, 20.0f);
			rotateTimer = 0;
			oldRotation = goalRotation;
			goalRotation = new Vector2(Random.Range (-15f, 25f), Random.Range(0.0f,360.0f));
		}
		
		throttle = (cam.transform.position.y-20)/60;
		// Clamped before the smoothstep, as the polynomial goes outside 0..1 for t outside it.
		if(throttle > 1)
			throttle = 1;
		if(throttle < 0)
			throttle = 0;
		throttle = (3*throttle*throttle)-(2*throttle*throttle*throttle);
		// At height 20 or below the density is 0.0035, at 80 or above it is 0.0015, and at 50 it
		// is 0.0025.
		RenderSettings.fogDensity = Mathf.Lerp(.0035f, .0015f, throttle);
	}
}
