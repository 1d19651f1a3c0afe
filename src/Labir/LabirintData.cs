/*
 * Data records used by Labirint: the cell, the walk candidate, the tunnel entry and the branch
 * candidate, plus small coordinate records.
 */
using UnityEngine;

namespace Labir
{
    /// <summary>
    /// Edge values start at 2 (undecided), and buildtr turns them into 1 for a wall or 0 for an
    /// opening. ValueS is "x" for blocked, "" for free, "tN_K" for tunnel cells, or briefly "AA".
    /// </summary>
    public class Ccells
    {
        public Ccells() {
            xlEdgeLeft = 2;
            xlEdgeTop = 2;
            xlEdgeBottom = 2;
            xlEdgeRight = 2;
        }
        public string ValueS { get; set; }
        public int ValueN { get; set; }
        public int xlEdgeLeft { get; set; }
        public int xlEdgeTop { get; set; }
        public int xlEdgeBottom { get; set; }
        public int xlEdgeRight { get; set; }
    }
    public class L1
    {
        public L1() { }
        public int xx { get; set; }
        public int yy { get; set; }
        public int xyd { get; set; }
    }
    public class L2
    {
        public L2() { }
        public int x { get; set; }
        public int y { get; set; }
    }
    public class L3
    {
        public L3() { }
        public int x_ { get; set; }
        public int y_ { get; set; }
        public int z_ { get; set; }
    }
    public class L4
    {
        public L4() { }
        public int xx_ { get; set; }
        public int yy_ { get; set; }
        public int zz_ { get; set; }
    }
    public class L5
    {
        public L5() { }
        public int st_ { get; set; }
        public int en_ { get; set; }
        public int fl_ { get; set; }
    }
    /// <summary>
    /// One carved cell: tx and ty give its position, td is the entry code buildtr decodes, and tz
    /// is -10 or the last free side found.
    /// </summary>
    public class L6
    {
        public L6() { }
        public int tx { get; set; }
        public int ty { get; set; }
        public int tz { get; set; }
        public int td { get; set; }
    }
    /// <summary>
    /// A branch candidate, where indx is a 1-based index into l6 and tz is the free side.
    /// </summary>
    public class L7
    {
        public L7() { }
        public int indx { get; set; }
        public int tz { get; set; }
    }
}
