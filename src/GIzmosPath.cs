using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Draws the waypoint chain in the editor and also fills path_objs, which MovementScript reads at
/// runtime.
/// </summary>
public class GIzmosPath : MonoBehaviour {
	
	//The transform whose children make up the waypoint system
	private Transform theArray;
	public Color raycolor = Color.blue;
	
	//insert the objects that will then be used for path finding and such.
	public List<Transform> path_objs = new List<Transform>();

    void OnDrawGizmos()
    {
        Gizmos.color = raycolor;

        //look in the empty Waypoint and find all Children inorder to create connection points
        theArray = GetComponentInChildren<Transform>();

        //create blank path
        path_objs.Clear();

        
        //loops through the children
        foreach (Transform path_ob in theArray)
        {
            //makes sure it does not equal itself. Logical thinking, you want a waypoint system and not it being apart of it
            if (path_ob != transform)
            {
                path_objs.Add(path_ob);
            }
        }
        
        // Lines join each waypoint to the one before it; the first waypoint gets no sphere.
        for (int i = 0; i < path_objs.Count; i++)
        {
            Vector3 position = path_objs[i].position;
            //a line between one waypoint with the previous. We want the first to leave empty as a starting point without them being connected.
            if (i > 0)
            {
                Vector3 previous = path_objs[i - 1].position;
                Gizmos.DrawLine(previous, position);
                Gizmos.DrawWireSphere(position, 0.3f);
            }
        }

    }

	// Use this for initialization
	void Start () {
	
	}

	

	// Update is called once per frame
	void Update () {
	
	}
}
