/*
 * Runs the stub web service as a separate mono process for each test and drives it through the
 * client's proxy. The constructor picks a free loopback port and starts the server with that port
 * and a state file in a fresh temporary folder. It then polls until the service answers, and
 * Dispose stops the process and removes the folder. The tests cover registering users, finding a
 * user by email, relaying one message and refusing a licence code.
 */
extern alias stub;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Solnotec.AccompliceService;
using Xunit;

namespace Tests.AccompliceService
{
	/// <summary>Starts the web service stand-in on a free local port and calls it through the client's proxy.</summary>
	public class AccompliceServiceTests : IDisposable
	{
		readonly string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
		readonly Process server;
		readonly Solnotec.AccompliceService.AccompliceService proxy = new Solnotec.AccompliceService.AccompliceService();

		public AccompliceServiceTests()
		{
			// Binding to port 0 lets the system assign a free port; the listener is stopped so the
			// server can bind that same number.
			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			int port = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
			Directory.CreateDirectory(dir);
			string exe = typeof(stub::AccompliceServer.UserService).Assembly.Location;
			server = Process.Start(new ProcessStartInfo("mono", string.Format("\"{0}\" {1} \"{2}\"", exe, port, Path.Combine(dir, "state.xml"))) { UseShellExecute = false });
			proxy.Url = string.Format("http://127.0.0.1:{0}/AccompliceService/UserService.asmx", port);
			// The server needs time to start, and a WebException means it is not listening yet.
			// This retries every 100 ms and rethrows on the 101st failure, about ten seconds in.
			for (int i = 0; ; i++)
			{
				try { if (proxy.IsAcceptingUserConnections()) break; }
				catch (WebException) { if (i == 100) throw; Thread.Sleep(100); }
			}
		}

		public void Dispose()
		{
			server.Kill();
			// Waiting for the exit before deleting makes the process let go of the state file in
			// the folder.
			server.WaitForExit();
			Directory.Delete(dir, true);
		}

		/// <summary>
		/// Throws if no entry has this name, so a missing field fails the test.
		/// </summary>
		static object Get(NameValue[] values, string name) { return values.First(v => v.name == name).val; }

		[Fact]
		public void TwoUsersFindEachOtherAndRelayAMessage()
		{
			string ann = Guid.NewGuid().ToString("N"), bob = Guid.NewGuid().ToString("N");
			ReturnValues reply = proxy.RegisterUser3("ta", ann, new[] { "ann@mail.test" }, new[] { "" }, "Ann", "A", "ann", "1.0", "");
			Assert.Equal(ReturnCode.OK, reply.returnCode);
			Assert.Equal(new Guid(ann), Get(reply.nameValues, "UserId"));
			Assert.Equal(3, Get(reply.nameValues, "RegistrationStatus"));
			Assert.Equal("ann@mail.test", Get(reply.nameValues, "email0"));
			Assert.Equal(true, Get(reply.nameValues, "state0"));
			proxy.RegisterUser3("tb", bob, new[] { "bob@mail.test" }, new[] { "" }, "Bob", "B", "bob", "1.0", "");

			NameValue[] found;
			proxy.FindUserByEmail2("ta", ann, "bob@mail.test", false, null, null, null, out found);
			Assert.Equal(bob, Get(found, "Id"));
			// The address is looked up in a different letter case than it was registered with.
			proxy.FindUserByEmail2("tb", bob, "ANN@mail.test", false, null, null, null, out found);
			Assert.Equal(ann, Get(found, "Id"));

			string message = "<syncList messageType=\"Content\" from=\"" + ann + "\" to=\"" + bob + "\" />";
			Assert.Equal(ReturnCode.OK, proxy.ClientOutboundMessage1("ta", ann, bob, message).returnCode);
			int count;
			proxy.GetNMessages1("tb", bob, out count);
			Assert.Equal(1, count);
			string[] messages, names;
			proxy.GetAllInboundMessages1("tb", bob, out messages, out names);
			Assert.Equal(new[] { message }, messages);
			// Confirming with the name from GetAllInboundMessages1 removes the message, so the
			// count drops back to 0.
			proxy.ConfirmMessageReception1("tb", bob, names[0]);
			proxy.GetNMessages1("tb", bob, out count);
			Assert.Equal(0, count);
		}

		[Fact]
		public void LicenceCodeIsRefused()
		{
			string ann = Guid.NewGuid().ToString("N");
			proxy.RegisterUser3("ta", ann, new[] { "ann@mail.test" }, new[] { "" }, "Ann", "A", "ann", "1.0", "");
			ReturnValues reply = proxy.RedeemVolumeLicense("ta", ann, "GR0123456789");
			Assert.NotNull(Get(reply.nameValues, "VolumeLicenseProblem"));
		}
	}
}
