/*
 * Runs the placement phase before a round. PrepareToPlace parks a new peep off screen as the
 * pending one. Update places it on the Node hit by a left click, counts it, shows the begin button
 * from the sixth placement on, and hides the button that created it. DonePlacingBeginGame starts
 * packet spawning, swaps the sidebar for the mojo progress display, and has one random placed peep
 * play its special line. placedPeeps is created in Start, so no click can place a peep before
 * Start has run.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PeepPlacer : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and OnEnable and cleared in OnDisable, so other scripts reach the placer
    /// through this field only while it is enabled.
    /// </summary>
    [SerializeField]
    public static PeepPlacer instance;

    [SerializeField]
    public Peep currentPeepToPlace;
    [SerializeField]
    public Transform offScreenPosition;

    [SerializeField]
    public StartPoint startPointRef;
    [SerializeField]
    public RectTransform peepPlacementSidebarUI;
    [SerializeField]
    public RectTransform bottomTextRoot;
    [SerializeField]
    public Text bottomTextBar;

    [SerializeField]
    public PeepPlaceButton currentPeepButton;

    [SerializeField]
    public GameObject beginGameButton;

    /// <summary>
    /// Peeps placed since the last round began; it is used only to choose the peep that plays the
    /// special line.
    /// </summary>
    private List<Peep> placedPeeps;

    /////////////////////////

    private int peepsPlacedCount;

    //////////////////////


    private void Awake()
    {
        instance = this;

        // The count is reset only here, and DonePlacingBeginGame does not reset it, unlike
        // placedPeeps.
        peepsPlacedCount = 0;
    }

    void Start()
    {
        MojoProgress.instance.Show(false);
        ShowPeepPlacementUI(false);

        placedPeeps = new List<Peep>();
    }
        
    private void OnEnable()
    {
        instance = this;
    }

    private void OnDisable()
    {
        instance = null;
    }

    public void PrepareToPlace(Peep peep)
    {
        // Only one peep can be pending, so the previous unplaced one is destroyed before the new
        // one replaces it.
        if(currentPeepToPlace)
        {
            CancelPlacement();
        }
        
        currentPeepToPlace = peep;

        if(peep.descriptionIcon)
        {
            DialogueBar.instance.ShowDialogueImage(peep.descriptionIcon, 3, null);

        }

        // The pending peep waits off screen until a click on a node moves it under that node.
        peep.transform.position = offScreenPosition.position;
    }

    public void CancelPlacement()
    {
        if(currentPeepToPlace)
        {
            GameObject.Destroy(currentPeepToPlace.gameObject);
            currentPeepToPlace = null;
        }
    }


    private void Update()
    {
        
        //if left mouse clicked
        if(Input.GetMouseButtonDown(0))
        {
            //is a peep currently about to be placed?
            if(currentPeepToPlace != null)
            {
                //raycast onto floor
                RaycastHit hit;
                // The ray goes from the main camera through the cursor, and the mask limits hits
                // to colliders on the "Node" layer. A click that misses every node leaves the peep
                // pending.
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                int layerMask = LayerMask.GetMask("Node");
                if(Physics.Raycast(ray, out hit, Mathf.Infinity, layerMask))
                {
                    Debug.LogWarning("clicked a node!");
                    Node n = hit.collider.gameObject.GetComponent<Node>();
                    // A collider on the Node layer without a Node component is ignored, and the
                    // peep stays pending.
                    if(n)
                    {
                        currentPeepToPlace.PlacedOntoNode(n);

                        ///////////////

                        peepsPlacedCount++;

                        placedPeeps.Add(currentPeepToPlace);

                        //only show begin button when all peeps are placed
                        if(AllPeepsPlaced())
                        {
                            beginGameButton.gameObject.SetActive(true);
                        }
                        else
                        {
                            beginGameButton.gameObject.SetActive(false);

                        }

                        ///////////////

                        //deactivate the last peep button
                        if (currentPeepButton)
                        {
                            // Hiding the source button means each button places one peep.
                            // currentPeepButton itself is not cleared here.
                            currentPeepButton.gameObject.SetActive(false);
                            
                        }
                        // Clearing the pending peep keeps CancelPlacement from destroying the peep
                        // that was just placed, and stops the next click from moving it.
                        currentPeepToPlace = null;

                    }


                    
                }


            }
        }
    }




    private bool AllPeepsPlaced()
    {
        // Example: after the fifth placement the count is 5 and the begin button stays hidden; the
        // sixth makes it 6 and shows it. Because the test is >=, later placements keep it visible.
        return peepsPlacedCount >= 6;
    }




    public void DonePlacingBeginGame()
    {
        Debug.Log("Begin game!");
        if(!startPointRef)
        {
            // If no StartPoint was assigned in the inspector, it is looked up through the object
            // tagged "NodeStart".
            startPointRef = GameObject.FindGameObjectWithTag("NodeStart").GetComponent<StartPoint>();
        }


        if(startPointRef)
        {
            // StartPoint.Awake turns spawning off, so this flag starts the packet timer, and
            // GameStart opens the start node's first connection.
            startPointRef.isSpawning = true;
            startPointRef.GameStart();

        }

        MojoProgress.instance.Show(true);

        ShowPeepPlacementUI(false);

        //which peep to do the special when we start?
        Peep p = placedPeeps[Random.Range(0, placedPeeps.Count)];

        if(p)
        {
            p.OnGameBeginsSpecial();

        }

        // Clearing means later rounds pick only from peeps placed after this point.
        placedPeeps.Clear();

    }

    public void ShowPeepPlacementUI(bool show)
    {
        // Start calls this with false, which hides the sidebar without starting the intro music;
        // only true starts it.
        peepPlacementSidebarUI.gameObject.SetActive(show);

        if(show)
        {
            //change to be played music
            MusicController.instance.StartIntro();
        }
    }


}
