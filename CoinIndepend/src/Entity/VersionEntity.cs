/*
 * Holds one version record as five string fields. The fields carry DataMember under DataContract,
 * so a data contract serializer reads and writes the private fields directly, and the public
 * properties only wrap them.
 */
using System;
using System.Runtime.Serialization;

namespace CoinIndepend.Entity
{
    [Serializable]
    [DataContract]
    public class VersionEntity
    {
        [DataMember]
        private string code;
        [DataMember]
        private string version;
        [DataMember]
        private string url;
        /// <summary>
        /// Kept as a string rather than a bool, so no value is checked or converted here.
        /// </summary>
        [DataMember]
        private string isMust;
        [DataMember]
        private string type;

        public string Code { get => code; set => code = value; }
        public string Version { get => version; set => version = value; }
        public string Url { get => url; set => url = value; }
        public string IsMust { get => isMust; set => isMust = value; }
        public string Type { get => type; set => type = value; }
    }
}
