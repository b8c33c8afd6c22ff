namespace NetworkFrame
{
    // A market item.
    public class DynItem
    {
    }
}
