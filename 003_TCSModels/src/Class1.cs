namespace TCS.Models
{
    /// <summary>
    /// Empty class with no members; nothing refers to it.
    /// </summary>
    public class Class1
    {
    }
}
