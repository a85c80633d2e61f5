/*
 * Defines serializable command messages. A VsCommand carries a type and a list of key/value
 * parameters, filled through Add.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Torvarel.VpnShield.Common.Models
{
    [DataContract]
    public class VsCommandParameter
    {
        #region Constructors

        /// <summary>
        /// Private, so outside code must use the constructor that takes a key.
        /// </summary>
        private VsCommandParameter() { }
        public VsCommandParameter(string key, string value)
        {
            // Only the key is checked; the value is stored as given and may be null or empty.
            if (StringExt.IsNotValid(key))
                throw new ArgumentException("key");

            Key = key;
            Value = value;
        }

        #endregion


        #region Public Properties

        [DataMember]
        public string Key { get; set; }
        [DataMember]
        public string Value { get; set; }

        #endregion
    }

    [DataContract]
    public class VsCommand
    {
        #region Public Properties

        [DataMember]
        public VsCommandType Type { get; set; }
        [DataMember]
        public List<VsCommandParameter> Params { get; set; }

        #endregion


        #region Public Methods

        public void Add(string key, string value)
        {
            // Params may still be null after construction or deserialization, so the list is
            // created on the first Add.
            if (Params == null)
                Params = new List<VsCommandParameter>();

            Params.Add(new VsCommandParameter(key, value));
        }

        #endregion
    }
}
