using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace visual
{
    /// <summary>
    /// Main window: reads the layers file and paints its layers in file order into one display,
    /// with room on its right for the legend.
    /// </summary>
    public class MainForm : Form
    {
        private Display display = new Display(10, 10, 400, 300);
        private PhisArea area;
        private List<Task> layers = new List<Task>();

        /// <summary>
        /// Reads a label line, then "xmin xmax ymin ymax"; then each line naming a layer kind is
        /// followed by that layer's own lines, and any other line is skipped.
        /// </summary>
        public MainForm(string path)
        {
            using (StreamReader sr = File.OpenText(path))
            {
                string line = sr.ReadLine();
                string[] bounds = sr.ReadLine().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                area = new PhisArea(Parser.Parse(bounds[0]), Parser.Parse(bounds[1]), Parser.Parse(bounds[2]), Parser.Parse(bounds[3]));
                while ((line = sr.ReadLine()) != null)
                {
                    line = line.Trim();
                    Task layer = null;
                    if (line == "Contour")
                    {
                        layer = new Contour();
                    }
                    else if (line == "Vector")
                    {
                        layer = new Vector();
                    }
                    else if (line == "Text")
                    {
                        layer = new Text();
                    }
                    if (layer != null)
                    {
                        layer.Load(sr);
                        layers.Add(layer);
                    }
                }
            }
            this.Text = "visual";
            this.ClientSize = new Size(display.getX() + display.getWidth() + 120, display.getY() + display.getHeight() + 10);
            this.Paint += new PaintEventHandler(paintLayers);
        }

        public void paintLayers(object sender, PaintEventArgs e)
        {
            for (int i = 0; i < layers.Count; i++)
            {
                layers[i].Paint(e.Graphics, display, area);
            }
        }
    }
}
