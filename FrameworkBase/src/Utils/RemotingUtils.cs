/*
 * Builds an IPC remoting channel named from the server and client port numbers, with binary
 * formatters on both the client and server sides.
 */
using System.Collections;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using FrameworkBase.Log;

namespace FrameworkBase.Utils
{
	/// <summary>
	/// Utilities class for remoting / Ipc channels
	/// </summary>
	public static class RemotingUtils
	{
		/// <summary>
		/// Returns a configured Ipc channel
		/// </summary>
		public static IChannel ChannelGet(int aPortIDServer, int aPortIDClient, string aPortName)
		{
            Tracer.Write(System.Diagnostics.TraceLevel.Info, "RemotingUtils.ChannelGet" , "aPortIDServer=" + aPortIDServer +", aPortIDClient=" + aPortIDClient + "; aPortName" + aPortName);

			IDictionary channelProperties = new Hashtable();
			// Full filter level, set here and on the server provider, lets the server deserialize
			// every type rather than only the low-level set.
			channelProperties["typeFilterLevel"] = "Full";

			channelProperties["name"] = "ipc" + aPortIDServer;
			// Example: aPortName "App", server 5 and client 7 give the channel name "ipc5" and the
			// port name "App5:7".
			channelProperties["portName"] = aPortName + aPortIDServer + ":" + aPortIDClient;
			channelProperties["authorizedGroup"] = FrameworkBaseDefs.REMOTING_AUTHORIZED_GROUP;
			// The named pipe is not opened for exclusive use.
			channelProperties["exclusiveAddressUse"] = false;
		
			BinaryServerFormatterSinkProvider serverProvider = new BinaryServerFormatterSinkProvider();
			serverProvider.TypeFilterLevel = System.Runtime.Serialization.Formatters.TypeFilterLevel.Full;
			return new IpcChannel(channelProperties, new BinaryClientFormatterSinkProvider(), serverProvider);
		}
	}
}
