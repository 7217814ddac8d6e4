/*
 * Picks navigation nodes for an agent: it gathers colliders on NavMask inside a sphere, then
 * filters them with capsule casts or raycasts. SetRoute chains up to four far, visible nodes into
 * routePlan. FollowPlayer and FollowPlayerCertain pick the visible node nearest a target,
 * Investigate hops from node to node toward a point, and GetAroundCover and BackToRoute answer
 * visibility questions about given points. Each public method first aims Caster, or a chosen node,
 * with LookAt, because every cast direction comes from that transform's forward, so these calls
 * leave those transforms rotated. Start fills gscr, and fills PathCheck when it is unset, for the
 * methods that read them.
 */
using UnityEngine;
using UnityEngine.UI;

public class Navigate : MonoBehaviour
{
    public LayerMask NavMask;
    public LayerMask NavnWallMask;
    public LayerMask NavnWallnDoorMask;
    public LayerMask PlayernStuffMask;

    public Transform lastSeenPoint;
    public Transform Caster;
    /// <summary>
    /// Scratch slots for SetRoute. Slots 0 to 2 are read on every call and slot 3 when maxAutoRoute
    /// is at least 4, so the array needs that many entries. SetRoute clears the slots after copying
    /// them into routePlan.
    /// </summary>
    public Transform[] points;
    public Transform[] routePlan;
    /// <summary>
    /// Number of nodes chained by the last SetRoute call, from 0 to 4. It is set to one more than
    /// the index of the deepest slot filled.
    /// </summary>
    public int planLength;
    /// <summary>
    /// Caps how many stages SetRoute runs; any value below 2 stops after the first node.
    /// </summary>
    public int maxAutoRoute = 4;

    Transform pathCaster;
    Guard gscr;
    /// <summary>
    /// Radius of the capsule swept by both patrol visibility tests.
    /// </summary>
    public float LOSRadius = 0.4f;
    public Transform PathCheck;

    // Use this for initialization
    void Start()
    {

        if (gameObject.GetComponent<Guard>() != null)
        {
            gscr = gameObject.GetComponent<Guard>();
        }

        // An assigned PathCheck is kept. The Guard's PathCheck is used only when none is assigned,
        // and FirstPatrolLineOfSight needs it through PatrolPath.
        if (PathCheck == null && gscr != null)
        {
            PathCheck = gscr.PathCheck;
        }
    }

    // Update is called once per frame
    void Update()
    {
    }


    /// <summary>
    /// Each stage searches 40 units around the previous anchor (Caster, then each chosen node) and
    /// keeps the visible candidate farthest from that anchor. The first visible candidate is stored
    /// with a recorded distance of 0, and later ones replace it only when farther. For example,
    /// visible nodes at 10, 25 and 18 units end with the node at 25. A stage runs only if the stage
    /// before it filled its slot.
    /// </summary>
    public void SetRoute()
    {
        Collider[] navs = SphereSearch(transform.position, 40);

        float dis = 0;
        planLength = 0;
        for (int i = 0; i < navs.Length; ++i)
        {
            // Caster is turned toward each candidate because the visibility test sweeps along
            // Caster.forward.
            Caster.LookAt(navs[i].transform.position);
           
            // Only this first stage uses the test that also checks the PathCheck step, because it
            // casts from the agent's own Caster.
            bool lof = FirstPatrolLineOfSight(Caster, Caster.forward, navs[i].gameObject);
            if (lof)
            {
                
                float nDis = 0f;

                if(points[0] != null)
                {
                    nDis = Vector3.Distance(navs[i].transform.position, Caster.position);
                }


                if (points[0] == null || nDis > dis)
                {
                    points[0] = navs[i].transform;
                    dis = nDis;

                    planLength = 1;
                }
            }
        }

        // Later stages cast from the chosen node itself, so LookAt rotates that node's transform.
        if (points[0] != null && maxAutoRoute >= 2)
        {
            navs = SphereSearch(points[0].position, 40);

            dis = 0;
            for (int i = 0; i < navs.Length; ++i)
            {
                points[0].LookAt(navs[i].transform.position);
                bool lof = PatrolLineOfSight(points[0], points[0].forward, navs[i].gameObject);
                if (lof)
                {
                    
                    float nDis = 0f;
                    if (points[1] != null)
                    {
                        nDis = Vector3.Distance(navs[i].transform.position, points[0].position);
                    }


                    if (points[1] == null || nDis > dis)
                    {
                        // The slot already chosen is excluded so the chain cannot return to its
                        // own start.
                        if (navs[i].transform != points[0])
                        {
                            points[1] = navs[i].transform;
                            dis = nDis;

                            planLength = 2;
                        }
                    }
                }
            }
        }
        else if (points[0] == null)
        {
            planLength = 0;
        }


        if (points[1] != null && maxAutoRoute >= 3)
        {
            navs = SphereSearch(points[1].position, 40);

            dis = 0;
            for (int i = 0; i < navs.Length; ++i)
            {
                points[1].LookAt(navs[i].transform.position);
                bool lof = PatrolLineOfSight(points[1], points[1].forward, navs[i].gameObject);
                if (lof)
                {
                    
                    float nDis = 0f;
                    if (points[2] != null)
                    {
                        nDis = Vector3.Distance(navs[i].transform.position, points[1].position);
                    }


                    if (points[2] == null || nDis > dis)
                    {
                        // Every slot chosen earlier is excluded, so the chain holds distinct
                        // nodes.
                        if (navs[i].transform != points[0] && navs[i].transform != points[1])
                        {
                            points[2] = navs[i].transform;
                            dis = nDis;

                            planLength = 3;
                        }
                    }
                }
            }
        }

        if (points[2] != null && maxAutoRoute >= 4)
        {
            navs = SphereSearch(points[2].position, 40);

            dis = 0;
            for (int i = 0; i < navs.Length; ++i)
            {
                points[2].LookAt(navs[i].transform.position);
                bool lof = PatrolLineOfSight(points[2], points[2].forward, navs[i].gameObject);
                if (lof)
                {
                    
                    float nDis = 0f;
                    if (points[3] != null)
                    {
                        nDis = Vector3.Distance(navs[i].transform.position, points[2].position);
                    }


                    if (points[3] == null || nDis > dis)
                    {
                        if (navs[i].transform != points[0] && navs[i].transform != points[1] && navs[i].transform != points[2])
                        {
                            points[3] = navs[i].transform;
                            dis = nDis;

                            planLength = 4;
                        }
                    }
                }
            }
        }



        // With planLength 0, routePlan becomes empty and points is left as it was.
        routePlan = new Transform[planLength];



        if (planLength > 0)
        {
            // Each filled slot lands at the same index in routePlan, and every slot is then
            // cleared for the next call.
            for (int i = 0; i < points.Length; ++i)
            {
                if (points[i] != null)
                {
                    routePlan[i] = points[i];
                }
                points[i] = null;
            }
        }
    }


    /// <summary>
    /// Returns the index, from 0 to 3, of the point that is visible from Caster and nearest to the
    /// AI. Distance is measured from the AI's position, but visibility is tested from Caster. Only
    /// the first navAmount points are examined, so later points may be null. point1 is always read.
    /// Example: with navAmount 3, point1 visible at 8, point2 hidden and point3 visible at 5, the
    /// result is 2. If no point is visible, the result is 0.
    /// </summary>
    public int GetAroundCover(GameObject AI, Transform point1, Transform point2, Transform point3, Transform point4, int navAmount)
    {
        float closest = 10000f;
        int pIndex = 0;

        for (int i = 0; i < 4; ++i)
        {
          

            bool lof = false;

            if (i == 0)
            {
                float tDis = Vector3.Distance(AI.transform.position, point1.position);
                Caster.LookAt(point1.position);
                lof = LineOfSight(Caster, Caster.forward, point1.gameObject);

                if (lof && tDis < closest && pIndex == 0)
                {
                    pIndex = 0;
                    closest = tDis;
                }


            }
            else if (i == 1 && navAmount >= 2)
            {
                float tDis = Vector3.Distance(AI.transform.position, point2.position);
                Caster.LookAt(point2.position);
                lof = LineOfSight(Caster, Caster.forward, point2.gameObject);

                if (lof && tDis < closest && pIndex < 1)
                {
                    pIndex = 1;
                    closest = tDis;
                }

            }
            else if (i == 2 && navAmount >= 3)
            {
                float tDis = Vector3.Distance(AI.transform.position, point3.position);
                Caster.LookAt(point3.position);
                lof = LineOfSight(Caster, Caster.forward, point3.gameObject);

                if (lof && tDis < closest && pIndex < 2)
                {
                    pIndex = 2;
                    closest = tDis;
                }

            }
            else if (i == 3 && navAmount >= 4)
            {
                float tDis = Vector3.Distance(AI.transform.position, point4.position);
                Caster.LookAt(point4.position);
                lof = LineOfSight(Caster, Caster.forward, point4.gameObject);

                if (lof && tDis < closest && pIndex < 3)
                {
                    pIndex = 3;
                    closest = tDis;
                }

            }
        }

        return pIndex;
    }

    /// <summary>
    /// Picks the node within 15 units of pc that is visible from Caster and nearest pc. If no node
    /// qualifies, the agent's own transform is returned.
    /// </summary>
    public Transform FollowPlayer(Transform pc)
    {
        Collider[] navs = SphereSearch(pc.position, 15);

        int snavIndex = 0;
        // -1 marks that no candidate has been accepted yet.
        float dis = -1;

        bool clear = true;
        for (int i = 0; i < navs.Length; ++i)
        {
            Caster.LookAt(navs[i].transform.position);
            bool lof = LineOfSight(Caster, Caster.forward, navs[i].gameObject);
            float Pdis = Vector3.Distance(pc.position, navs[i].transform.position);


            // Height filter: a node above pc scores its rise, a node more than 4 below scores 5,
            // and a node up to 4 below scores 0. Only scores under 4 pass. For example, 3 above
            // passes, 2 below passes, and 4.5 below fails.
            float up = 0f;
            if (navs[i].transform.position.y > pc.position.y)
            {
                up = navs[i].transform.position.y - pc.position.y;
            }
            else if (navs[i].transform.position.y < pc.position.y)
            {
                if (navs[i].transform.position.y < pc.position.y - 4)
                {
                    up = 5f;
                }

            }

            if (lof && up < 4)
            {
                
                if (dis == -1 || Pdis < dis)
                {
                    snavIndex = i;
                    dis = Pdis;
                    clear = false;
                }
            }
        }

        if (clear)
        {
            return transform;
        }

        return navs[snavIndex].transform;
    }

    /// <summary>
    /// Same selection as FollowPlayer, with an extra player visibility check that needs gscr, which
    /// Start fills.
    /// </summary>
    public Transform FollowPlayerCertain(Transform pc)
    {
        Collider[] navs = SphereSearch(pc.position, 15);

        int snavIndex = 0;
        float dis = -1;

        bool clear = true;
        for (int i = 0; i < navs.Length; ++i)
        {
            Caster.LookAt(navs[i].transform.position);
            bool lof = LineOfSight(Caster, Caster.forward, navs[i].gameObject);

            // This check aims Caster at gscr.Player rather than at the node, so it gives the same
            // answer for every node. When it fails, no node is accepted and the agent's own
            // transform is returned.
            Caster.LookAt(gscr.Player.position);
            bool plof = PlayerLineOfSight(Caster, Caster.forward, gscr.Player.gameObject);


            float Pdis = Vector3.Distance(pc.position, navs[i].transform.position);


            float up = 0f;
            if (navs[i].transform.position.y > pc.position.y)
            {
                up = navs[i].transform.position.y - pc.position.y;
            }
            else if (navs[i].transform.position.y < pc.position.y)
            {
                if (navs[i].transform.position.y < pc.position.y - 4)
                {
                    up = 5f;
                }

            }

            if (lof)
            {
                if (plof && up < 4)
                {
                    if (dis == -1 || Pdis < dis)
                    {
                        snavIndex = i;
                        dis = Pdis;
                        clear = false;
                    }
                }
            }
        }

        if (clear)
        {
            return transform;
        }

        return navs[snavIndex].transform;
    }

    /// <summary>
    /// If Target's node is directly visible from Caster, it alone is the path. Otherwise it builds
    /// a path of hops among nodes within 65 units of the agent. From the current cast origin, it
    /// appends the visible node nearest Target, and that node becomes the next origin.
    /// </summary>
    public Transform[] Investigate(Vector3 Target, GameObject targetNav)
    {
        Caster.LookAt(Target);
        if (LineOfSight(Caster, Caster.forward, targetNav))
        {
            return new Transform[1] { targetNav.transform };
            
        }
        Collider[] navs = SphereSearch(transform.position, 65);
        
        pathCaster = Caster;


        
        // closest is not reset between hops, so a later hop is taken only when it lands nearer
        // Target than every earlier pick. Otherwise snavIndex stays equal to lastIndex and the
        // loop ends. Example: hop 1 reaches node A at 20 units from Target, hop 2 reaches B at 12,
        // and hop 3 finds nothing under 12, so the path is A then B.
        float closest = -1;
        int snavIndex = 0;
        bool clear = true;

        int[] pathBlock = new int[10];
        int pathIndex = 0;
        int saveIndex = 0;
        int lastIndex = -1;

        bool confirm = true;

        while (clear)
        {

            for (int i = 0; i < navs.Length; ++i)
            {
                pathCaster.LookAt(navs[i].transform.position);
                bool lof = LineOfSight(pathCaster, pathCaster.forward, navs[i].gameObject);
                float Pdis = Vector3.Distance(Target, navs[i].transform.position);

                if (lof)
                {
                    if (closest == -1 || Pdis < closest)
                    {
                        snavIndex = i;
                        closest = Pdis;
                        confirm = false;
                    }
                }
            }

            // The loop stops when no node was ever visible, when 9 hops are stored (one less than
            // pathBlock's size), or when the best node repeats the last hop.
            if(confirm || pathIndex == (pathBlock.Length - 1) || snavIndex == lastIndex)
            {
                clear = false;
                saveIndex = pathIndex;
            }
            else
            {
                pathBlock[pathIndex] = snavIndex;
                lastIndex = snavIndex;
                pathCaster = navs[snavIndex].transform;
                pathIndex++;
            }


        }

        Transform[] newpathBlock = new Transform[saveIndex];

        for(int i = 0; i < saveIndex; ++i)
        {
            int pos = pathBlock[i];

            newpathBlock[i] = navs[pos].transform;
        }


        // When no hop was stored, the agent's own transform is returned as a one-element path.
        if(pathIndex == 0)
        {
            return new Transform[1] {transform};
        }

        return newpathBlock;
    }

    /// <summary>
    /// Tests only visibility from Caster to routePoint.
    /// </summary>
    public bool BackToRoute(GameObject routePoint)
    {

        Caster.LookAt(routePoint.transform.position);
        bool lof = LineOfSight(Caster, Caster.forward, routePoint);

        if (lof)
        {
            return true;
        }

        return false;
        
    }

    /// <summary>
    /// Returns every collider on NavMask that overlaps the sphere, in the order Physics returns
    /// them.
    /// </summary>
    Collider[] SphereSearch(Vector3 pos, float radius)
    {
        Collider[] nodes = Physics.OverlapSphere(pos, radius, NavMask);
        return nodes;
    }

    /// <summary>
    /// Sweeps a capsule 1 unit tall with radius 0.4 along Direction, reaching 5 units past the
    /// target, against NavnWallMask. Only a hit nearer than the target counts as blocking, and it
    /// is ignored when it is on layer 15 or on the casting object itself. It returns true when no
    /// hit blocks.
    /// </summary>
    bool LineOfSight(Transform pos, Vector3 Direction, GameObject Target)
    {
        float dis = Vector3.Distance(pos.position, Target.transform.position);
        float extendedDis = dis + 5;
        RaycastHit[] hit = Physics.CapsuleCastAll(pos.position - Vector3.up * 0.5f, pos.position + Vector3.up * 0.5f, 0.4f, Direction, extendedDis, NavnWallMask);
        if (hit != null)
        {
            for (int i = 0; i < hit.Length; ++i)
            {
                float newdis = Vector3.Distance(hit[i].point, pos.position);

                if (newdis < dis)
                {
                    if (hit[i].transform.gameObject.layer != 15 && hit[i].collider.gameObject != pos.gameObject)
                    {
                        return false;
                    }
                }
            }

            return true;
        }
        return true;
    }

    /// <summary>
    /// Casts a single ray. The test passes only if the first object hit within the target distance
    /// plus 5 is named "Player"; hitting nothing at all also fails.
    /// </summary>
    bool PlayerLineOfSight(Transform pos, Vector3 Direction, GameObject Target)
    {
        float dis = Vector3.Distance(pos.position, Target.transform.position);
        float extendedDis = dis + 5;
        RaycastHit hit;
        if (Physics.Raycast(pos.position, Direction, out hit, extendedDis, PlayernStuffMask))
        {
            if (hit.collider.gameObject.name == "Player")
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        return false;
    }


    /// <summary>
    /// Sweeps a capsule from PathCheck down 0.8 units, radius 0.6, against NavnWallnDoorMask. It
    /// returns the distance from the agent's own position to the hit point, or 0 when nothing is
    /// hit.
    /// </summary>
    float PatrolPath(Vector3 Direction, GameObject Target, float range)
    {
        Vector3 ray = PathCheck.position;

        RaycastHit hit;
        if (Physics.CapsuleCast(ray, ray - Vector3.up * 0.8f, 0.6f, Direction, out hit, range, NavnWallnDoorMask))
        {

            return Vector3.Distance(transform.position, hit.point);
        }

        return 0;
    }

    /// <summary>
    /// Runs the PathCheck step first, then the same capsule test as PatrolLineOfSight.
    /// </summary>
    bool FirstPatrolLineOfSight(Transform pos, Vector3 Direction, GameObject Target)
    {
        float dis = Vector3.Distance(pos.position, Target.transform.position);
        float extendedDis = dis + 5;
        RaycastHit[] hit = Physics.CapsuleCastAll(pos.position - Vector3.up * 0.8f, pos.position + Vector3.up * 0.5f, LOSRadius, Direction, extendedDis, NavnWallnDoorMask);
        float stepDis = PatrolPath(Direction, Target, extendedDis);

        // A step hit nearer than the target fails the test, while 0 means nothing was hit.
        // Example: with a target 12 units away, a step hit at 7 returns false.
        if(stepDis < dis)
        {
            if(stepDis != 0)
            {
                return false;
            }
        }

        if (hit != null)
        {


            for (int i = 0; i < hit.Length; ++i)
            {
                float newdis = Vector3.Distance(hit[i].point, pos.position);

                if (newdis < dis)
                {
                    if (hit[i].transform.gameObject.layer != 15 && hit[i].collider.gameObject != pos.gameObject)
                    {
                        return false;
                    }
                }
            }

            return true;

        }
        return true;
    }


    /// <summary>
    /// Same blocking rule as LineOfSight, but the capsule spans from 0.8 below to 0.5 above the
    /// origin, uses LOSRadius, and also hits NavnWallnDoorMask colliders. SetRoute uses it for
    /// stages that cast from a node.
    /// </summary>
    bool PatrolLineOfSight(Transform pos, Vector3 Direction, GameObject Target)
    {
        float dis = Vector3.Distance(pos.position, Target.transform.position);
        float extendedDis = dis + 5;

        RaycastHit[] hit = Physics.CapsuleCastAll(pos.position - Vector3.up * 0.8f, pos.position + Vector3.up * 0.5f, LOSRadius, Direction, extendedDis, NavnWallnDoorMask);
        if (hit != null)
        {
            for (int i = 0; i < hit.Length; ++i)
            {
                float newdis = Vector3.Distance(hit[i].point, pos.position);

                if (newdis < dis)
                {
                    if (hit[i].transform.gameObject.layer != 15 && hit[i].collider.gameObject != pos.gameObject)
                    {
                        return false;
                    }
                }
            }

            return true;
        }
        return true;
    }

}
