namespace visual
{
    /// <summary>
    /// Physical bounds of the map, in the units of the layers.
    /// </summary>
    public class PhisArea
    {
        private double xmin;
        private double xmax;
        private double ymin;
        private double ymax;
        /// <summary>
        /// Arguments come as the two x bounds, then the two y bounds, not as corners. They are
        /// stored as given and never changed afterwards.
        /// </summary>
        public PhisArea(double xmin, double xmax, double ymin, double ymax)
        {
            this.xmin = xmin;
            this.xmax = xmax;
            this.ymin = ymin;
            this.ymax = ymax;
        }
        public double getXMin()
        {
            return this.xmin;
        }
        public double getXMax()
        {
            return this.xmax;
        }
        public double getYMin()
        {
            return this.ymin;
        }
        public double getYMax()
        {
            return this.ymax;
        }
    }
}
