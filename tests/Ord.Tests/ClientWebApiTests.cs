using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Ord.Client.Common;
using Ord.Common;
using UnityEngine;
using Xunit;

namespace Ord.Tests
{
	/// <summary>
	/// The shop's web API client against addresses on this machine, and the store purchase that only
	/// a paying store lets through.
	/// </summary>
	public class ClientWebApiTests
	{
		/// <summary>
		/// A web server on this machine that answers every request with one status, counting them.
		/// </summary>
		sealed class LocalServer : IDisposable
		{
			readonly HttpListener m_cListener = new HttpListener();
			public readonly string Url = Domain(FreePort());
			public int Requests;

			public LocalServer(int status)
			{
				m_cListener.Prefixes.Add(Url);
				m_cListener.Start();
				new Thread(() =>
				{
					try
					{
						while (true)
						{
							HttpListenerContext ctx = m_cListener.GetContext();
							Interlocked.Increment(ref Requests);
							ctx.Response.StatusCode = status;
							ctx.Response.Close();
						}
					}
					catch (Exception) { }
				}) { IsBackground = true }.Start();
			}

			public void Dispose() { m_cListener.Close(); }
		}

		static int FreePort()
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return port;
		}

		static string Domain(int port) { return "http://127.0.0.1:" + port + "/"; }

		/// <summary>
		/// The web API object, its requests going to sDomain.
		/// </summary>
		static CWebAPIAccess WebApi(string sDomain)
		{
			ClientScene.Reset();
			CWebAPIAccess.s_psReleaseDomain[(int)eKpiRegion.EN] = sDomain;
			return ClientScene.Make<CWebAPIAccess>(w => w.ChangeAPIEn());
		}

		/// <summary>
		/// Runs frames while the request is out (the reply comes over the network in real time).
		/// </summary>
		static bool Wait(Func<bool> done)
		{
			for (int i = 0; i < 1000 && !done(); i++)
			{
				FrameLoop.Step();
				Thread.Sleep(5);
			}
			return done();
		}

		[Fact]
		public void PurchaseWithNothingListeningFailsWithApiError()
		{
			CWebAPIAccess api = WebApi(Domain(FreePort()));
			CWebAPIAccess.ePURCHASERESULT? result = null;

			api.PurchaseItem(1, r => result = r, 1);
			Assert.True(api.bConnecting);
			Assert.True(Wait(() => result != null));
			Assert.Equal(CWebAPIAccess.ePURCHASERESULT.APIERROR, result);
			Assert.False(api.bConnecting);
			Assert.True(api.m_bError);
			Assert.Equal(CWebAPIAccess.eWEBAPIRESULT.ERROR, api.m_eErrorType);
		}

		/// <summary>
		/// The title reads a 503 from the shop as maintenance, any other failure as an account error.
		/// </summary>
		[Fact]
		public void UnavailableServerMeansMaintenance()
		{
			using (var server = new LocalServer(503))
			{
				CWebAPIAccess api = WebApi(server.Url);
				api.GameTitleDisplayFlow();
				Assert.True(Wait(() => !api.bConnecting));
				Assert.True(api.m_bError);
				Assert.Equal(CWebAPIAccess.eWEBAPIRESULT.MAINTENANCE, api.m_eErrorType);
				Assert.Equal(503, api.m_StatusCode);
			}
		}

		/// <summary>
		/// The store stand-in never starts, so no GP purchase reaches the server or is credited.
		/// </summary>
		[Fact]
		public void GodPowerPurchaseStaysUnpaid()
		{
			using (var server = new LocalServer(200))
			{
				CWebAPIAccess api = WebApi(server.Url);
				ClientScene.Make<CInAppPurchaseing>();
				bool? storeReady = null, credited = null;

				api.RequestProductGPList(b => storeReady = b);
				Assert.True(ClientScene.RunUntil(() => storeReady != null));
				Assert.False(storeReady);

				api.PurchaseGP("gp100", b => credited = b);
				Assert.True(ClientScene.RunUntil(() => credited != null));
				Assert.False(credited);
				Assert.False(CInAppPurchaseing.Instance.m_bPurchaseSuccess);
				Assert.Equal(0, server.Requests);
				Assert.Equal(0, api.m_iPossessionGodPower);
			}
		}
	}
}
