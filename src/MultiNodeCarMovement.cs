/*
 * Drives a car along a chain of MultiNode groups each physics step: device tilt picks one of three
 * nodes in the current group, speed eases toward a target, and the car moves forward, snaps to the
 * ground and turns toward the chosen node. A forward ray collects layer-9 Collectable items, whose
 * type triggers a Gameplay call, a timed speed change or a reset. Side rays push the car away from
 * objects tagged "Boundary". Reset restores the starting pose and first group.
 */
using UnityEngine;

public class MultiNodeCarMovement : MonoBehaviour 
{
    public MultiNode firstNode;

    public float slowSpeed;
    public float fastSpeed;
    

    public float speed = 1;
    /// <summary>
    /// The eased speed actually applied each step; speed is only its target while no timed buff is
    /// active.
    /// </summary>
    private float _speed;
    /// <summary>
    /// speedBuffer replaces speed as the target until Time.time passes speedBufferTime.
    /// </summary>
    private float speedBuffer;
    private float speedBufferTime;

    /// <summary>
    /// Distance to the chosen node at which the car moves on to the next group.
    /// </summary>
    public float nextNodeTrigger = 0.1f;
    public float rotateSpeed = 1;

    private MultiNode targetNode;
    private int targetNodeIndex;

    public Transform groundRayOrigin;
    /// <summary>
    /// A world-space offset added to the position, so it does not turn with the car.
    /// </summary>
    public Vector3 itemDetectionRayOrigin;
    public float itemDetectionRayDistance;

    public float xRotationRayDistance;

    public Transform borderRayOrigin;
    public float borderRayDistance;

    public bool stopped = false;
    private Vector3 initialPosition;
    private Quaternion initialRotation;


    // Use this for initialization
    void Start () 
    {
        targetNode = firstNode;
        _speed = speed;
        speedBuffer = 0;
        initialPosition = transform.position;
        initialRotation = transform.rotation;
    }
	
	void FixedUpdate () 
    {

        // Tilt beyond 0.2 either way picks index 2 or 0, otherwise 1; every group on the route
        // therefore needs at least three nodes.
        if ((Input.acceleration.x) > 0.2f)
        {
            targetNodeIndex = 2;
        }
        else if ((Input.acceleration.x) < -0.2f)
        {
            targetNodeIndex = 0;
        }
        else
        {
            targetNodeIndex = 1;
        }
        

        if (targetNode)
        {

            if (stopped)
            {
                // Inside FixedUpdate deltaTime is the fixed step, so at 0.02 s each step closes 4%
                // of the gap to the target.
                _speed = Mathf.Lerp(_speed, 0, Time.deltaTime * 2);
            }
            else
            {
                // Example: a speed pickup at Time.time 10 with duration 5 keeps speedBuffer as the
                // target until 15, then speed again.
                _speed = Mathf.Lerp(_speed, speedBufferTime > Time.time ? speedBuffer : speed, Time.deltaTime * 2);
            }

            transform.Translate(Vector3.forward * _speed * Time.deltaTime, Space.Self);


            // When this node has no nextNode, targetNode becomes null: this step does not turn the car,
            // and later steps skip all movement.
            if (Vector3.Distance(transform.position, targetNode.nodes[targetNodeIndex].position) <= nextNodeTrigger)
            {
                targetNode = targetNode.nextNode;
            }











            // The ground hit is kept because its normal is the up vector for the turn below.
            Ray ray = new Ray(groundRayOrigin.position, -transform.up);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, 1000))
            {
                transform.position = hit.point;
            }






            if (targetNode)
            {
                Vector3 direction = targetNode.nodes[targetNodeIndex].position - transform.position;

                // Must run before the item ray reuses hit, or the car would tilt to the wrong
                // normal.
                Quaternion lookRotation = Quaternion.LookRotation(direction, hit.normal);

                // Turns only a rotateSpeed-scaled fraction of the way per step, so steering is
                // smoothed.
                transform.rotation = Quaternion.Lerp(transform.rotation, lookRotation, rotateSpeed * Time.deltaTime);
            }







            
            // Only hits on layer 9 count as pickups; anything else on the ray is ignored.
            if (Physics.Raycast(new Ray(transform.position + itemDetectionRayOrigin, transform.forward), out hit, itemDetectionRayDistance))
            {

                if (hit.collider.gameObject.layer == 9)
                {
                    OnCollectItem(hit.collider.gameObject.GetComponent<Collectable>());
                }

            }


            Ray leftRay = new Ray(borderRayOrigin.position, -transform.right);
            Ray rightRay = new Ray(borderRayOrigin.position, transform.right);


            if (Physics.Raycast(leftRay, out hit, borderRayDistance))
            {
                if (hit.collider.gameObject.tag == "Boundary")
                {
                    // Pushes the car by however far the wall sits inside the ray: with
                    // borderRayDistance 2 and a hit 0.5 away it moves 1.5 to the right.
                    transform.position += transform.right * (borderRayDistance - Vector3.Distance(hit.point, borderRayOrigin.position));
                }
            }

            if (Physics.Raycast(rightRay, out hit, borderRayDistance))
            {
                if (hit.collider.gameObject.tag == "Boundary")
                {
                    // Mirror of the left case, moving the car to the left.
                    transform.position -= transform.right * (borderRayDistance - Vector3.Distance(hit.point, borderRayOrigin.position));
                }
            }
        }
	}

    /// <summary>
    /// Leaves stopped true and the eased speed untouched, so the car slows to rest from its current
    /// speed until stopped is cleared.
    /// </summary>
    public void Reset()
    {
        transform.position = initialPosition;
        transform.rotation = initialRotation;
        stopped = true;
        targetNode = firstNode;
    }


    private void OnCollectItem( Collectable item )
    {

		// Every pickup sound plays at the position of the object returned for the "AudioListener"
		// key.
		Vector3 audioPoint = ComponentTracker.Instance.GetObject( "AudioListener" ).transform.position;

        switch (item.itemType)
        {



            // The only case that plays no sound here.
            case Collectable.CollectableEnum.RESET:

                item.gameObject.GetComponent<Reset>().TriggerReset();

                break;




            case Collectable.CollectableEnum.COIN:

                Gameplay.Instance.OnCoinCollected();

                AudioSource.PlayClipAtPoint( Gameplay.Instance.coinSound, audioPoint );

                break;


            case Collectable.CollectableEnum.SPEED_INCREMENT:

                OnSpeedIncrement();
                AudioSource.PlayClipAtPoint( Gameplay.Instance.moreSpeedSound, audioPoint );

                break;
            
            
            case Collectable.CollectableEnum.SPEED_DECREMENT:

                OnSpeedDecrement(); 
                AudioSource.PlayClipAtPoint( Gameplay.Instance.lessSpeedSound, audioPoint );

                break;




            case Collectable.CollectableEnum.TIME_INCREMENT:

                Gameplay.Instance.OnTimeIncrement();
                AudioSource.PlayClipAtPoint( Gameplay.Instance.moreTimeSound, audioPoint );

                break;


            case Collectable.CollectableEnum.TIME_DECREMENT:

                Gameplay.Instance.OnTimeDecrement();
                AudioSource.PlayClipAtPoint( Gameplay.Instance.lessTimeSound, audioPoint );

                break;


        }

        // Runs for every type, destroying the item so later rays no longer hit it.
        item.OnWasCollected();
    }

    private void OnSpeedIncrement()
    {
		float duration = 0;

		// "facil", "medio" and "dificil" pick x, y and z; any other value falls back to y.
		switch(UIController.dificultySelected){
			case "facil":
				duration = Collectable.SpeedIncrementDuration.x;
				break;
			case "medio":
				duration = Collectable.SpeedIncrementDuration.y;
				break;
			case "dificil":
				duration = Collectable.SpeedIncrementDuration.z;
				break;
			default:
				duration = Collectable.SpeedIncrementDuration.y;
				break;
		}

		// A new pickup overwrites both the end time and the buffered speed, so the latest pickup
		// always wins.
		speedBufferTime = Time.time + duration;

        speedBuffer = fastSpeed;

    }

    private void OnSpeedDecrement()
    {
		float duration = 0;
		
		switch(UIController.dificultySelected){
			case "facil":
				duration = Collectable.SpeedDecrementDuration.x;
				break;
			case "medio":
				duration = Collectable.SpeedDecrementDuration.y;
				break;
			case "dificil":
				duration = Collectable.SpeedDecrementDuration.z;
				break;
			default:
				duration = Collectable.SpeedDecrementDuration.y;
				break;
		}
		
		speedBufferTime = Time.time + duration;

        speedBuffer = slowSpeed;
    }

    /// <summary>
    /// Draws the ground ray and hit in blue and red, the item ray in green, and the border rays and
    /// hits in yellow.
    /// </summary>
    private void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;
        Ray downRay = new Ray(groundRayOrigin.position, -transform.up);
        RaycastHit hit;
        if (Physics.Raycast(downRay, out hit, 10000))
        {
            Gizmos.DrawLine(downRay.origin, hit.point);
            Gizmos.color = Color.red;
            Gizmos.DrawSphere(hit.point, 0.1f);
        }

        Gizmos.color = Color.green;
        Gizmos.DrawRay(transform.position + itemDetectionRayOrigin, transform.forward * itemDetectionRayDistance);



        Gizmos.color = Color.yellow;
        Ray leftRay = new Ray(borderRayOrigin.position, -transform.right);
        Ray rightRay = new Ray(borderRayOrigin.position, transform.right);
        Gizmos.DrawRay(leftRay.origin, leftRay.direction * borderRayDistance);
        Gizmos.DrawRay(rightRay.origin, rightRay.direction * borderRayDistance);

        if (Physics.Raycast(leftRay, out hit, borderRayDistance))
        {
            Gizmos.DrawSphere(hit.point, 0.1f);
        }

        if (Physics.Raycast(rightRay, out hit, borderRayDistance))
        {
            Gizmos.DrawSphere(hit.point, 0.1f);
        }
    }

    /// <summary>
    /// Returns the eased speed, which lags the speed field after any change.
    /// </summary>
    public float GetRealSpeed()
    {
        return _speed;
    }
}
