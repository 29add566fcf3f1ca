/*
 * Declares an empty public class that has no members or behavior.
 */
namespace CoinIndepend
{
    public class Placeholder
    {
    }
}
