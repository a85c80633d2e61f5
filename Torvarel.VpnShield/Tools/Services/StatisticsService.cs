using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

using Torvarel.VpnShield.Common;
using Torvarel.VpnShield.Common.Entries;
using Torvarel.VpnShield.Common.Models;
using Torvarel.VpnShield.Common.Utility;


namespace Torvarel.VpnShield.Tools.Services
{
  [VsService(typeof(IStatisticsService), typeof(StatisticsService))]
  public class StatisticsService : IStatisticsService
  {
    /// <summary>
    /// A cap on records kept in memory and on disk; TrySave drops the oldest ones above it.
    /// </summary>
    private const int MaxStatisticsCount = 100;

    private static ISettingsService _svcSettings;
    /// <summary>
    /// Static, so every instance shares one lock on the file; a different object, _statistics,
    /// guards the list.
    /// </summary>
    private static object _ioLocker = new object();


    private List<Statistics> _statistics = null;
    

    private StatisticsService()
    {
      _statistics = new List<Statistics>(capacity: MaxStatisticsCount);
    }

    
    /// <summary>
    /// The finalizer clears the list; after that any call that touches _statistics would fail with
    /// a null reference.
    /// </summary>
    ~StatisticsService()
    {
      (this as IStatisticsService).UnregisterService();
    }


    #region Helper Properties
    private string StatisticsFile
    {
      // The file name is fixed, giving "VPN Shield.statistics" in the storage directory.
      get { return Path.Combine(VsApplication.StorageDir, string.Format(CultureInfo.InvariantCulture, "{0}.statistics", "VPN Shield")); }
    }

    private static ISettingsService Settings
    {
      get { return _svcSettings ?? (_svcSettings = VsServicesLocator.GetService<ISettingsService>()); }
    }
    #endregion


    #region Implementation of IStatisticsService
    void IStatisticsService.RegisterService()
    {
      this.TryLoad();
    }

    void IStatisticsService.UnregisterService()
    {
      _statistics = null;
    }


    public void AddFail(Exception exception, VpnEntry entry)
    {
      // The begin and end dates are read a moment apart, so they may differ slightly.
      var item = new Statistics
      {
        //// always use last vpn shield version that will execute this plugin.
        AppVersion = VsApplication.Version.ToString(),
        Event      = "VPN_CONNECT_FAILED",
        //// the user login, usually e-mail
        User       = Settings.AccLogin,
        //// the begin date as ISO 8601 compatible
        BeginDate  = DateTime.UtcNow.ToIso8601(),
        //// the ending date as ISO 8601 compatible
        EndDate    = DateTime.UtcNow.ToIso8601(),
        Info       = new StatisticsInfo
        {
          //// config, device, other or 3pg
          Reason        = "other",
          //// two-letter ISO 3166-1 alpha-2.
          VpnCountry    = RegionInfo.CurrentRegion.TwoLetterISORegionName,
          //// user vpn name or default name.
          VpnName       = entry.Name,
          //// the vpn server address
          VpnServer     = entry.Address,
          //// l2tp or pptp
          VpnStrategy   = entry.Strategy.ToString(),
          //// user or default only.
          VpnType       = entry.IsCustomVpn() ? 0 : 1,
          //// error information
          ErrorMessage    = exception.Message,
          ErrorStackTrace = exception.ToString()
        }
      };
      lock (_statistics)
      {
        _statistics.Add(item);
      }

      this.TrySave();
    }

    public void BeginConnect(VpnEntry entry)
    {
      var item = new Statistics
      {
        //// always use last vpn shield version that will execute this plugin.
        AppVersion = VsApplication.Version.ToString(),
        Event      = "VPN_CONNECTION",
        //// the user login, usually e-mail
        User       = Settings.AccLogin,
        //// the begin date as ISO 8601 compatible
        BeginDate  = DateTime.UtcNow.ToIso8601(),
        Info       = new StatisticsInfo
        {
          // config, device, other or 3pg
          Reason        = "config",
          // two-letter ISO 3166-1 alpha-2.
          VpnCountry    = RegionInfo.CurrentRegion.TwoLetterISORegionName,
          // user vpn name or default name.
          VpnName       = entry.ToString(),
          // the vpn server address
          VpnServer     = entry.Address,
          // l2tp or pptp
          VpnStrategy   = entry.Strategy.ToString(),
          // user or default only.
          VpnType       = entry.IsCustomVpn() ? 0 : 1,
        }
      };
      lock (_statistics)
      {
        _statistics.Add(item);
      }

      this.TrySave();
    }

    public void EndConnect(VpnEntry entry)
    {
      // The lookup picks the newest record with this name, even one already closed or a failure.
      var lastElement = default(Statistics);
      lock (_statistics)
      {
        lastElement = _statistics.LastOrDefault(item => item.Info.VpnName == entry.ToString());
      }
      if (lastElement == null)
      {
        // With no matching connect record, a disconnect-only record with no begin date is added.
        lastElement = new Statistics
        {
          //// always use last vpn shield version that will execute this plugin.
          AppVersion = VsApplication.Version.ToString(),
          Event      = "VPN_DISCONNECTED",
          //// the user login, usually e-mail
          User       = Settings.AccLogin,
          //// the ending date as ISO 8601 compatible
          EndDate    = DateTime.UtcNow.ToIso8601(),
          Info       = new StatisticsInfo
          {
            //// config, device, other or 3pg
            Reason          = "config",
            //// two-letter ISO 3166-1 alpha-2.
            VpnCountry      = RegionInfo.CurrentRegion.TwoLetterISORegionName,
            //// user vpn name or default name.
            VpnName         = entry.ToString(),
            //// the vpn server address
            VpnServer       = entry.Address,
            //// l2tp or pptp
            VpnStrategy     = entry.Strategy.ToString(),
            //// user or default only.
            VpnType         = entry.IsCustomVpn() ? 0 : 1
          }
        };
        lock (_statistics)
        {
          _statistics.Add(lastElement);
        }
      }
      else
      {
        // The matched record is changed in place, so a later disconnect for the same name
        // overwrites its end date again.
        lastElement.Event   = "VPN_CONNECTED/VPN_DISCONNECTED";
        lastElement.EndDate = DateTime.UtcNow.ToIso8601();
      }

      this.TrySave();
    }

    public Statistics[] GetStatistics()
    {
      // Returns a shallow copy: the array is new but shares its record objects with the list.
      lock (_statistics)
      {
        return _statistics.ToArray();
      }
    }
    #endregion


    #region Helper methods
    private void TryLoad()
    {
      try
      {
        lock (_ioLocker)
        {
          if (File.Exists(this.StatisticsFile))
          {
            var statisticsJson = default(string);

            using (var stream = File.OpenRead(this.StatisticsFile))
            using (var reader = new StreamReader(stream, Encoding.UTF8))
            {
              statisticsJson = reader.ReadToEnd();
            }

            // An empty file adds nothing; loaded records are appended after any already in memory.
            if (statisticsJson.IsValid())
            {
              var statisticsItems = statisticsJson.FromJson<Statistics[]>();

              lock (_statistics)
              {
                //// Since list items might be updated and accessed simultaneously,
                _statistics.AddRange(statisticsItems);
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        VsLogger.Error("Load statistics failed: {0}", ex);
      }
    }

    private void TrySave()
    {
      try
      {
        lock (_ioLocker)
        {
          //// delete existing statistics file.
          if (!Directory.Exists(VsApplication.StorageDir))
          {
            Directory.CreateDirectory(VsApplication.StorageDir);
          }
          // The file is deleted before it is rewritten, so a failure in between leaves no file at
          // all.
          if (File.Exists(this.StatisticsFile))
          {
            File.Delete(this.StatisticsFile);
          }

          var statisticsJson = default(string);
          lock (_statistics)
          {
            //// shrink list capacity, limit capacity.
            while (_statistics.Count > MaxStatisticsCount)
            {
              _statistics.RemoveAt(0);
            }

            //// create new statistics file
            statisticsJson = _statistics.ToArray().ToJson();
          }
          using (var stream = File.Open(this.StatisticsFile, FileMode.Create))
          {
            //// save as UTF8 string
            var buffer = Encoding.UTF8.GetBytes(statisticsJson);
            stream.Write(buffer, 0, buffer.Length);
          }
        }
      }
      catch (Exception ex)
      {
        VsLogger.Error("Save statistics failed: {0}", ex);
      }
    }
    #endregion
  }
}
