using System;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace Torvarel.VpnShield.Common.Utility
{
    /// <summary>
    /// XML (XmlSerializer and data contracts) and JSON conversions.
    /// </summary>
    public static class VsSerializer
    {
        /// <summary>
        /// Mixed into the protection of encrypted content, so only this product reads it back.
        /// </summary>
        private static readonly byte[] Entropy = Encoding.UTF8.GetBytes(VsApplication.ProductLongName);

        public static T FromXml<T>(string content)
        {
            using (var reader = new StringReader(content))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }

        public static string ToXml(object source)
        {
            using (var writer = new StringWriter(CultureInfo.InvariantCulture))
            {
                new XmlSerializer(source.GetType()).Serialize(writer, source);
                return writer.ToString();
            }
        }

        /// <summary>
        /// Reads a data contract object from its XML bytes.
        /// </summary>
        public static T FromXml<T>(this byte[] content)
        {
            using (var stream = new MemoryStream(content))
            {
                return (T)new DataContractSerializer(typeof(T)).ReadObject(stream);
            }
        }

        public static T FromJson<T>(this string content)
        {
            return JsonConvert.DeserializeObject<T>(content);
        }

        public static string ToJson(this object source)
        {
            return JsonConvert.SerializeObject(source);
        }

        /// <summary>
        /// JSON protected for the current user, as base64 text.
        /// </summary>
        public static string ToJsonEncrypt(this object source)
        {
            var data = Encoding.UTF8.GetBytes(source.ToJson());
            return Convert.ToBase64String(ProtectedData.Protect(data, Entropy, DataProtectionScope.CurrentUser));
        }

        public static T FromJsonDecrypt<T>(string content)
        {
            var data = ProtectedData.Unprotect(Convert.FromBase64String(content), Entropy, DataProtectionScope.CurrentUser);
            return Encoding.UTF8.GetString(data).FromJson<T>();
        }
    }
}
