/*
 * Sits on the same GameObject as a Node and feeds packets into the board. Spawning stays off until
 * isSpawning is set, which PeepPlacer.DonePlacingBeginGame does. After that, every
 * spawnPacketEverySeconds it instantiates packetRef at its position and hands the packet to its
 * own node. GameStart opens the node's first outgoing connection.
 */
using UnityEngine;

public class StartPoint : MonoBehaviour
{
    [SerializeField]
    public GameObject packetRef;
    [SerializeField]
    public float spawnPacketEverySeconds = 1;

    private float spawnTimer;
    [SerializeField]
    public bool isSpawning = true;

    private Node node;

    private void Awake()
    {
        node = GetComponent<Node>();
        // This overrides the serialized true, so no packets appear during placement.
        isSpawning = false;
    }
    // Start is called before the first frame update
    void Start()
    {
        // The timer counts down only while spawning, so the first packet comes one full interval
        // after spawning is switched on.
        spawnTimer = spawnPacketEverySeconds;

    }

    // Update is called once per frame
    void Update()
    {
        if(isSpawning)
        {
            spawnTimer -= Time.deltaTime;
            if(spawnTimer <= 0)
            {
                // The timer is reset instead of reduced by the overshoot, so with a 1 s interval
                // and a frame that lands at 1.02 s the extra 0.02 s is lost. At most one packet
                // spawns per frame.
                spawnTimer = spawnPacketEverySeconds;

                GameObject go = GameObject.Instantiate(packetRef);
                go.transform.position = transform.position;

                Packet p = go.GetComponent<Packet>();
                if(p)
                {
                    // The packet is marked as coming from this node before the node receives it.
                    p.lastNodeVisited = node;
                    node.OnPacketReceived(p, true);
                }
            }
        }

        
    }

    public void GameStart()
    {
        NodeConnection nextConnection = node.GetFirstNeighbourConnection();
        // A start node with no connection makes GameStart do nothing.
        if (nextConnection)
        {
            nextConnection.SetConnectionActive(true);
        }
    }

}
