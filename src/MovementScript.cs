using UnityEngine;

/// <summary>
/// Moves an enemy along a GIzmosPath and removes it after the last waypoint.
/// </summary>
public class MovementScript : MonoBehaviour {


	// this sets us loading
	public GIzmosPath Pathtofollow;

	//this allows us to set the difference between each node
	public int CurrentWayPointID;
	public float speed;
	public string pathName;
	Vector3 last_position;
	Vector3 current_position;

    //keeps the Enemy from touching or interacting fully with the object.
    private float reachDistance = 3.0f;
	public float roatationspeed = 5f;

	// Use this for initialization
	void Start () {
		//sets the position and the last recorded moves
		last_position = transform.position;
	}

	void Update () {
		// Distance is measured before the move, so the waypoint advances one frame after getting
		// within reachDistance.
		float distance = Vector3.Distance(Pathtofollow.path_objs[CurrentWayPointID].position,transform.position);

        transform.position = Vector3.MoveTowards(transform.position, Pathtofollow.path_objs[CurrentWayPointID].position, Time.deltaTime * speed);

		var rotation = Quaternion.LookRotation (Pathtofollow.path_objs[CurrentWayPointID].position - transform.position);
		transform.rotation = Quaternion.Slerp (transform.rotation, rotation, Time.deltaTime * roatationspeed );

		if (distance <= reachDistance) {
			CurrentWayPointID++;
		}


		

		

		// This check must stay after the increment, or the next frame would index past the path
		// end.
		if (CurrentWayPointID >= Pathtofollow.path_objs.Count) {
			Destroy(gameObject);
		}
	}


}
