/*
 * Draws a field of line segments from two grids, one giving magnitude and one giving direction in
 * degrees, both opened by Load. Paint walks the magnitude grid's nodes, skips those at or below
 * anis_min, and draws a segment centred on each remaining node whose length scales with the
 * magnitude. The angle grid is read with the magnitude grid's indexes, so both need the same node
 * counts.
 */
using System;
using System.Drawing;
using System.IO;

namespace visual
{
    public class Vector : Task
    {
        private string anis_path;
        private string angle_path;
        private double anis_max;
        private double anis_min;
        private double vector_max;
        private System.Drawing.Color vector_color = Color.Green;

        private InputDataFile anis ;
        private InputDataFile angle ;

        public void Paint(System.Drawing.Graphics g, Display d, PhisArea a)
        {

            for (int y = 0; y < anis.getStepsY(); y++)
            {
                for (int x = 0; x < anis.getStepsX(); x++)
                {
                    if (anis.getValueByIndexes(x, y) > anis_min)
                    {
                        // Nodes are spaced by integer division of the display size by the node
                        // count: width 400 and 20 columns give 20 pixels, so column 3 sits 60
                        // pixels right of the display origin.
                        int vect_x = d.getX() + (d.getWidth() / anis.getStepsX()) * x;
                        int vect_y = d.getY() + (d.getHeight() / anis.getStepsY()) * y;
                        double length = 0;
                        // A value equal to anis_max gets length vector_max: with vector_max 20 and
                        // anis_max 10, a value of 5 gives 10 pixels.
                        length = vector_max * (anis.getValueByIndexes(x, y) / anis_max);
                        double x1 = 0;
                        double y1 = 0;
                        double temp_angle;
                        temp_angle = angle.getValueByIndexes(x, y);
                        // Degrees to radians; because screen y grows downward, positive angles
                        // turn clockwise on screen.
                        temp_angle = (Math.PI * temp_angle) / 180;
                        x1 = Math.Cos(temp_angle) * length;
                        y1 = Math.Sin(temp_angle) * length;

                        // Half the vector goes on each side, which keeps the segment centred on
                        // the node.
                        double vect_x1 = vect_x - x1 / 2;
                        double vect_y1 = vect_y - y1 / 2 ;

                        double vect_x2 = vect_x + x1/2 ;
                        double vect_y2 = vect_y  + y1/2 ;
                        g.DrawLine(
                                new Pen(new SolidBrush(this.vector_color)),
                                 (float)vect_x1,
                                 (float)vect_y1,
                                 (float)vect_x2,
                                 (float)vect_y2);
                    }

                }
            }
            
        }

        /// <summary>
        /// Reads label and value lines in turn: the magnitude grid path, the angle grid path,
        /// anis_max, anis_min, vector_max and "r g b", then one more line. Both grids are then
        /// opened with their paths as given, and their read errors propagate.
        /// </summary>
        public void Load(StreamReader sr)
        {
            string t = sr.ReadLine();
            anis_path = sr.ReadLine().Trim();
            t = sr.ReadLine();
            angle_path = sr.ReadLine().Trim();
            t = sr.ReadLine();
            t = sr.ReadLine().Trim();
            anis_max = Parser.Parse(t);
            t = sr.ReadLine().Trim();
            t = sr.ReadLine().Trim();
            anis_min = Parser.Parse(t);
            t = sr.ReadLine().Trim();
            t = sr.ReadLine().Trim();
            vector_max = Parser.Parse(t);
            t = sr.ReadLine().Trim();
            t = sr.ReadLine().Trim();
            string r;
            string g;
            string b;
            r = t.Substring(0, t.IndexOf(" "));
            t = t.Substring(t.IndexOf(" ")).Trim();
            g = t.Substring(0, t.IndexOf(" "));
            t = t.Substring(t.IndexOf(" ")).Trim();
            b = t;
            vector_color = Color.FromArgb(int.Parse(r), int.Parse(g), int.Parse(b));
            t = sr.ReadLine();

            anis = new InputDataFile(0, 0);
            anis = anis.openFile(anis_path);

            angle = new InputDataFile(0, 0);
            angle = angle.openFile(angle_path);

        }
    }
}
