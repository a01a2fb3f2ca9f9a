namespace visual
{
    /// <summary>
    /// Linear map of physical coordinates into the display rectangle; y grows upward, so ymin is
    /// at the bottom of the display.
    /// </summary>
    public class Mapper
    {
        private double xmin;
        private double xmax;
        private double ymin;
        private double ymax;
        private Display display;
        public Mapper(double xmin, double xmax, double ymin, double ymax, Display display)
        {
            this.xmin = xmin;
            this.xmax = xmax;
            this.ymin = ymin;
            this.ymax = ymax;
            this.display = display;
        }
        public void phys_screen(double px, double py, ref int x, ref int y)
        {
            x = display.getX() + (int)((px - xmin) / (xmax - xmin) * display.getWidth());
            y = display.getY() + display.getHeight() - (int)((py - ymin) / (ymax - ymin) * display.getHeight());
        }
    }
}
