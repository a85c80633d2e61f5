/*
 * Tracks the processing state of one entry by id, with a lock object that callers share when
 * reading or changing its active flag and type.
 */
using System;

namespace Torvarel.VpnShield.Common.Tools
{
    public class ProcessingEntry
    {
        #region Fields

        private readonly object _locker = new object();

        #endregion


        #region Constructors

        public ProcessingEntry(Guid id)
        {
            Id = id;
        }

        #endregion


        #region Public Properties

        /// <summary>
        /// The class never locks this itself; callers must hold it around UpdateState and related
        /// reads.
        /// </summary>
        public object SyncRootObject
        {
            get { return _locker; }
        }

        public bool Active { get; private set; }
        public Guid Id { get; private set; }
        public ProcessingEntryType Type { get; private set; }

        #endregion


        #region Public Methods

        public void UpdateState(bool active, ProcessingEntryType type)
        {
            Active = active;
            Type = type;
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        /// <summary>
        /// Equality and the hash code use only Id, so two instances with different state compare
        /// equal and collapse into one key in hash sets.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as ProcessingEntry;
            return other != null && other.Id == Id;
        }

        #endregion
    }
}
