/*
 * Placeholder class in the TonFun namespace with only an empty constructor.
 */
namespace MileRia.TonFun;

public class PlaceholderClass
{
    public PlaceholderClass() { }
}
