namespace MileRia.CommEntity
{
    public class AccountEntity
    {
        public string Address { get; set; }
        public string PrivateKey { get; set; }
        public string Mnemonics { get; set; }

        /// <summary>
        /// The key that signing reads. Nothing in this library encodes a key, so it is the
        /// PrivateKey as stored.
        /// </summary>
        public string PrivateKeyDecode => PrivateKey;
    }
}
