namespace visual
{
    /// <summary>
    /// Result of Adder.add; it holds nothing yet.
    /// </summary>
    public class Curves
    {
    }
}
