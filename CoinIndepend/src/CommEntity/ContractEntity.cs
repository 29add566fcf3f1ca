/*
 * Carries one token contract: its address, plus the name, symbol, decimals and text total supply
 * that GetContractInfo fills.
 */
namespace MileRia.CommEntity
{
    public class ContractEntity
    {
        public string Address { get; set; }
        public string Name { get; set; }
        public string Symbol { get; set; }
        public int UnitDecimal { get; set; }
        public string TotalSupply { get; set; }
        public int State { get; set; }
    }
}
