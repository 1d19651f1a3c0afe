/*
 * Builds a maze scene on Start. It generates a Labirint of xd by yd cells, then places and scales
 * a Player ball and tunes its speed from that scale. It then lays out a (xd+1) by (yd+1) grid of
 * DesignPhotoCell objects whose walls follow the maze edges. A floor and a goal object follow, and
 * the goal is handed to the player. Clear destroys the stored cells.
 */
using UnityEngine;
using System;
using Labir;

public class DesignPhotoControl : MonoBehaviour {
	public GameObject Base;
	public GameObject Floor;
	public GameObject Ball;
	public GameObject Win;
	public GameObject Winold;
	public GameObject Timer;

	public string level;
	
	public int Mainlevel;
	public int Sublevel;
	public int nommat;
	public int xd = 11;
	public int yd = 17;
	
	public float BallScale = 0.75f;
	
	public int timeAll = 15;
	public int timeFlash = 10;
	
	/// <summary>
	/// Static, so each Start_inst call replaces the maze for every instance.
	/// </summary>
	private static Labirint lab;
	
	private GameObject[,] Bases;

	// Use this for initialization
	void Start () {
       // Must exist before Start_inst stores cells; the extra row and column hold border cells.
       Bases = new GameObject [xd+1,yd+1];
       Start_inst(xd,yd);
	}
	
	void getmatnom()
	{
		int nom = 0;
		switch(GamePlay.level){
		case 0:
			nom = 0;
			break;
		case 1:
			nom = 2;
			break;
		case 2:
			nom = 5;
			break;
		}	
		
		// An empty string skips parsing; Int32.Parse throws FormatException on any entry that is
		// not an integer.
		string smstr = PlayerPrefs.GetString("Matirials");
		if(smstr != string.Empty)
		{
		string[] mstr = PlayerPrefs.GetString("Matirials").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
		int[] mmat = new int[mstr.Length];
        for (int i = 0; i < mstr.Length; i++)
        {
            mmat[i] = Int32.Parse(mstr[i]);
        }
		}
	}
	
	void Clear()
	{
	 // Walks the same (xd+1) by (yd+1) range that Start allocated.
	 for(int i = 0; i<=xd;i++)
	 {
	   for(int j = 0; j<=yd;j++){
         Destroy(Bases[i,j]);		  
	   }
	 }
	}
	
	void Start_inst(int xd_in, int yd_in)
	{
	
	getmatnom();   
	lab = new Labirint(xd_in,yd_in,null);
	lab.tree();
    GameObject BaseObj;
	DesignPhotoCell Basescr;
	
	
	
	float offx = 5.5f;
	float offy = 8.5f;
	
	
	
	int i, j;
	
	i = xd-1;
	j =  yd-1; 
	
	
	// The ball starts in cell (xd-1, yd-1); with xd=11 and yd=17 each cell is 1 unit, giving
	// x=8.5-16.5=-8 and z=-5.5+10.5=5.
	GameObject ball = Instantiate(Ball, new Vector3(offy - (j+0.5f)*17.0f/yd, 0.0f, -offx+11.0f/(xd)*(i+0.5f)),Quaternion.Euler(0.0f,180.0f,0.0f)) as GameObject;
	
	float balls;
	// Takes the smaller cell side times BallScale so the ball fits; xd=11 and yd=34 give
	// 0.5*0.75=0.375.
	if((11.0f/xd) > (17.0f/yd))balls = (17.0f/yd)* BallScale ; 
    else balls = (11.0f/xd)* BallScale;
	
	ball.transform.localScale = new Vector3(balls,balls,balls);
	
	Player plscr = ball.GetComponent("Player") as Player;
		plscr.level = level;
		plscr.scale = balls;
		plscr.xd = xd;
		plscr.yd = yd;
		plscr.setmat(nommat);
		
	float sp = 1.0f;
	float speed0 = 901;
	float speed1 = 910;
	float speed2 = 930;
	float speed3 = 1111.25f;
	float speed4 = 1633.75f;
	float speed5 = 2062.5f;
	float speed6 = 2750.0f;
	// Linear interpolation of a target speed between scale breakpoints; dividing by plscr.speed
	// makes sp a factor, so plscr.speed*sp lands on the target. E.g. balls=0.75: 1111.25 + 0.833 * 522.5
	// ≈ 1546.7.
	if (balls < 17.0f/56)
	{
		sp = (speed0 + (balls - 17.0f/64)/(17.0f/56 - 17.0f/64)*(speed1 - speed0))/plscr.speed;
	}
	if ((balls >= 17.0f/56)&&(balls < 17.0f/48))
	{
		sp = (speed1 + (balls - 17.0f/56)/(17.0f/48 - 17.0f/56)*(speed2 - speed1))/plscr.speed;
	}
	
	if ((balls >= 17.0f/48)&&(balls < 33.0f/64))
	{
		sp = (speed2 + (balls - 17.0f/48)/(33.0f/64 - 17.0f/48)*(speed3 - speed2))/plscr.speed;
	}
	
	if ((balls >= 33.0f/64)&&(balls < 51.0f/64))
	{
		sp = (speed3 + (balls - 33.0f/64)/(51.0f/64 - 33.0f/64)*(speed4 - speed3))/plscr.speed;
	}
	
	if ((balls >= 51.0f/64)&&(balls < 33.0f/32))
	{
		sp = (speed4 + (balls - 51.0f/64)/(33.0f/32 - 51.0f/64)*(speed5 - speed4))/plscr.speed;
	}
	
	if ((balls >= 33.0f/32))
	{
		sp = (speed5 + (balls - 33.0f/32)/(11.0f/8 - 33.0f/32)*(speed6 - speed5))/plscr.speed;
	}
	
	plscr.speed = plscr.speed*sp;
	
	for(i = 0; i <= xd; i++)
	{
		for(j = 0; j <= yd; j++)
		{
			BaseObj = Instantiate(Base, new Vector3(offy - (j+0.5f)*17.0f/(yd), 0.0f, -offx+11.0f/(xd)*(i+0.5f)),Quaternion.Euler(0.0f,180.0f,0.0f)) as GameObject;
			BaseObj.transform.localScale = new Vector3(17.0f/(yd),11.0f/(xd),11.0f/(xd));
			Basescr = BaseObj.GetComponent("DesignPhotoCell") as DesignPhotoCell;
			Basescr.xc = i;
			Basescr.yc = j;
			Basescr.setplscr(plscr, ball);
			
			// Maze cells are read as row j+1, column i+1; a missing left edge hides WoodT and a
			// missing top edge hides WoodL.
			if(lab.cells[j+1,i+1].xlEdgeLeft == 0)
			{
				Basescr.setactiv("WoodT", false);
			}
			if(lab.cells[j+1,i+1].xlEdgeTop == 0)
			{
				Basescr.setactiv("WoodL", false);
			}
			
			
			
			Basescr.setmat(nommat);
			
			// Cells with i==xd or j==yd are the outer border: the plane is hidden and one wall is
			// kept, and the corner keeps none.
			if(i == xd)
			{
				Basescr.setactiv("plane",false);
				Basescr.setactiv("WoodL",false);
			}
			
			if(j == yd)
			{
				Basescr.setactiv("plane",false);
				Basescr.setactiv("WoodT",false);
			}
			
			Bases[i,j] = BaseObj;
			
		}
	}
	
	GameObject Floorobj = Instantiate(Floor,new Vector3(0.0f, -1.0f, 0.0f),Quaternion.Euler(0.0f,90.0f,0.0f)) as GameObject;
	Floor Floorscr = Floorobj.GetComponent("Floor") as Floor;
	Floorscr.setmat(nommat);
	
	i = 0;
	j = 0;
	
	GameObject w;
	// The goal sits in cell (0,0), opposite the ball, at x=8, z=-5 with default sizes; Mainlevel
	// below 2 uses Winold.
	if(Mainlevel < 2)w = Instantiate(Winold,new Vector3(offy - (j+0.5f)*17.0f/(yd ), 0.0f, -offx+11.0f/(xd)*(i+0.5f)),Quaternion.Euler(0.0f,180.0f,0.0f)) as GameObject;
	else w = Instantiate(Win,new Vector3(offy - (j+0.5f)*17.0f/(yd ), 0.0f, -offx+11.0f/(xd)*(i+0.5f)),Quaternion.Euler(0.0f,180.0f,0.0f)) as GameObject;
	w.transform.localScale = new Vector3(17.0f/(yd),11.0f/(xd),11.0f/(xd));
	plscr.winwin = w;
    // A disabled Player gets no Update calls, so the ball stays idle after setup.
    plscr.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
	}
}
