/*
 * Adder.add ignores both arguments and returns a freshly constructed Curves.
 */
namespace visual
{
    public class Adder
    {
        public Adder()
        {
        }
        public Curves add(Curves c, PhisArea a)
        {
            return new Curves();
        }
    }
}
