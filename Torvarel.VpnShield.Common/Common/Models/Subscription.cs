using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Torvarel.VpnShield.Common.Utility;

namespace Torvarel.VpnShield.Common.Models
{
	/// <summary>
	/// The account's subscription as the account server sends it: the purchased products, the
	/// profile with the VPN servers and a message for the user.
	/// </summary>
	public class Subscription : IResponseData
	{
		public Product[] Products { get; set; }
		public Profile Profile { get; set; }
		public MessageData Message { get; set; }

		public Profile GetProfile()
		{
			return Profile;
		}

		/// <summary>
		/// The product that runs longest, or null without products.
		/// </summary>
		public Product GetProduct()
		{
			return Products == null ? null : Products.Where(item => item != null).OrderByDescending(item => item.ExpirationDate).FirstOrDefault();
		}

		/// <summary>
		/// Without a product the subscription counts as expired.
		/// </summary>
		public bool IsExpired()
		{
			var product = GetProduct();
			return product == null || product.ExpirationDate <= DateTime.UtcNow;
		}

		public string GetHash()
		{
			using (var sha = SHA256.Create())
			{
				return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(this.ToJson())));
			}
		}

		public bool IsValid()
		{
			return GetProduct() != null && Profile != null && Profile.Servers != null && Profile.Servers.Length > 0;
		}
	}
}
