using System;
using System.Collections.Generic;

using UnityEngine;

using Labir;

using Object = UnityEngine.Object;

/*
 controller
 builds the level, timer, and start-stop behavior etc
*/
public class Control : MonoBehaviour {
    // draw determined number of lattice cells
    public int xd = 11;
    public int yd = 17;
    public float BallScale = 0.75f;
    
    public bool FULLVERSION;
    // time per level
    public int timeAll = 15;
    public int timeFlash = 10;

    public GameObject AdMobGO;
    public int[] BunnerTime; // time to show banners
    public bool AdEnable;
    public  bool SmartBunner;

    public GameObject Base;
    public GameObject Floor;
    public GameObject Ball;
    public GameObject Win;
    public GameObject Winold;
    public GameObject Timer;
    public GameObject Baker;

    public Player ballscr;
      
    public string level;
    public int Mainlevel;
    public int Sublevel;
    
    // texture material number
    public int nommat;
    
    private LevelManager levelManager;
    
    // here we store the new level
    public static Labirint lab;
    private GameObject[,] Bases;

    private List<GameObject> gos;

    /* on init, we need control to instantiate all needed gameobjects
 	 once and for all to the level, and learn how much of the lavel
 	 will be seen at the environment of right device diagonale compared
 	 to the 480x320 of the iPhone 3. or all needed substances are already
 	 present in the scene and they need to be activated with some parameters sent
	*/
    void Start () {
	    Start_();
    }

    public void Start_() {
	    if (AdMobClass.GetPlatform() == "IPHONE") {
	        // camera was pulled, so its "buoyancy" is reduced.
	        // so we pull it down
	        if (DiviceDependantScreenValues.IsIpad) {
	            // On iPad a larger orthographic size shows more of the board, and
	            // ComputeEmptySpase1 reads this value, so it must be set before Start_inst.
	            GameObject.Find("Main Camera").GetComponent<Camera>().orthographicSize = 6.6f;
	        }
	    }  else if (DiviceDependantScreenValues.IpadAndr) {
	        GameObject.Find("Main Camera").GetComponent<Camera>().orthographicSize = 6.6f;
	    
	    }

	    FULLVERSION = FPSTm.FULLVERSION;
	    if (!FULLVERSION) { // if free version
	    	// if banner time is undefined or ads are disabled, there are no banner times
	        if(BunnerTime == null || !AdEnable)
	            BunnerTime = new int[] {};
	    }
	 
	    // Allocated for the inclusive 0..xd by 0..yd loops in Start_inst and Clear.
	    Bases = new GameObject[xd+1, yd+1];

	    Start_inst(xd, yd); // virtual
    }
    
    // user has stepped on a trap
    public void SetPlayerDead() {
    	ballscr.dead = true;
    }
    
    // start or end of the game
    public bool IsPlayerDead() {
    	return ballscr.dead;
    }

    // here we get a texture of floor (plank) set. set = one size forward. maybe need rework
    private void getmatnom() {
        int matBase = 0;
        switch (GamePlay.level) {
        case 0:
            matBase = 0;
            break;
        case 1:
            matBase = 2;
            break;
        case 2:
            matBase = 5;
            break;
        }
        // Without material data, set 0 is used; otherwise the level picks a base index of 0, 2 or
        // 5 and the sublevel is added to it.
        if (GamePlay.NomMaterials == null) {
            nommat = 0;
        } else {
            nommat = GamePlay.NomMaterials[matBase + GamePlay.subLevel]; 
	    }
    }
   
    // just clear the scene.
    private void Clear() {
        for (int i1 = 0; i1 <= xd; i1++) {
            for (int j1 = 0; j1 <= yd; j1++) {
                Destroy(Bases[i1, j1]);
            }
        }
    }

    /* here we create a level from all the elements to the map
 	 level: | plank | platform | proper_ball | trap on platform | just_field on platform (if there is no trap)
	*/
    public virtual void Start_inst(int xd_in, int yd_in) {
        resizeSprite();

        // Objects from an earlier build are destroyed before the rebuild, so calling Start_inst
        // again does not stack two boards.
        if (gos != null) {
        	foreach (GameObject old in gos) {
        		old.SetActive(false);
                GameObject.DestroyImmediate(old);
        	}
        }

        // Collected right after the old level is destroyed, before the new one is instantiated.
        System.GC.Collect();
        gos = new List<GameObject>();	
    
	    getmatnom(); // material set

	    // sequence of game levels:
	    levelManager = GameObject.Find("LevelManager").GetComponent<LevelManager>();
	    GameObject go;
	    Cell cell;

	    int i, j;

	    // 8.5f -(j+0.5f)*17f/yd; ----> to down, ^^^ to up -6.8f + 11f / xd * (i + 0.5f)
	    // 5.5f + (j + 0.5f) * 11f / xd; ---> to right -8.5f + (i+0.5f)*17f/yd); to left

        // empty spase, or superposition field
        // are with proportions of iPhone, 
        // so the algoritm there shouldn't differ
        // or we just scale it to the respectfull value at the center
        // The EmptySpase need to be computed
        List<EmptySpase> emptySpaseList = new List<EmptySpase>(); // superpositions
        // The button zone is always kept; the banner zone is added only for the free version.
        emptySpaseList.Add(ComputeEmptySpase(true)); // center of the free version
        if (!FPSTm.FULLVERSIONa) {
            emptySpaseList.Add(ComputeEmptySpase(false));
        }

        // labyrinth generator is built randomly, we can not say how many traps will be there
        // but there sould be labirint restrictions: step over the limits of the superposition is not accepted, etc.
        lab = new Labirint(xd_in, yd_in, emptySpaseList);
	    lab.tree();
 
        // we need to calculate the position of the platform, even if it is also a trap, because the superposition should be determined earlier
        // It will be checked already in the Cell
        i = xd - 1;
        j = yd - 1; 
        // Same cell-to-world formula as the board: j runs along x from 8.5 downwards and i runs
        // along z from -5.5 upwards, so the ball starts in cell (xd-1, yd-1), opposite the goal at
        // (0, 0).
        GameObject ball = Object.Instantiate(Ball, new Vector3( 8.5f - (j + 0.5f) * 17f / yd, 0, -5.5f + 11f / xd * (i + 0.5f)),
        	Quaternion.Euler(0, 180, 0)) as GameObject;
        gos.Add(ball);
    
        float bl_scal;
        // The ball is sized by the smaller cell side, so it fits in both directions; with xd=11,
        // yd=17 both sides are 1, giving bl_scal = BallScale = 0.75.
        if (11f / xd > 17f / yd) {
            bl_scal = 17f / yd * BallScale;
        } else {
            bl_scal = 11f / xd * BallScale;
        }
        
        // scale the ball
        ball.transform.localScale = new Vector3(bl_scal, bl_scal, bl_scal);
        
        ballscr = ball.GetComponent("Player") as Player;
	    ballscr.level = level;
	    ballscr.scale = bl_scal;
	    ballscr.xd = xd;
	    ballscr.yd = yd;
        ballscr.gp = GetComponent<GamePlay>();
        ballscr.setmat(nommat);
        
        // adjust the ball speed to its scale
        float coef = 1;
        float speed0 = 901f;
        float speed1 = 910f;
        float speed2 = 930f;
        float speed3 = 1111.25f;
        float speed4 = 1633.75f;
        float speed5 = 2062.5f;
        float speed6 = 2750f;
        if (bl_scal < 0.3035714f)
        	coef = (speed0 + (bl_scal - 0.265625f) / 0.037946403f * (speed1 - speed0)) / ballscr.speed;
        if (bl_scal >= 0.3035714f && bl_scal < 0.3541667f)
        	coef = (speed1 + (bl_scal - 0.3035714f) / 0.050595284f * (speed2 - speed1)) / ballscr.speed;
        if (bl_scal >= 0.3541667f && bl_scal < 0.515625f)
        	coef = (speed2 + (bl_scal - 0.3541667f) / 0.16145831f * (speed3 - speed2)) / ballscr.speed;
        if (bl_scal >= 0.515625f && bl_scal < 0.796875f)
        	coef = (speed3 + (bl_scal - 0.515625f) / 0.28125f * (speed4 - speed3)) / ballscr.speed;
        if (bl_scal >= 0.796875f && bl_scal < 1.03125f)
        	coef = (speed4 + (bl_scal - 0.796875f) / 0.234375f * (speed5 - speed4)) / ballscr.speed;
        if (bl_scal >= 1.03125f)
        	coef = (speed5 + (bl_scal - 1.03125f) / 0.34375f * (speed6 - speed5)) / ballscr.speed;
        // coef is the target divided by the current speed, so after this line ballscr.speed equals
        // the target; it is only right while speed still holds its prefab value.
        ballscr.speed *= coef;

	    // create a level from cells, with the purpose of including everything except the ball
	    for (i = 0; i <= xd; i++) {
	        for (j = 0; j <= yd; j++) {
	            go = Object.Instantiate (Base, new Vector3(8.5f - (j + 0.5f) * 17f / yd, 0, -5.5f + 11f / xd * (i + 0.5f)), Quaternion.Euler(0, 180, 0)) as GameObject;
	            gos.Add(go);
	            go.transform.localScale = new Vector3(17f / yd, 1, 11f / xd);
	            cell = go.GetComponent("Cell") as Cell;
	            cell.xc = i;
	            cell.yc = j;
	            cell.setplscr(ballscr, ball);
                // The labyrinth is indexed [row, column] with a one-cell offset, so board cell (i,
                // j) reads lab.cells[j+1, i+1]; the Left edge drives WoodT and the Top edge drives
                // WoodL because the board axes are swapped.
                if (lab.cells[j + 1, i + 1].xlEdgeLeft == 0)
                    cell.setactiv("WoodT", false);
                if (lab.cells[j + 1, i + 1].xlEdgeTop == 0)
                    cell.setactiv("WoodL", false);
	            cell.setmat(nommat);

                // Cells inside any free zone get their plane turned on, so both the button zone
                // and the banner zone show as open space.
                foreach (EmptySpase es in emptySpaseList) {
                    if (es.YminU <= i && es.YmaxU >= i &&
                        es.XminU <= j && es.XmaxU >= j)
                        cell.setactiv("plane", true);
                }

	            // Some self-delusion
	            // remove border around the edge of the field - unnecessary walls that are added for some reason....
	            if (i == xd) {
	                cell.setactiv("plane", false);
	                cell.setactiv("WoodL", false);
                    foreach (EmptySpase es in emptySpaseList) {
                        if (es.Xmax == i && es.Ymax - 1 >= j && es.Ymin - 1 <= j)
	                        cell.setactiv("WoodT", false);
	                }
	            }
	            if (j == yd) {
	                cell.setactiv("plane", false);
	                cell.setactiv("WoodT", false);
                    foreach (EmptySpase es in emptySpaseList) {
	                    if (es.Ymax == j && es.Xmax - 1 >= i && es.Xmin - 1 <= i)
	                        cell.setactiv("WoodL", false);
	                }
	            }
	    
	            // Clear destroys exactly the cells stored here, so Bases must be sized (xd+1,
	            // yd+1) before Start_inst runs.
	            Bases[i, j] = go;
	        }
	    }

        // paint the floor into the same material that the plank
        GameObject Flor = Object.Instantiate(Floor, new Vector3(0, -1, 0), Quaternion.Euler(0, 90, 0)) as GameObject;
        (Flor.GetComponent("Floor") as Floor).setmat(nommat);
 	    gos.Add(Flor);
	  
        // finish zone
        i = 0; j = 0;
        GameObject win;
        // Main levels 0 and 1 use the Winold prefab for the goal.
        if (Mainlevel < 2) {
            win = Object.Instantiate(Winold, new Vector3(8.5f - (j + 0.5f) * 17f / yd, 0, -5.5f + 11f / xd * (i + 0.5f)), Quaternion.Euler(0, 180, 0)) as GameObject;
        } else {
        	win = Object.Instantiate(Win, new Vector3(8.5f - (j + 0.5f) * 17f / yd, 0, -5.5f + 11f / xd * (i + 0.5f)), Quaternion.Euler(0, 180, 0)) as GameObject;
	    }
        // resize
        win.transform.localScale = new Vector3(17F / yd, 1, 11F / xd);
        gos.Add(win);
        // goal to ball (it should know this)
        ballscr.winwin = win;               

	    // Baking runs last, after every cell has set its walls, because it reads which Wood
	    // children are active.
	    BakeItAll();

    }
    
    private void BakeItAll() {
        List<GameObject> gosToBake = new List<GameObject>();
        gos.ForEach(delegate(GameObject go) {
			// cell ...
            if (go.name.Contains("Cell")) {
                // read it(cell) carefully:
    			for (int k = 0; k < go.transform.childCount; ++k) {
    				GameObject child = go.transform.GetChild(k).gameObject; 
    				// Only active walls are merged; walls switched off above are left out of the
    				// combined mesh.
    				if (child.activeSelf && child.name.Contains("Wood")) {
    				  	for (int l = 0; l < child.transform.childCount; ++l) {
    				        GameObject child1 = child.transform.GetChild(l).gameObject;
    				        if (child1.name.Contains("Plane")) {
    						    gosToBake.Add(child1);
    				        }
    				    }
    				}
                }
            }
        });

        // With no walls found, the baker is never called.
        if (gosToBake.Count > 0) {
            // init baker, put in gosToBake materials inside it and bake them
            Baker.GetComponentInChildren<MBaker>().Bake(gosToBake.ToArray(), nommat); 
	    }
    }

    private void resizeSprite() {
    	GameObject go = GameObject.Find("Sprite");
    	if (go == null)
    		return;
    	UISprite uiSprite = go.GetComponent<UISprite>();
    	if (!uiSprite.enabled)
    		return;
    	uiSprite.width = DiviceDependantScreenValues.BannerWidth;
    	uiSprite.height = DiviceDependantScreenValues.BannerHeight;
    	// Sets the sprite to banner size and pins it to the bottom-left corner: an offset of
    	// (width - Screen.width)/2 from the centre puts its left edge on the screen edge.
    	uiSprite.gameObject.transform.localPosition = new Vector3( // some offset
            (uiSprite.width - Screen.width) / 2f, 
            (uiSprite.height - Screen.height) / 2f,
            uiSprite.gameObject.transform.position.z
        );
    }
    
    // at start we decided: there're white no-platform lines(cridor), that don't allow the stepping. overlay.
    // with button lock in the center for full version, and banner for free
    // to count empty spase, also need to provide with the dimensions of the exit button
    private EmptySpase ComputeEmptySpase(bool isButton) {
        if (isButton) {
            return ComputeEmptySpase1(
                new Vector2(DiviceDependantScreenValues.SprX, DiviceDependantScreenValues.SprY),
                new Rect(
                    0, 
                    0,
                    DiviceDependantScreenValues.SprWidth,
                    DiviceDependantScreenValues.SprHeight
                ));
        }

        return ComputeEmptySpase1(new Vector2(-1, -1), new Rect(0, 0, 
                                                                DiviceDependantScreenValues.BannerWidth,
                                                                DiviceDependantScreenValues.BannerHeight), true);
    }

    private EmptySpase ComputeEmptySpase1(Vector2 position, Rect size, bool isbanner = false) {
        EmptySpase es = new EmptySpase();
        
        float camKoeff = GameObject.Find("Main Camera").GetComponent<Camera>().orthographicSize;// box=5. current=6.604549
        float camAspect = GameObject.Find("Main Camera").GetComponent<Camera>().aspect; //box=1.6 current=1.616768 

        // Button centre and half-size are converted from screen fractions to world units: the
        // half-height of the view is orthographicSize, and the half-width is that times the
        // aspect.
        float buttXcentr = position.x * camKoeff * camAspect;
        float buttW = size.width / Screen.width * camKoeff * camAspect;
        
        // A banner is anchored at its position instead of centred, so one side of its range is the
        // anchor itself and the other side is measured from the screen edge.
        float buttXmin = isbanner ? buttXcentr : buttXcentr - buttW;
        float buttXmax = isbanner ? Mathf.Sign(buttXcentr) * Mathf.Abs(Mathf.Abs(buttXcentr) - buttW) : buttXcentr + buttW;
        if (isbanner) {
            float camW = camKoeff * camAspect;
            // For a banner the far edge is recomputed from the full view width: a banner as wide
            // as the screen gives camW*2 - camW = camW, the right edge.
            buttXmax = size.width / Screen.width * camW * 2 - camW;
        }
        float buttYcentr = position.y * camKoeff;
        float buttH = size.height / Screen.height * camKoeff * (isbanner ? 2 : 1);

        float buttYmin = isbanner ? buttYcentr : buttYcentr - buttH;
        float buttYmax = isbanner ? Mathf.Sign(buttYcentr) * Mathf.Abs(Mathf.Abs(buttYcentr) - buttH) : buttYcentr + buttH;
        if (isbanner) {
            float camH = camKoeff;
            buttYmax = size.height / Screen.height * camH * 2 - camH;
        }

        Debug.Log("==========================================================================================");
        Debug.Log("exitSpr.height=" + size.height + " Screen.height=" + Screen.height + " buttH=" + buttH);
        Debug.Log("buttY=" + buttYcentr + " buttH=" + buttH + " buttYmin =" + buttYmin + " buttYmax =" + buttYmax); 
        Debug.Log("------------------------------------------------------------------------------------------");           
        Debug.Log("camKoeff=" + camKoeff + " camAspect=" + camAspect);
        Debug.Log("exitSpr.width=" + size.width + " Screen.width=" + Screen.width
                  + " buttW=" + buttW);
        Debug.Log("buttX=" + buttXcentr + " buttW=" + buttW + " buttXmin =" + buttXmin + " buttXmax =" + buttXmax);
        Debug.Log("==========================================================================================");

        // World coordinates become cell indices by dividing by the cell size: z spans -5.5..5.5
        // across xd cells, and x spans 8.5..-8.5 across yd cells, so the x bounds are swapped.
        int ykmin = (int)Math.Floor((5.5f + buttYmin) / (11f / xd));
        int ykmax = (int)Math.Floor((5.5f + buttYmax) / (11f / xd));

        int xkmin = (int)Math.Floor((8.5f - buttXmax) / (17f / yd));
        int xkmax = (int)Math.Floor((8.5f - buttXmin) / (17f / yd));

        if (!isbanner) {
            es.XmaxU = xkmax;
            es.XminU = xkmin;
            es.YmaxU = ykmax;
            es.YminU = ykmin;
        } else {
            // For a banner, a bound lying past the board edge is stored as -1.
            es.XmaxU = 8.5f < buttXmax ? -1 : xkmax;
            es.XminU = 8.5f < buttXmin ? -1 : xkmin;
            es.YmaxU = 5.5f < -buttYmax ? -1 : ykmax;
            es.YminU = 5.5f < -buttYmin ? -1 : ykmin;
        }

        return es;
    }

    /* game can stop at any moment, so a new game is started whenever the level manager is not initialized
    */
    private void Update() {
        if (levelManager == null)
            return;
        // Starts a new game whenever the level manager reports it is not initialised; nothing
        // happens before Start_inst has found the manager.
        if (!levelManager.inited) {
            levelManager.Newgame();
        }
    }
}
