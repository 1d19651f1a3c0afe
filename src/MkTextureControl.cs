/*
 * Builds a maze board: generates a Labirint, spawns a ball and one Base prefab per cell across 17
 * by 11 world units, and hides the walls the maze leaves open. It then randomises the first row
 * and column of walls and adds a textured floor. The ball's scale and speed come from the cell
 * size, and its Player is wired up before the ball is left inactive.
 */
using UnityEngine;
using System;
using Labir;


public class MkTextureControl : Control {	
	public Material mat;
	GameObject[,] Bases;
	
	void Start () {
		// Allocated before Start_inst runs, because Start_inst writes each spawned cell object
		// into it.
		Bases = new GameObject[xd+1,yd+1];
		nommat=2;
		Start_inst(xd,yd);
	}
	public override void Start_inst (int xd_in, int yd_in)
    {
		System.Random rndinr=new System.Random();
		lab = new Labirint(xd_in,yd_in);	
		lab.tree();	
		GameObject tGO;
		Cell script;
		// The ball starts on the cell at x xd-1, y yd-1, using the same placement formula as the
		// cell loop below.
		GameObject ball = (Instantiate(Ball, new Vector3(8.5f-(yd-1+0.5f)*17/yd,0,-5.5f+11.0f/xd*(xd-1+0.5f)),Quaternion.Euler(0,180,0))) as GameObject;
		float SScale;
        // Picks the smaller cell side so the ball fits either way. For example, with xd 8 and yd
        // 12 the sides are 1.375 and about 1.417, so SScale is 1.375 times BallScale.
        if (11f / xd > 17f / yd)
        {
            SScale = (17f / yd) * BallScale;
        }
        else
        {
            SScale = (11f / xd) * BallScale;
        }
		ball.transform.localScale=new Vector3(SScale,SScale,SScale);
		Player plScr =  ball.GetComponent("Player") as Player;	
		if(!FULLVERSION) {plScr.SmartBunner = SmartBunner;plScr.AdEnable=AdEnable;
			if(AdMobGO != null) plScr.AdMobGUI = AdMobGO.GetComponent(typeof(AdMobPluginDebug)) as AdMobPluginDebug;
			if(AdMobGO != null) plScr.AdMob = AdMobGO.GetComponent(typeof(AdMobTrue)) as AdMobTrue;		
		}
		plScr.level = level;		
		plScr.scale = SScale;
		plScr.xd = xd;
		plScr.yd = yd;
		plScr.gp = GetComponent<GamePlay>();
		plScr.setmat(nommat);
		
		float coef = 1f;
		
		// Target speeds at scale breakpoints, linearly interpolated and extrapolated past the
		// ends. Dividing by plScr.speed makes the product on the next step equal the target. For
		// example, SScale 0.65625 lies halfway between 0.515625 and 0.796875, giving 1372.5.
		float speed0 = 901f;
		float speed1 = 910f;
		float speed2 = 930f;
		float speed3 = 1111.25f;
		float speed4 = 1633.75f;
		float speed5 = 2062.5f;
		float speed6 = 2750f;
		if(SScale<0.3035714f) coef = (speed0+((SScale-0.265625f)/0.037946403f)*(speed1-speed0))/plScr.speed;
		if(SScale>=0.3035714f&& SScale<0.3541667f) coef = (speed1+((SScale-0.3035714f)/0.050595284f)*(speed2-speed1))/plScr.speed;
		if(SScale>=0.3541667f && SScale<0.515625f) coef = (speed2+((SScale-0.3541667f)/0.161458310f)*(speed3-speed2))/plScr.speed;
		if(SScale>=0.515625f && SScale<0.796875f) coef = (speed3+((SScale-0.515625f)/0.28125f)*(speed4-speed3))/plScr.speed;
		if(SScale>=0.796875f && SScale<1.03125f) coef = (speed4+((SScale-0.796875f)/0.234375f)*(speed5-speed4))/plScr.speed;
		if(SScale>=1.03125f) coef = (speed5+((SScale-1.03125f)/0.34375f)*(speed6-speed5))/plScr.speed;
		plScr.speed = plScr.speed * coef;		
		Cell[,] ArraySell = new Cell[xd+1,yd+1];
		int x,y;
		for(x=0;x<xd;x++)
			for(y=0;y<yd;y++){
				// Cell y maps to world X from 8.5 downward, and cell x maps to world Z from -5.5
				// upward, both at cell centres.
				tGO = (Instantiate(Base, new Vector3(8.5f-(y+0.5f)*17/yd,0,-5.5f+11.0f/xd*(x+0.5f)),Quaternion.Euler(0,180,0))) as GameObject;
				tGO.transform.localScale=new Vector3(17f/yd,1,11f/xd);
				script =  tGO.GetComponent("Cell") as Cell;
				script.xc=x;
				script.yc=y;
				script.setplscr (plScr, ball);
				ArraySell[x,y]=script;
				script.plane.transform.localPosition = script.plane.transform.localPosition + new Vector3(0.1f,0.0f,-0.1f);
				if (x==xd-1)
				{
					script.WoodL.transform.localScale = new Vector3(script.WoodL.transform.localScale.x,script.WoodL.transform.localScale.y,1);
					script.WoodL.transform.localPosition = new Vector3(script.WoodL.transform.localPosition.x,script.WoodL.transform.localPosition.y,0);
				}
				if (y==yd-1)
				{
					script.WoodT.transform.localScale = new Vector3(1,script.WoodT.transform.localScale.y,script.WoodT.transform.localScale.z);
					script.WoodT.transform.localPosition = new Vector3(0,script.WoodT.transform.localPosition.y,script.WoodT.transform.localPosition.z);
				}
				// Labirint cells are indexed row-first and one-based, and the left edge controls
				// WoodT while the top edge controls WoodL.
				if(lab.cells[y+1,x+1].xlEdgeLeft==0) script.setactiv("WoodT",false);
				if(lab.cells[y+1,x+1].xlEdgeTop==0) script.setactiv("WoodL",false);
				script.setmat(nommat);
				if (x==xd)
				{
					script.setactiv("plane",false);
					script.setactiv("WoodL",false);
				}
				if (y==yd)
				{
					script.setactiv("plane",false);
					script.setactiv("WoodT",false);
				}
				Bases[x,y]=tGO;
			}
		// Next(2) returns 0 or 1, so each of these border walls is shown with even odds,
		// overriding the maze-derived setting for these cells.
		for(y=0;y<yd;y++){
			bool rnd=false;
			if (rndinr.Next(2)%2 == 0) rnd = true;
			ArraySell[0,y].setactiv("WoodT",rnd);
		}
		for(x=0;x<xd;x++){
			bool rnd=false;
			if (rndinr.Next(2)%2 == 0) rnd = true;
			ArraySell[x,0].setactiv("WoodL",rnd);
		}
		GameObject Floor1 = (Instantiate(Floor, new Vector3(0,-1f,0),Quaternion.Euler(0,90,0))) as GameObject;
		Floor script2 =  Floor1.GetComponent("Floor") as Floor;
		script2.plane.GetComponent<Renderer>().material=mat;
		x=0;y=0;
		
		ball.SetActive(false);
	}	
}
