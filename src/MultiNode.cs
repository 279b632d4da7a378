/*
 * Draws editor gizmos for one waypoint group: a green sphere per node and grey links to the next
 * group's nodes, so the route's lanes can be seen in the scene.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MultiNode : MonoBehaviour 
{

    public Transform[] nodes;
    public MultiNode nextNode;

    public bool gizmos = true;


    void OnDrawGizmos()
    {

        if (gizmos && nodes.Length > 0)
        {
            for (int a = 0; a < nodes.Length; a++)
            {
                Gizmos.color = Color.green;
                Gizmos.DrawSphere(nodes[a].position, 0.5f);

                if (nextNode && nextNode.nodes.Length > 0)
                {
                    Gizmos.color = Color.grey;
                    for (int b = 0; b < nextNode.nodes.Length; b++)
                    {
                        // Links each node only to next-group nodes whose index differs by at most
                        // one, e.g. node 1 to 0, 1 and 2, node 0 to 0 and 1; when the indices
                        // differ it also links the two nodes within this group.
                        if ((a - b) >= -1 && (a - b) <= 1)
                        {
                            Gizmos.DrawLine(nodes[a].position, nextNode.nodes[b].position);


                            if ((a - b) != 0)
                            {
                                Gizmos.DrawLine(nodes[a].position, nodes[b].position);
                            }

                        }
                    }
                }
            }
        }

    }
}
