using System.Globalization;

namespace Torvarel.VpnShield.Controls
{
	internal class PairRecord
	{
		public PairRecord(object value, string display)
		{
			Value = value;
			Display = display;
		}

		public object Value { get; set; }
		public string Display { get; set; }

		/// <summary>
		/// Equality compares hash codes, so records with equal Values match whatever their Display
		/// text.
		/// </summary>
		public override bool Equals(object obj)
		{
			return obj != null && obj.GetHashCode() == GetHashCode();
		}

		public override int GetHashCode()
		{
			// With a null Value the hash falls back to this object's own.
			if (Value == null)
				return base.GetHashCode();

			return Value.GetHashCode();
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "{0} ({1})", Display, Value);
		}
	}
}
