using System;
using System.Threading;
using Torvarel.VpnShield.Common;
using Torvarel.VpnShield.Common.Entries;
using Torvarel.VpnShield.Common.Models;
using Torvarel.VpnShield.Common.Tools;

namespace Torvarel.VpnShield.Tools.Services
{
    [VsService(typeof(IDataManagerService), typeof(DataManagerService))]
    public partial class DataManagerService : IDataManagerService
    {
        private IDataService _svcData;
        private ISettingsService _svcSettings;


        private IDataService Data
        {
            get
            {
                return this._svcData ?? (this._svcData = VsServicesLocator.GetService<IDataService>());
            }
        }

        private ISettingsService Settings
        {
            get
            {
                return this._svcSettings ?? (this._svcSettings = VsServicesLocator.GetService<ISettingsService>());
            }
        }


        private DataManagerService()
        {
            this.ProcessingEntries = new ProcessingEntries();
        }


        void IDataManagerService.RegisterService()
        {
            this.CreateDefaultEntryIfNeeded();
        }

        void IDataManagerService.UnregisterService()
        {
        }


        public event EventHandler<WorkActionEventArgs> OnBeginWorkAction;

        private void FireBeginWorkAction(WorkActionType actionType, Guid entryId)
        {
            if (OnBeginWorkAction == null)
            {
                return;
            }

            try
            {
                ThreadPool.QueueUserWorkItem(state => OnBeginWorkAction(this, new WorkActionEventArgs(actionType, entryId)));
            }
            catch (Exception e)
            {
                VsLogger.Warning("DataManagerService.FireBeginWorkAction: {0}", e);
            }
        }


        public event EventHandler<WorkActionEventArgs> OnEndWorkAction;

        private void FireEndWorkAction(WorkActionType actionType, Guid entryId)
        {
            if (OnEndWorkAction == null)
            {
                return;
            }

            try
            {
                ThreadPool.QueueUserWorkItem(state => OnEndWorkAction(this, new WorkActionEventArgs(actionType, entryId)));
            }
            catch (Exception e)
            {
                VsLogger.Warning("DataManagerService.FireEndWorkAction: {0}", e);
            }
        }


        public ProcessingEntries ProcessingEntries
        {
            get;
            private set;
        }


        public void CreateDefaultEntryIfNeeded()
        {
            VpnEntry entry;
            this.TryCreateEntry(Data.OptimalServer, out entry);
        }

        public void DeleteDefaultEntries()
        {
            var ids = this.Settings.GetDefinedVpnIds();
            if (ids.Length <= 0)
            {
                return;
            }

            foreach (var id in ids)
            {
                this.TryDeleteEntry(id);
            }

            this.Data.ResetEntries();
        }
    }
}
