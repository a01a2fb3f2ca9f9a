/*
 * Immutable screen rectangle: the origin and size in pixels are fixed by the constructor and read
 * through getters by the painting and rasterizing code.
 */
namespace visual
{
    public class Display
    {
        private int x;
        private int y;
        private int width;
        private int height;
        public Display(int x, int y, int width, int height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
        public int getX(){
            return this.x;
        }
        public int getY()
        {
            return this.y;
        }
        public int getWidth()
        {
            return this.width;
        }
        public int getHeight()
        {
            return this.height;
        }
    }
}
