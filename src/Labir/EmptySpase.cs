/*
 * Describes a rectangular block of grid cells that Labirint keeps closed, with inclusive bounds
 * stored in four T properties. Xmin, Xmax, Ymin and Ymax read and write those bounds directly. The
 * U properties expose the same bounds with the axes swapped and shifted by one, and Normolize
 * clamps a list of blocks into the grid before use.
 */
using System.Collections.Generic;

namespace Labir
{
    public class EmptySpase
    {
        public EmptySpase() { }

        /// <summary>
        /// XminU is YminT minus one: setting XminU to 3 stores YminT = 4, and XmaxU, YminU and
        /// YmaxU follow the same swap and offset.
        /// </summary>
        public int XminU
        {
            get
            {
                return YminT - 1;
            }
            set
            {
                YminT = value + 1;
            }
        }
        public int XmaxU
        {
            get
            {
                return YmaxT - 1;
            }
            set
            {
                YmaxT = value + 1;
            }
        }
        public int YminU
        {
            get
            {
                return XminT - 1;
            }
            set
            {
                XminT = value + 1;
            }
        }
        public int YmaxU
        {
            get
            {
                return XmaxT - 1;
            }
            set
            {
                XmaxT = value + 1;
            }
        }
        public int XminT { get; set; }
        public int XmaxT { get; set; }
        public int YminT { get; set; }
        public int YmaxT { get; set; }

        public int Xmin
        {
            get
            {
                return XminT;
            }
            set
            {
                XminT = value;
            }
        }
        public int Xmax
        {
            get
            {
                return XmaxT;
            }
            set
            {
                XmaxT = value;
            }
        }
        public int Ymin
        {
            get
            {
                return YminT;
            }
            set
            {
                YminT = value;
            }
        }
        public int Ymax
        {
            get
            {
                return YmaxT;
            }
            set
            {
                YmaxT = value;
            }
        }

        /// <summary>
        /// Clamps each block to columns 0..xd and rows 0..yd so Labirint can index its (yd+2) by
        /// (xd+2) cell array, and a null list is ignored. A block whose min ends above its max is
        /// kept and simply covers no cells.
        /// </summary>
        public static void Normolize(List<EmptySpase> emptySpases, int xd, int yd)
        {
            if (emptySpases == null)
            {
                return;
            }

            foreach (var emptySpase in emptySpases)
            {
                if (emptySpase.Xmin < 0)
                {
                    emptySpase.Xmin = 0;
                }

                if (emptySpase.Ymin < 0)
                {
                    emptySpase.Ymin = 0;
                }

                if (emptySpase.Ymax > yd)
                {
                    emptySpase.Ymax = yd;
                }

                if (emptySpase.Xmax > xd)
                {
                    emptySpase.Xmax = xd;
                }
            }
        }
    }
}
