/*
 * Turns a command file into an event: Execute reads the file's bytes, deserializes them as XML
 * into a VsCommand, and raises OnSubscriptionChanged when the command is a subscription change.
 * Listeners run on a thread-pool thread, so they may run after Execute has returned.
 */
using System;
using System.IO;
using System.Threading;

using Torvarel.VpnShield.Common;
using Torvarel.VpnShield.Common.Models;
using Torvarel.VpnShield.Common.Utility;


namespace Torvarel.VpnShield.Tools.Services
{
  [VsService(typeof(ICommandService), typeof(CommandService))]
  public class CommandService : ICommandService
  {
    private CommandService()
    {
    }

    #region Implementation of ICommandService
    public event EventHandler<GenericEventArgs<VsCommand>> OnSubscriptionChanged;

    private void FireSubscriptionChanged(VsCommand data)
    {
      // The handler list is copied to a local so that a subscriber removed after the null check
      // cannot make the invocation fail.
      var subscriptionChanged = OnSubscriptionChanged;
      if (subscriptionChanged != null)
      {
        try
        {
          // The catch covers only the queuing; a handler that throws does so on the pool thread,
          // outside this method.
          ThreadPool.QueueUserWorkItem(state => subscriptionChanged(this, new GenericEventArgs<VsCommand>(data)));
        }
        catch (Exception ex)
        {
          VsLogger.Warning("CommandService.FireSubscriptionChanged: {0}", ex);
        }
      }
    }

    /// <summary>
    /// A missing, short or unparsable file, or any command type other than SubscriptionChanged, is
    /// ignored silently.
    /// </summary>
    public void Execute(string filePath)
    {
      VsCommand command;
      if (this.TryParseCommandFile(filePath, out command))
      {
        if (command.Type == VsCommandType.SubscriptionChanged)
        {
          this.FireSubscriptionChanged(command);
        }
      }
    }

    private bool TryParseCommandFile(string filePath, out VsCommand command)
    {
      command = null;
      if (File.Exists(filePath))
      {
        try
        {
          byte[] commandBuffer = null;
          using (var stream = File.OpenRead(filePath))
          {
            commandBuffer = new byte[stream.Length];
            stream.Read(commandBuffer, 0, commandBuffer.Length);
          }

          // Files of ten bytes or fewer are skipped without parsing, so command stays null and the
          // method returns false.
          if (commandBuffer != null && commandBuffer.Length > 10)
          {
            command = commandBuffer.FromXml<VsCommand>();
          }
        }
        catch (Exception ex)
        {
          VsLogger.Error("Error to parse vpn shield command: {0}", ex);
        }
      }

      return command != null;
    }
    #endregion
  }
}
