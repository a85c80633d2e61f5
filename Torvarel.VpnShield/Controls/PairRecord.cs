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
		/// Records with equal Values match whatever their Display text; a record without a Value
		/// matches only itself.
		/// </summary>
		public override bool Equals(object obj)
		{
			var other = obj as PairRecord;
			return other != null && (Value == null ? ReferenceEquals(this, other) : Value.Equals(other.Value));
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
