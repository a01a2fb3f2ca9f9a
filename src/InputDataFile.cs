/*
 * Holds a regular grid of values read from a text file and turns it into a bitmap by bilinear
 * interpolation. openFile parses a header with node counts, the x and y extents and a value range,
 * then fills the grid row by row and marks it loaded only when every node has a value. A calculate
 * overload maps each display pixel to a physical coordinate, finds the enclosing grid cell,
 * interpolates, colours the result through a Palette and stores the picture flipped vertically;
 * one overload also paints it. Until calculate has run, getImage returns null.
 */
using System;
using System.IO;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace visual
{
    public class InputDataFile
    {
        /// <summary>
        /// Set by openFile once exactly stepsX*stepsY values have been read; a shorter data section
        /// leaves it false.
        /// </summary>
        private bool loaded = false; 
        private int stepsX;
        private int stepsY;
        /// <summary>
        /// Physical extents: x1..x2 is spanned by the stepsX columns and y1..y2 by the stepsY rows,
        /// with the nodes evenly spaced.
        /// </summary>
        private double x1, x2, y1, y2;
        private double minValue, maxValue;
        /// <summary>
        /// Indexed [x, y], so the first index is the column, which runs fastest in the file.
        /// </summary>
        private double[,] values;
        /// <summary>
        /// One colour per display pixel, indexed from the display origin; filled by calculate
        /// before it is copied into outputImage.
        /// </summary>
        private Color[,] image;
        private Bitmap outputImage;
        /// <summary>
        /// Light grey given to pixels whose cell touches a masked node.
        /// </summary>
        private Color background = Color.FromArgb(200, 200, 200);
        private bool calculated = false;

        public InputDataFile(int stepsX, int stepsY)
        {
            this.stepsX = stepsX;
            this.stepsY = stepsY;
            this.values = (new double[stepsX, stepsY]);
        }

        /// <summary>
        /// The receiving instance is not used: the parsed grid comes back as a new object, or as an
        /// empty 0x0 one when the file has fewer than two lines. Exceptions from opening or parsing
        /// propagate to the caller.
        /// </summary>
        public InputDataFile openFile(string path)
        {
            using (StreamReader f = File.OpenText(path))
            {
                string line = "";
                // The first line is a header and is skipped.
                line = f.ReadLine();
                if ((line = f.ReadLine()) != null)
                {
                    line = line.Trim();
                    // Each pair is split at the first space and the remainder trimmed, so several
                    // spaces between fields are accepted.
                    string first_part = line.Substring(0, line.IndexOf(" "));
                    string second_part = line.Substring(line.IndexOf(" "));
                    second_part = second_part.Trim();

                    TypeConverter convert = new Int32Converter();
                    int x, y;

                    // Second line: the node counts, e.g. "11 5" gives an 11-column, 5-row grid.
                    x = (int)convert.ConvertFromString(first_part);

                    y = (int)convert.ConvertFrom(second_part);
                    InputDataFile file = new InputDataFile(x, y);


                    if ((line = f.ReadLine()) != null)
                    {
                        line = line.Trim();
                        first_part = line.Substring(0, line.IndexOf(" "));
                        second_part = line.Substring(line.IndexOf(" "));
                        second_part = second_part.Trim();

                        // The third, fourth and fifth lines give the x range, the y range and the
                        // value range; a missing line leaves those fields at zero.
                        double x1 = Parser.Parse(first_part);
                        double x2 = Parser.Parse(second_part);
                        file.setX1(x1);
                        file.setX2(x2);
                    }
                    if ((line = f.ReadLine()) != null)
                    {
                        line = line.Trim();
                        first_part = line.Substring(0, line.IndexOf(" "));
                        second_part = line.Substring(line.IndexOf(" "));
                        second_part = second_part.Trim();

                        double y1 = Parser.Parse(first_part);
                        double y2 = Parser.Parse(second_part);
                        file.setY1(y1);
                        file.setY2(y2);
                    }
                    if ((line = f.ReadLine()) != null)
                    {
                        line = line.Trim();
                        first_part = line.Substring(0, line.IndexOf(" "));
                        second_part = line.Substring(line.IndexOf(" "));
                        second_part = second_part.Trim();

                        double minValue = Parser.Parse(first_part);
                        double maxValue = Parser.Parse(second_part);
                        file.setMinValue(minValue);
                        file.setMaxValue(maxValue);
                    }
                    // i is the column and j the row. Each token after the header fills the next
                    // node, so for a 3x2 grid the tokens go to (0,0) (1,0) (2,0) (0,1) (1,1)
                    // (2,1), wherever the line breaks fall.
                    int i = 0; int j = 0;
                    while ((line = f.ReadLine()) != null)
                    {
                        while (line != null && line.Trim() != "")
                        {
                            line = line.Trim();

                            string token;
                            // The last token on a line has no trailing space, so it is taken whole
                            // and line is cleared to leave the inner loop.
                            if (line.IndexOf(" ") == -1)
                            {
                                token = line.Substring(0).Trim();
                                line = null;
                            }
                            else
                            {
                                token = line.Substring(0, line.IndexOf(" ")).Trim();
                                line = line.Substring(line.IndexOf(" "));
                                line = line.Trim();
                            }
                            double number = Parser.Parse(token);
                            file.setValueByIndexes(i, j, number);

                            i++;
                            if (i == file.getStepsX())
                            {
                                i = 0;
                                j++;
                            }
                            // After the last node, i wraps to 0 and j equals stepsY, which marks
                            // the grid complete; in the 3x2 example that happens on the sixth
                            // token.
                            if ((i == 0) && (j == file.getStepsY()))
                            {
                                file.setLoad(true);
                            }

                        }

                    }
                    return file;
                }

                return new InputDataFile(0, 0);
            }
        }
        public bool isCalculated()
        {
            return calculated;
        }
        public Bitmap getImage()
        {
            return outputImage;
        }
        public void setLoad(bool a)
        {
            this.loaded = a;
        }
        public bool isLoaded()
        {
            return this.loaded;
        }
        public void setX1(double x1)
        {
            this.x1 = x1;
        }
        public void setX2(double x2)
        {
            this.x2 = x2;
        }
        public void setY1(double y1)
        {
            this.y1 = y1;
        }
        public void setY2(double y2)
        {
            this.y2 = y2;
        }
        public void setMinValue(double minValue)
        {
            this.minValue = minValue;
        }
        public void setMaxValue(double maxValue)
        {
            this.maxValue = maxValue;
        }
        public double getX1()
        {
            return this.x1;
        }
        public double getX2(){
            return this.x2;
        }
        public double getY1(){
            return this.y1;
        }
        public double getY2()
        {
            return this.y2;
        }
        public double getMinValue(){
            return this.minValue;
        }
        public double getMaxValue(){
            return this.maxValue;
        }
        public void setValueByIndexes(int x,int y,double val){
            this.values[x,y]=val;
        }
        public double getValueByIndexes(int x,int y){

            return this.values[x, y];
        }
        public int getStepsX()
        {
            return stepsX;
        }
        public int getStepsY()
        {
            return stepsY;
        }

        /// <summary>
        /// Rasterizes the grid into outputImage, sized to the display. Each cell uses nodes i and
        /// i+1, so the grid needs at least two nodes per axis.
        /// </summary>
        public void calculate(Palette palette,Display display)
        {
            int displayX=display.getX();
            int displayY=display.getY();
            int displayWidth=display.getWidth();
            int displayHeight = display.getHeight();
            double current_x, current_y;
            int start_x, start_y;
            double x_left, x_right;
            double y_down, y_up;
            int i;

            this.image = new Color[displayWidth,displayHeight];
            for (int y = displayY; y < displayY + displayHeight; y++)
            {

                
                for (int x = displayX; x < displayX + displayWidth; x++)
                {
                    
                    // Pixel offsets map linearly onto the physical range: with width 200, x1 0 and
                    // x2 10, the pixel 50 past displayX lands at 2.5. The last pixel stays one
                    // pixel's width short of x2.
                    current_x = (x - displayX) * (x2 - x1) / displayWidth + x1;
                    current_y = (y - displayY) * (y2 - y1) / displayHeight + y1;



                    // Node spacing; 11 columns over 0..10 give a step of 1.
                    double step = (x2 - x1) / (this.stepsX - 1);
                    x_right = x_left = 0;
                    start_x = start_y = 0;
                    i = 0; 
                    // Scans cells left to right for the first one whose end nodes bracket
                    // current_x, meaning their differences from it have opposite signs or one is
                    // zero. The point 2.5 falls in cell 2, between 2 and 3.
                    while (i < this.stepsX - 1)
                    {
                        x_left = x1 + i * step;
                        x_right = x1 + (i + 1) * step;
                        if (((x_left - current_x) * (x_right - current_x)) <= 0)
                        {
                            start_x = i;
                            break;
                        }
                        else
                        {
                            i++;
                        }
                    }

                    // The same search on the y axis gives the row cell and its lower and upper
                    // node coordinates.
                    step = (y2 - y1) / (this.stepsY - 1);
                    y_down = y_up = 0;
                    i = 0;
                    while (i < this.stepsY - 1)
                    {
                        y_down = y1 + i * step;
                        y_up = y1 + (i + 1) * step;
                        if (((y_down - current_y) * (y_up - current_y)) <= 0)
                        {
                            start_y = i;
                            break;
                        }
                        else
                        {
                            i++;
                        }
                    }
                    
                    double f00 = values[start_x, start_y];
                    double f01 = values[start_x, start_y+1];
                    
                    double f10 = values[start_x+1, start_y];
                    double f11 = values[start_x+1, start_y+1];
                    // Bilinear interpolation, first along y in the left and right node columns,
                    // then along x between those two results. With corners f00 0, f01 10, f10 20
                    // and f11 30 and the point halfway in both axes, yv1 is 5, yv2 is 25 and the
                    // value is 15.
                    double yv1 = f00 + ((f01 - f00) / (y_up - y_down) * (current_y - y_down));

                    double yv2 = f10 + ((f11 - f10) / (y_up - y_down) * (current_y - y_down));

                    double value = yv1 + ((yv2 - yv1) / (x_right - x_left) * (current_x - x_left));

                    Color colour = palette.getColor(value);
                    image[x - displayX, y - displayY] = colour;
                    // A cell with any corner below -900 is painted background instead of its
                    // interpolated colour.
                    if ((values[start_x, start_y] < -900) || (values[start_x, start_y+1] < -900) || (values[start_x+1,start_y]<-900) || (values[start_x+1,start_y+1]<-900))
                    {
                        image[x-displayX, y-displayY] = background   ;
                    }
                    // Set after the first pixel, so a display of zero width or height leaves the
                    // grid uncalculated.
                    calculated = true ;
                }
            }

            this.outputImage = new Bitmap(displayWidth, displayHeight);
            
                for (int y = 0; y < displayHeight; y++)
                {
                    for (int x = 0; x < displayWidth; x++)
                    {
                        // Row y goes to bitmap row displayHeight-y-1, so y1 ends up at the bottom
                        // edge of the picture.
                        outputImage.SetPixel(x, displayHeight-y-1, image[x, y]);
                    }
                }
        }
        /// <summary>
        /// Same rasterization as the two-argument overload, except that it masks cells differently
        /// and then draws the bitmap into e.Graphics over the display rectangle.
        /// </summary>
        public void calculate(PaintEventArgs e, Palette palette, Display display)
        {
            
            int displayX = display.getX();
            int displayY = display.getY();
            int displayWidth = display.getWidth();
            int displayHeight = display.getHeight();
            double current_x, current_y;
            int start_x, start_y;
            double x_left, x_right;
            double y_down, y_up;
            double step;
            int i;
            x_left = x_right = y_down = y_up = 0;
            this.image = new Color[displayWidth, displayHeight];
            for (int y = displayY; y < displayY + displayHeight; y++)
            {


                for (int x = displayX; x < displayX + displayWidth; x++)
                {

                    current_x = (x - displayX) * (x2 - x1) / displayWidth + x1;
                    current_y = (y - displayY) * (y2 - y1) / displayHeight + y1;


                    


                    step = (x2 - x1) / (this.stepsX - 1);
                    x_left = x_right = 0;
                    start_x = start_y = 0;

                    i = 0;
                    // Here the cell scan ends once a cell's right node reaches x2, rather than
                    // after a fixed number of cells.
                    while (x_right < x2)
                    {
                        x_left = x1 + i * step;
                        x_right = x1 + (i + 1) * step;
                        if (((x_left - current_x) * (x_right - current_x)) <= 0)
                        {
                            start_x = i;
                            break;
                        }
                        else
                        {
                            i++;
                        }
                    }

                    step = (y2 - y1) / (this.stepsY - 1);
                    y_down = y_up = 0;
                    i = 0;
                    while (y_up < y2)
                    {
                        y_down = y1 + i * step;
                        y_up = y1 + (i + 1) * step;
                        if (((y_down - current_y) * (y_up - current_y)) <= 0)
                        {
                            start_y = i;
                            break;
                        }
                        else
                        {
                            i++;
                        }
                    }
                    double yv1 = values[start_x, start_y] + ((values[start_x, start_y+1] - values[start_x,start_y]) / (y_up - y_down) * (current_y - y_down));
                    double yv2 = values[start_x + 1, start_y] + ((values[start_x + 1, start_y + 1] - values[start_x + 1, start_y]) / (y_up - y_down) * (current_y - y_down));

                    double value = yv1 + (yv2 - yv1) / (x_right - x_left) * (current_x - x_left);

                    Color colour = palette.getColor(value);
                    image[x - displayX, y - displayY] = colour;
                    // The mask threshold here is the minimum value from the fifth header line,
                    // compared with at-or-below, instead of the fixed -900.
                    if ((values[start_x, start_y] <= this.getMinValue()) || (values[start_x, start_y + 1] <= this.getMinValue()) || (values[start_x + 1, start_y] <= this.getMinValue()) || (values[start_x + 1, start_y + 1] <= this.getMinValue()))
                    {
                        image[x - displayX, y - displayY] = background;
                    }
                    calculated = true;
                }
            }

            this.outputImage = new Bitmap(displayWidth, displayHeight);

            for (int y = 0; y < displayHeight; y++)
            {
                for (int x = 0; x < displayWidth; x++)
                {
                    outputImage.SetPixel(x, displayHeight - y - 1, image[x, y]);
                }
            }
            // Stretches the bitmap onto the display rectangle in the paint event's graphics.
            e.Graphics.DrawImage(outputImage, displayX, displayY, displayWidth, displayHeight);
            
            
        }
        public void drawImage()
        {
            Bitmap newImage = new Bitmap(@"C:\Documents and Settings\User\Рабочий стол\Работа\image.bmp", true);
            for (int i=0;i<=10;i++)
                newImage.SetPixel(i, 0, Color.FromArgb(200, 0, 0));
             
        }
    }
}
