/*
 * Generates a maze on a grid of xd by yd cells inside a one-cell border, leaving out any
 * EmptySpase rectangles. The constructor builds the cell array and blocks the border and the
 * rectangles with "x". tree then carves tunnels by random walks, starting each new tunnel beside a
 * cell of an earlier one, and records every carved cell in l6. It finally calls buildtr, which
 * turns those records into wall flags on each cell, and callers read the result from cells after
 * one call to tree.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace Labir
{
	public class Labirint
	{
		private List<EmptySpase> emptySpases { get; set; }
		
		public Labirint(int xd_in, int yd_in, List<EmptySpase> emptySpases_in = null)
		{
			this.emptySpases = emptySpases_in;
			if (this.emptySpases == null)
			{
				this.emptySpases = new List<EmptySpase>();
			}
			// This normalizes the stored list, so the rectangle loops below stay inside the array.
			EmptySpase.Normolize(emptySpases, xd_in, yd_in);
			
			xlDiagonalDown = 5;
			xlNone = -4142;
			xlEdgeLeft = 7;
			xlEdgeTop = 8;
			xlEdgeBottom = 9;
			xlEdgeRight = 10;
			xlInsideVertical = 11;
			xlInsideHorizontal = 12;
			xlMedium = -4138;
			xlContinuous = 1;
			xs = 6;
			ys = 3;
			this.xd = xd_in;
			this.yd = yd_in;
			this.l1 = new L1[8];
			for (int i = 0; i < 8; i++)
			{
				this.l1[i] = new L1();
			}
			this.l2 = new List<L2>();
			this.l3 = new List<L3>();
			this.l4 = new List<L4>();
			this.l5 = new List<L5>();
			this.l6 = new List<L6>();
			// Rows 0 and yd+1 and columns 0 and xd+1 form a border ring, so neighbour lookups from
			// any inner cell stay in range.
			this.cells = new Ccells[yd + 2, xd + 2];
			for (int y = 0; y <= yd + 1; y++)
			{
				for (int x = 0; x <= xd + 1; x++)
				{
					this.cells[y, x] = new Ccells();
					if (y == 0 || y == yd + 1 || x == 0 || x == xd + 1)
					{
						this.cells[y, x].ValueS = "x";
					}
				}
			}
			foreach (var eS in emptySpases)
			{
				for (int x = eS.Xmin; x <= eS.Xmax; x++)
				{
					for (int y = eS.Ymin; y <= eS.Ymax; y++)
					{
						this.cells[y, x].ValueS = "x";
					}
				}
			}
		}

		public int 	xlDiagonalDown{ get; set; }
		public int 	xlNone { get; set; }
		public int 	xlEdgeLeft { get; set; }
		public int 	xlEdgeTop { get; set; }
		public int 	xlEdgeBottom { get; set; }
		public int 	xlEdgeRight { get; set; }
		public int 	xlInsideVertical { get; set; }
		public int 	xlInsideHorizontal { get; set; }
		public int 	xlMedium { get; set; }
		public int 	xlContinuous { get; set; }
		public int 	xs { get; set; }
		public int 	ys { get; set; }
		public int 	xd { get; set; }
		public int 	yd { get; set; }
		public Ccells[,] 	cells { get; set; }
		public List<L7> 	tzz { get; set; }
		public L1[] 	l1 { get; set; }
		public List<L2> 	l2 { get; set; }
		public List<L3> 	l3 { get; set; }
		public List<L4> 	l4 { get; set; }
		public List<L5> 	l5 { get; set; }
		public List<L6> 	l6 { get; set; }
		public int 	cnt { get; set; }
		public int 	ct_ { get; set; }
		public int 	st_cnt { get; set; }
		public int 	tcntall { get; set; }
		public int 	retval { get; set; }
		public int 	retvalfnd { get; set; }
		
		
		public void cellss(int yy, int xx, string data)
		{
		}
		
		public void tree()
		{
			int y, x;
			L7 tzCell;
			L6 tzBranch;
			Random n1 = new Random();
			int branchtotal = 1;
			int treecount = 1;	// 'Counter For # of Tunnels
			int xxx = 1;
			int yyy = 1;
			int tcntend = 10;
			int lastBranch = -2;
			int tunnelcnt = 1;
			int lastbranchcnt = 1;
			// Free cells get an empty string, which the neighbour tests compare against, and
			// blocked "x" cells keep their mark.
			for (y = 1; y <= yd; y++)
			{
				for (x = 1; x <= xd; x++)
				{
					if (this.cells[y, x].ValueS != "x")
					{
						this.cells[y, x].ValueS = string.Empty;	// 'Clear All cells To Initialize World
						this.cells[y, x].ValueN = 0;
					}
				}
			}
			// Each pass grows one tunnel, and the loop ends when no recorded cell has a free
			// neighbour left.
			while (tcntend > 1)
			{
				tzBranch = new L6();
				tzBranch.tx = xxx;
				tzBranch.ty = yyy;
				tzBranch.tz = -10;
				// td is -2 for the very first start and a branch code such as -10 later, and
				// buildtr decodes it.
				tzBranch.td = lastBranch;
				l6.Add(tzBranch);
				tunnelcnt = 1;
				lastbranchcnt = 1;
				this.cells[yyy, xxx].ValueS = "t" + treecount.ToString().Trim() + "_0";	// 'Mark Cell As origin Point of Tunnel
				cellss(yyy, xxx, "t" + treecount.ToString().Trim() + "_0");
				
				int cbrnch = 10;
				// Random walk: cbrnch returns to 1 each step and grows by one per free neighbour,
				// so the walk stops at a dead end.
				while (cbrnch > 1)
				{
					cbrnch = 1;
					for (x = 1; x <= 4; x++)
					{
						switch (x)
						{
							// Direction codes are -1 for up, -3 for left, -4 for right and -2 for
							// down, stored with the neighbour's coordinates.
							case 1:
								if (this.cells[yyy - 1, xxx].ValueS == string.Empty)
								{
									l1[cbrnch].xx = xxx;
									l1[cbrnch].yy = yyy - 1;
									l1[cbrnch].xyd = -1;
									cbrnch = 1 + cbrnch;
								}
								break;
							case 2:
								if (this.cells[yyy, xxx - 1].ValueS == string.Empty)
								{
									l1[cbrnch].xx = xxx - 1;
									l1[cbrnch].yy = yyy;
									l1[cbrnch].xyd = -3;
									cbrnch = 1 + cbrnch;
								}
								break;
							case 3:
								if (this.cells[yyy, xxx + 1].ValueS == string.Empty)
								{
									l1[cbrnch].xx = xxx + 1;
									l1[cbrnch].yy = yyy;
									l1[cbrnch].xyd = -4;
									cbrnch = 1 + cbrnch;
								}
								break;
							case 4:
								if (this.cells[yyy + 1, xxx].ValueS == string.Empty)
								{
									l1[cbrnch].xx = xxx;
									l1[cbrnch].yy = yyy + 1;
									l1[cbrnch].xyd = -2;
									cbrnch = 1 + cbrnch;
								}
								break;
						}
					}
					
					// 'Pick New Trunk Or Path
					if (cbrnch > 1)
					{
						// With three free neighbours cbrnch is 4, so Next(3) + 1 picks slot 1, 2
						// or 3.
						x = n1.Next(cbrnch - 1) + 1;
						xxx = l1[x].xx;
						yyy = l1[x].yy;
						this.cells[yyy, xxx].ValueS = "t" + treecount.ToString().Trim() + "_" + tunnelcnt.ToString().Trim();	// 'Mark Cell As origin Point of Path
						cellss(yyy, xxx, "t" + treecount.ToString().Trim() + "_" + tunnelcnt.ToString().Trim());
						tunnelcnt = 1 + tunnelcnt;
						tzBranch = new L6();
						tzBranch.tx = xxx;
						tzBranch.ty = yyy;
						tzBranch.tz = -10;
						tzBranch.td = l1[x].xyd;
						l6.Add(tzBranch);
						// lastbranchcnt counts the start entry plus one per step, which matches
						// what this tunnel added to l6.
						lastbranchcnt = 1 + lastbranchcnt;
					}
				}
				
				tzz = new List<L7>();
				tcntend = 1;
				// After this sum, branchtotal - 1 equals l6.Count, so the scan below visits every
				// recorded cell.
				branchtotal += lastbranchcnt;
				// 'Test For Possible ending Points For OrignPath
				for (x = 1; x <= branchtotal - 1; x++)
				{
					L6 l = l6.ElementAt(x - 1);
					// Each free side of a recorded cell adds one candidate, l.tz keeps the last
					// side found, and L7.indx is 1-based.
					if (this.cells[l.ty - 1, l.tx].ValueS == string.Empty)
					{
						l.tz = -1;
						
						
						tzCell = new L7();
						tzCell.indx = x;
						tzCell.tz = -1;
						tzz.Add(tzCell);
						tcntend = 1 + tcntend;
						
					}
					if (this.cells[l.ty + 1, l.tx].ValueS == string.Empty)
					{
						l.tz = -2;
						
						
						tzCell = new L7();
						tzCell.indx = x;
						tzCell.tz = -2;
						tzz.Add(tzCell);
						tcntend = 1 + tcntend;
						
					}
					if (this.cells[l.ty, l.tx - 1].ValueS == string.Empty)
					{
						l.tz = -3;
						
						
						tzCell = new L7();
						tzCell.indx = x;
						tzCell.tz = -3;
						tzz.Add(tzCell);
						tcntend = 1 + tcntend;
						
					}
					if (this.cells[l.ty, l.tx + 1].ValueS == string.Empty)
					{
						l.tz = -4;


						tzCell = new L7();
						tzCell.indx = x;
						tzCell.tz = -4;
						tzz.Add(tzCell);
						tcntend = 1 + tcntend;
						
					}
				}



				lastBranch = 0;
				if (tcntend > 1)
				{
					// tcntend is one more than the candidate count, so Next(tcntend - 1) is a
					// valid 0-based tzz index.
					x = n1.Next(tcntend - 1);

					xxx = l6.ElementAt(tzz.ElementAt(x).indx - 1).tx;

					yyy = l6.ElementAt(tzz.ElementAt(x).indx - 1).ty;
					// The new start is the free neighbour on the chosen side, and lastBranch is
					// that side's code times ten for the next tunnel's start entry.
					switch (tzz.ElementAt(x).tz)
					{
					    case -1:
							yyy = yyy - 1;
							lastBranch = -10;
							break;
						case -2:
							yyy = yyy + 1;
							lastBranch = -20;
							break;
						case -3:
							xxx = xxx - 1;
							lastBranch = -30;
							break;
						case -4:
							xxx = xxx + 1;
							lastBranch = -40;
							break;
					}
					// "AA" makes the cell non-empty until the next pass relabels it as the new
					// tunnel's origin.
					this.cells[yyy, xxx].ValueS = "AA";
					cellss(yyy, xxx, "AA");
					
                    treecount = 1 + treecount;
				}
				
			}
			// buildtr reads l6, so it must run before the lists are released, and a later call to
			// tree on the same instance would meet these nulls.
			buildtr();


			// clear mem
			l1 = null;
			l2 = null;
			l3 = null;
			l4 = null;
			l5 = null;
			l6 = null;
			tzz = null;
			tzBranch = null;
			tzCell = null;
		}
		
		/// <summary>
		/// Converts the tunnel records into walls: an edge value of 1 is a wall and 0 is an
		/// opening, and each opening is written on both touching cells.
		/// </summary>
		public void buildtr()
		{
            l6.ForEach(delegate(L6 l)
            {

				// Only the unset value 2 is turned into a wall, so openings written earlier from a
				// neighbour's entry survive.
				if (cells[l.ty, l.tx].xlEdgeLeft == 2)
				{
					cells[l.ty, l.tx].xlEdgeLeft = 1;
				}
				if (cells[l.ty, l.tx].xlEdgeTop == 2)
				{
					cells[l.ty, l.tx].xlEdgeTop = 1;
				}
				if (cells[l.ty, l.tx].xlEdgeBottom == 2)
				{
					cells[l.ty, l.tx].xlEdgeBottom = 1;
				}
				if (cells[l.ty, l.tx].xlEdgeRight == 2)
				{
					cells[l.ty, l.tx].xlEdgeRight = 1;
				}
				// Integer division peels the code: -30 first matches nothing, then -3 opens the
				// right side, then 0 ends the loop, while a plain -3 opens at once.
				for (int n1 = l.td; (n1 != 0); n1 /= 10)
				{
					switch (n1)
					{
						// Code -1 means the walk moved up into this cell, so the opening faces the
						// cell below, where it came from.
						case -1:
							cells[l.ty, l.tx].xlEdgeBottom = 0;
							if (l.ty < yd)
							{
								cells[l.ty + 1, l.tx].xlEdgeTop = 0;
							}
							break;
						case -2:
							cells[l.ty, l.tx].xlEdgeTop = 0;
							if (l.ty > 1)
							{
								cells[l.ty - 1, l.tx].xlEdgeBottom = 0;
							}
							break;
						case -4:
							cells[l.ty, l.tx].xlEdgeLeft = 0;
							if (l.tx > 1)
							{
								cells[l.ty, l.tx - 1].xlEdgeRight = 0;
							}
							break;
						case -3:
							cells[l.ty, l.tx].xlEdgeRight = 0;
							if (l.tx < xd)
							{
								cells[l.ty, l.tx + 1].xlEdgeLeft = 0;
							}
							break;
					}
				}
				// The outer edge of a recorded cell is closed again, with bottom and right borders
				// stored as top and left edges of the border ring. For example, the first start's
				// -2 opens its top and this step resets it.
				if (l.ty == 1)
				{
					cells[l.ty, l.tx].xlEdgeTop = 1;
				}
				if (l.tx == 1)
				{
					cells[l.ty, l.tx].xlEdgeLeft = 1;
				}
				if (l.ty == yd)
				{
					cells[l.ty + 1, l.tx].xlEdgeTop = 1;
				}
				if (l.tx == xd)
				{
					cells[l.ty, l.tx + 1].xlEdgeLeft = 1;
				}
            });
            // Each rectangle is cleared of all edges, then walled on every side that is not on the
            // grid's outer boundary, on both its own cells and the neighbours outside.
            foreach (var eS in emptySpases)
            {
                for (int x = eS.Xmin; x <= eS.Xmax; x++)
                {
                    for (int y = eS.Ymin; y <= eS.Ymax; y++)
                    {
					    this.cells[y, x].xlEdgeTop = 0; 
					    this.cells[y, x].xlEdgeBottom = 0; 
					    this.cells[y, x].xlEdgeLeft = 0; 
					    this.cells[y, x].xlEdgeRight = 0; 
                    }
                }

                for (int x = eS.Xmin; x <= eS.Xmax; x++)
                {
                    for (int y = eS.Ymin; y <= eS.Ymax; y++)
                    {
                        if (x == eS.Xmin)
                        {
                            if (x > 1)
                            {
                                this.cells[y, x].xlEdgeLeft = 1;
                                if (x > 1)
                                {
                                    this.cells[y, x - 1].xlEdgeRight = 1;
                                }
                            }
                        }
                        if (x == eS.Xmax)
                        {
                            if (x < xd)
                            {
                                this.cells[y, x].xlEdgeRight = 1;
                                if (x < xd)
                                {
                                    this.cells[y, x + 1].xlEdgeLeft = 1;
                                }
                            }
                        }

                        if (y == eS.Ymin)
                        {
                            if (y > 1)
                            {
                                this.cells[y, x].xlEdgeTop = 1;

                                if (y > 1)
                                {
                                    this.cells[y - 1, x].xlEdgeBottom = 1;
                                }
                            }
                        }
                        if (y == eS.Ymax)
                        {
                            if (y < yd)
                            {
                                this.cells[y, x].xlEdgeBottom = 1;

                                if (y < yd)
                                {
                                    this.cells[y + 1, x].xlEdgeTop = 1;
                                }
                            }
                        }
                    }
                }
            }
        }
	}	
}
