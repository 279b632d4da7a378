/*
 * Once at start, casts down from one unit above and aligns the object to the ground normal hit
 * within 100 units.
 */
using UnityEngine;

public class NormalAdjustment : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{

        RaycastHit hit;
        Ray ray = new Ray( transform.position + Vector3.up, Vector3.down );

        if( Physics.Raycast( ray, out hit, 100f ) )
        {

            transform.LookAt( transform.position + hit.normal );

            // After LookAt points forward along the normal, this pitch makes local up follow it
            // instead.
            transform.Rotate( 90, 0, 0 );

        }


	
	}
	
}
