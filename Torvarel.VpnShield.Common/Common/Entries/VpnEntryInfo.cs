/*
 * Wraps a VpnEntry in a read-only snapshot of its id, name and strategy. Create returns a fresh
 * snapshot for a valid entry and one shared empty instance otherwise.
 */
using System;

namespace Torvarel.VpnShield.Common.Entries
{
    public class VpnEntryInfo
    {
        #region Private Fields

        /// <summary>
        /// Single shared empty instance, created on the first Create call with an invalid entry and
        /// reused afterwards; its Id stays Guid.Empty.
        /// </summary>
        private static VpnEntryInfo _empty;

        #endregion


        #region Constructors

        private VpnEntryInfo() { }
        private VpnEntryInfo(VpnEntry entry)
        {
            Id = entry.Id;
            Name = entry.Name;
            Strategy = entry.Strategy;
        }

        #endregion


        #region Public Properties

        public Guid Id { get; private set; }
        public string Name { get; private set; }
        public VpnStrategy Strategy { get; private set; }

        #endregion


        #region Public Methods

        public bool IsEmpty()
        {
            // Only the Id decides emptiness, so the name and strategy play no part.
            return Id == Guid.Empty;
        }

        public override string ToString()
        {
            if (IsEmpty())
                return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} - {1} [{1}]", Guid.Empty,
                    Strings.Unknown);

            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} - {1} [{2}]", Id, Name, Strategy);
        }

        #endregion


        #region Public Static Methods

        /// <summary>
        /// The entry defaults to null; whenever VpnEntryExt.IsNotValid flags it, the cached empty
        /// instance comes back instead of a new copy.
        /// </summary>
        public static VpnEntryInfo Create(VpnEntry entry = null)
        {
            if (VpnEntryExt.IsNotValid(entry))
                return _empty ?? (_empty = new VpnEntryInfo());

            return new VpnEntryInfo(entry);
        }

        #endregion
    }
}
