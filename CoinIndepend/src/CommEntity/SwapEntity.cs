namespace MileRia.CommEntity
{
    public class SwapEntity
    {
        /// <summary>
        /// The token addresses of the swap, in the order they are swapped.
        /// </summary>
        public string[] Path { get; set; }
        public decimal AmountIn { get; set; }
        public int State { get; set; }
    }
}
