/*
 * Turns mouse presses on the map into hero actions and advances the game one turn for each
 * accepted press. Each frame, Update ignores input while the turn is locked or the press lands on
 * UI. It converts the pointer to a tile coordinate and throttles repeats with a timer. Then it
 * picks, in order, a fogged-tile move, an item use, an enemy click, a tile move or interaction, or
 * an off-map edge click. Each accepted action is queued on the hero before turnHandler.AdvanceTurn
 * runs.
 */
using UnityEngine;

/// <summary>
/// Input is handled a little differently in this game.
/// </summary>
public class InputHandler : MonoBehaviour
{
    [HideInInspector]
    public HeroInstance heroInstance;
    
    [HideInInspector]
    public MapInstance map;

    [HideInInspector]
    public MapRenderer mapRenderer;

    /// <summary>
    /// The handler that shall execute each turn.
    /// </summary>
    [HideInInspector]
	public TurnHandler turnHandler;
    
    [HideInInspector]
    public EnemyHandler enemyHandler;
	
	/// <summary>
	/// The camera that is being used for screen to world calculations.
	/// </summary>
	private Camera attachedCamera;

	/// <summary>
	/// Used to store the last grid position that was clicked on.
	/// We save it between updates because we only want discreet tile updates.
	/// </summary>
	private MapCoordinate hitCoordinates;
	
	/// <summary>
	/// How many frames have occured since input was set last?
	/// </summary>
	int framesSinceInput;
    
    public int minFramesBetweenInputs = 10;

    /// <summary>
    /// Seconds since the last accepted press; it grows every unlocked frame and resets only when a
    /// press is acted on.
    /// </summary>
    float timeSinceInput;
    /// <summary>
    /// Repeat delay for presses on unusable tiles; presses on tiles the hero can enter use a fixed
    /// 0.2 seconds instead.
    /// </summary>
    public float delayAmount = 0.5f;

	/// <summary>
	/// Set the camera reference.
	/// </summary>
	void Start()
	{
		attachedCamera = camera;
        // Update dereferences turnHandler without a check, so the component turns itself off when
        // none was assigned.
        if(turnHandler == null) {
            this.enabled = false;
        }
	}
	
	// Update is called once per frame
	void Update () 
	{
        // Returning here also skips the timer update, so locked frames do not count toward the
        // repeat delay.
        if(turnHandler.lockTurn) { return; }
        
        bool isTouching = false;
        
        Ray ray = new Ray();
        RaycastHit hit = new RaycastHit();

        Camera uiCamera = GameObject.FindGameObjectWithTag("UIRoot").transform.FindChild("Camera").GetComponent<Camera>();
        
        if (Input.GetMouseButton(0))
        {
            ray = uiCamera.ScreenPointToRay(Input.mousePosition);
            // Any physics hit through the UI camera means the press belongs to the UI, so the map
            // gets no input this frame.
            if(Physics.Raycast(ray, out hit, Mathf.Infinity))
            {
                return;
            }
            else
            {
                // Runs only on the frame the button goes down, so holding the button does not keep
                // closing panels.
                if(Input.GetMouseButtonDown(0)) {
                    GameObject.FindGameObjectWithTag("UIRoot").SendMessage("CloseNonEssentialUI", SendMessageOptions.DontRequireReceiver);
                }
            }

            hitCoordinates = mapRenderer.ConvertToCoordinates(attachedCamera.ScreenToWorldPoint(Input.mousePosition));
            isTouching = true;
        }

        timeSinceInput += Time.deltaTime;

        if (isTouching)
        {
            TileInstance tile = map.GetTile(hitCoordinates);

            // A press counts as unusable when there is no tile, the tile is the hero's own, or its
            // movement mask shares no bits with the hero's. With the defaults, holding on a wall
            // acts every 0.5 seconds and holding on open ground every 0.2 seconds.
            if (tile == null || tile.coordinates == heroInstance.GetComponent<LocatableObject>().location || (tile.GetMovementMask(true) & heroInstance.GetComponent<MovingObject>().movementMask) == 0)
            {
                if (timeSinceInput <= delayAmount)
                    return;
                timeSinceInput = 0;
            }
            else
            {
                if (timeSinceInput <= 0.2f)
                    return;
                timeSinceInput = 0;
            }

            // A fully fogged tile always becomes a plain move and drops any selected item, even if
            // an enemy or item target is there.
            if (map.fog.IsTotallyFoggedAtCoordinate(hitCoordinates))
            {
				heroInstance.SelectedItem = null;
                heroInstance.SetMoveAction(hitCoordinates);
				turnHandler.AdvanceTurn();
            }
			// If there are items in our inventory, find the right action to apply that item to.
			else if(heroInstance.SelectedItem != null && heroInstance.SelectedItem.itemData != null && !turnHandler.turnStillProcessing)
			{
			
				// The target is picked in order: the hero's own tile, then an enemy, then the
				// tile. If none is found, the selection is cleared and no turn passes.
				GameObject usedOnObject = null;
				if(heroInstance.GetComponent<LocatableObject>().location == hitCoordinates)
				{
					usedOnObject = heroInstance.gameObject;
				}
				else
				{
					EnemyInstance usedOnEnemy = enemyHandler.GetEnemy(hitCoordinates,true);
					if(usedOnEnemy != null) 
					{
						usedOnObject = usedOnEnemy.gameObject;
					}
					else if(tile != null)
					{
                        Debug.Log("Using Item on Tile");
						usedOnObject = tile.gameObject;
					}
					else
					{
						heroInstance.SelectedItem = null;	
					}
				}
				
				if(usedOnObject != null)
				{
                    if (heroInstance.isUsingItemAbility)
                    {
                        heroInstance.SetUseItemAbilityAction(usedOnObject);
                    }
                    else
                    {
                        heroInstance.SetUseItemAction(usedOnObject);
                    }
					
					turnHandler.AdvanceTurn();
				}

                // The target overlay is removed after every item attempt, whether or not an item
                // was used.
                GameObject.Find("TargetSystem").SendMessage("RemoveTargetOverlay", SendMessageOptions.DontRequireReceiver);
			}
            else
            {
                EnemyInstance enemy = enemyHandler.GetEnemy(hitCoordinates, true);
                // Followers are skipped here, so clicking one falls through to the tile handling
                // below.
                if (enemy != null && !enemy.isFollower)
                {
                    enemy.SendMessage("OnClicked", heroInstance, SendMessageOptions.DontRequireReceiver);
                    turnHandler.AdvanceTurn();
                }
                else if (tile != null)
                {
                    
                    // A tile already moving is not bobbed again, so its animations do not stack.
                    if (!tile.isMoving && tile.terrainData.tileBobs)
                    {
                        StartCoroutine(MapRenderer.TileBob(tile.transform, 0.3f, 45.0f));
                    }
                    
                   if ((heroInstance.GetComponent<MovingObject>().movementMask & tile.GetMovementMask(true)) == 0)
                    {
                       // A tile that blocks movement but holds an object still queues a move and
                       // notifies the object, so the object can react to being reached.
                       if(tile.placeableObjectInstance != null)
                       {
                            heroInstance.SetMoveAction(hitCoordinates);
                            tile.placeableObjectInstance.SendMessage("OnClicked", heroInstance, SendMessageOptions.DontRequireReceiver);
                            turnHandler.AdvanceTurn();
                       }
                       
                        else
                        {
                           // An empty blocked tile only shows the blocked marker at its world
                           // position, and no turn passes.
                           Vector3 pos = mapRenderer.ConvertToRealPosition(tile.coordinates);
                           GameObject UIRoot = GameObject.FindGameObjectWithTag("UIRoot");
                           if (UIRoot)
                           {
                               UIRoot.GetComponent<UIRootManager>().PathBlocked(pos);
                           }
                        }
                        
                    }
                    else 
                    {
                        heroInstance.SetMoveAction(hitCoordinates);
                        
                        if(tile.placeableObjectInstance != null) {
                            tile.placeableObjectInstance.SendMessage("OnClicked", heroInstance, SendMessageOptions.DontRequireReceiver);
                        }
                        
						turnHandler.AdvanceTurn();
                    }
                }
                else
                {
                     // A press with no tile under it is treated as the map edge: the blocked
                     // marker is shown and the hero is told about the edge click.
                     Vector3 pos = mapRenderer.ConvertToRealPosition(hitCoordinates);
                       GameObject UIRoot = GameObject.FindGameObjectWithTag("UIRoot");
                       if (UIRoot)
                       {
                           UIRoot.GetComponent<UIRootManager>().PathBlocked(pos);
                       }
                       heroInstance.OnEdgeClicked(hitCoordinates);
                }
            }
        }
	}
    
    MapCoordinate GetInputLocation()
    {
        return new MapCoordinate(0, 0);
    }
}
