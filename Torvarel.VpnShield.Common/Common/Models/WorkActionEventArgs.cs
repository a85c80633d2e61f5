/*
 * Event data naming a work action type and the id of the entry it concerns; both are set in the
 * constructor but stay publicly settable.
 */
using System;

namespace Torvarel.VpnShield.Common.Models
{
    /// <summary>
    /// WorkActionEventArgs
    /// </summary>
    public class WorkActionEventArgs : EventArgs
    {
        public WorkActionEventArgs(WorkActionType type, Guid entryId)
        {
            Type = type;
            EntryId = entryId;
        }

        #region Public Properties

        public WorkActionType Type { get; set; }
        public Guid EntryId { get; set; }

        #endregion

    }
}
