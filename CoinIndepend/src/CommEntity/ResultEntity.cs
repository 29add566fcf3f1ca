/*
 * A shared result of chain calls: Program reads state, message and hash after sends, and
 * decimalValue for balances.
 */
using System.Numerics;

namespace MileRia.CommEntity
{
    public class ResultEntity
    {
        public int state { get; set; }
        public string message { get; set; }
        public string hash { get; set; }
        public decimal decimalValue { get; set; }
        public decimal decimalValue1 { get; set; }
        public BigInteger bigValue { get; set; }
    }
}
