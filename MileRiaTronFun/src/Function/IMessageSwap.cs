/*
 * Declares an empty internal class with no members or attributes.
 */
namespace MileRia.TronFun.Function;

internal class IMessageSwap {
}
