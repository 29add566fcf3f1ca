namespace MileRia.CommEntity
{
    public class ChainEntity
    {
        /// <summary>
        /// The full node, as "scheme://host:port".
        /// </summary>
        public string Url { get; set; }

        /// <summary>
        /// The solidity node, as "scheme://host:port".
        /// </summary>
        public string Remark { get; set; }
    }
}
