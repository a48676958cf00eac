/*
 * Exercises the SteamCallbacks wrappers against steam_api. Each test registers handlers or call
 * results, has SteamClient deliver or complete through the native exports, and checks both the
 * handler counts and how many native objects each delivery reached. Wrapper state is process-wide,
 * so every test unregisters what it registered in finally blocks, which leaves the next test with
 * no native registration. RegisteredFlag reads a wrapper's private _callbackBase by reflection to
 * see the registered bit that the native side writes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using Xunit;

namespace Steamworks.Tests
{
	public class CallbackTests
	{
		/// <summary>
		/// These are the ids WrapperIdTests expects for IPCountry_t, LowBatteryPower_t and
		/// SteamShutdown_t. With a wrong id here, deliveries would reach no object and return 0.
		/// </summary>
		private const int IPCountryId = 701;
		private const int LowBatteryPowerId = 702;
		private const int SteamShutdownId = 704;

		[Fact]
		public void SubscribedHandlersRunOncePerDeliveryThroughOneNativeRegistration()
		{
			int first = 0, second = 0;
			Action<LowBatteryPower_t> firstHandler = _ => first++;
			Action<LowBatteryPower_t> secondHandler = _ => second++;

			SteamCallbacks.LowBatteryPower_t.RegisterCallback(firstHandler);
			try
			{
				// The return value is the number of native objects the delivery reached, so 1
				// means the single registered wrapper object.
				Assert.Equal(1, SteamClient.DeliverCallback<LowBatteryPower_t>(LowBatteryPowerId));
				Assert.Equal(1, first);

				SteamCallbacks.LowBatteryPower_t.RegisterCallback(secondHandler);
				try
				{
					// Still 1 with two handlers, because the second subscription adds no native
					// registration. One delivery runs both handlers once each, which takes first
					// from 1 to 2.
					Assert.Equal(1, SteamClient.DeliverCallback<LowBatteryPower_t>(LowBatteryPowerId));
					Assert.Equal(2, first);
					Assert.Equal(1, second);
				}
				finally
				{
					SteamCallbacks.LowBatteryPower_t.UnregisterCallback(secondHandler);
				}
			}
			finally
			{
				SteamCallbacks.LowBatteryPower_t.UnregisterCallback(firstHandler);
			}
		}

		[Fact]
		public void UnsubscribingReleasesTheNativeRegistrationWithTheLastHandler()
		{
			int first = 0, second = 0;
			Action<SteamShutdown_t> firstHandler = _ => first++;
			Action<SteamShutdown_t> secondHandler = _ => second++;
			SteamCallbacks.SteamShutdown_t.RegisterCallback(firstHandler);
			SteamCallbacks.SteamShutdown_t.RegisterCallback(secondHandler);

			// Dropping one of two handlers keeps the registration, so the delivery still reaches
			// one object and only secondHandler runs.
			SteamCallbacks.SteamShutdown_t.UnregisterCallback(firstHandler);
			Assert.Equal(1, SteamClient.DeliverCallback<SteamShutdown_t>(SteamShutdownId));
			Assert.Equal(0, first);
			Assert.Equal(1, second);
			Assert.Equal(CCallbackBase.k_ECallbackFlagsRegistered, RegisteredFlag(typeof(SteamCallbacks.SteamShutdown_t)));

			// Removing the last handler unregisters natively: the flag bit clears and the delivery
			// reaches nothing, so second stays at 1.
			SteamCallbacks.SteamShutdown_t.UnregisterCallback(secondHandler);
			Assert.Equal(0, RegisteredFlag(typeof(SteamCallbacks.SteamShutdown_t)));
			Assert.Equal(0, SteamClient.DeliverCallback<SteamShutdown_t>(SteamShutdownId));
			Assert.Equal(1, second);

			// Unregistering a handler that is already gone throws a plain Exception with exactly
			// this message.
			var error = Assert.Throws<Exception>(() => SteamCallbacks.SteamShutdown_t.UnregisterCallback(secondHandler));
			Assert.Equal("callback is already unregistered", error.Message);

			// Subscribing after a full release must register again, which sets the flag and makes
			// the delivery reach one object.
			SteamCallbacks.SteamShutdown_t.RegisterCallback(firstHandler);
			try
			{
				Assert.Equal(CCallbackBase.k_ECallbackFlagsRegistered, RegisteredFlag(typeof(SteamCallbacks.SteamShutdown_t)));
				Assert.Equal(1, SteamClient.DeliverCallback<SteamShutdown_t>(SteamShutdownId));
				Assert.Equal(1, first);
			}
			finally
			{
				SteamCallbacks.SteamShutdown_t.UnregisterCallback(firstHandler);
			}
		}

		[Fact]
		public void CallResultReachesTheActionOfItsHandleOnce()
		{
			var results = new List<bool>();
			Action<NumberOfCurrentPlayers_t, bool> action = (_, ioFailure) => results.Add(ioFailure);
			SteamAPICall_t handle = SteamClient.Handle(0x1001);

			SteamCallbacks.NumberOfCurrentPlayers_t.RegisterCallResult(action, handle);
			try
			{
				// Completing a different handle, 0x1002 instead of 0x1001, reaches no object and
				// runs nothing.
				Assert.Equal(0, SteamClient.CompleteCallResult<NumberOfCurrentPlayers_t>(0x1002, false));
				Assert.Empty(results);
				// A second registration for a handle that is still pending throws an
				// ArgumentException or a subclass of it.
				Assert.ThrowsAny<ArgumentException>(() => SteamCallbacks.NumberOfCurrentPlayers_t.RegisterCallResult(action, handle));

				// The matching completion runs the action once and passes the I/O failure flag
				// through as true.
				Assert.Equal(1, SteamClient.CompleteCallResult<NumberOfCurrentPlayers_t>(handle.m_SteamAPICall, true));
				Assert.Equal(new[] { true }, results);
				// A call result fires only once: completing the same handle again reaches nothing,
				// and the handle can then be registered again.
				Assert.Equal(0, SteamClient.CompleteCallResult<NumberOfCurrentPlayers_t>(handle.m_SteamAPICall, true));

				SteamCallbacks.NumberOfCurrentPlayers_t.RegisterCallResult(action, handle);
				Assert.Equal(1, SteamClient.CompleteCallResult<NumberOfCurrentPlayers_t>(handle.m_SteamAPICall, false));
				Assert.Equal(new[] { true, false }, results);
			}
			finally
			{
				SteamCallbacks.NumberOfCurrentPlayers_t.UnregisterCallResult(handle);
			}
		}

		[Fact]
		public void CancelledCallResultReachesNothing()
		{
			int calls = 0;
			SteamAPICall_t handle = SteamClient.Handle(0x2001);
			// Unregistering before the completion arrives must leave nothing for the native side
			// to reach.
			SteamCallbacks.NumberOfCurrentPlayers_t.RegisterCallResult((_, _) => calls++, handle);

			SteamCallbacks.NumberOfCurrentPlayers_t.UnregisterCallResult(handle);
			Assert.Equal(0, SteamClient.CompleteCallResult<NumberOfCurrentPlayers_t>(handle.m_SteamAPICall, false));
			Assert.Equal(0, calls);

			// A second unregister of the same handle must not throw, unlike a double unregister of
			// a callback handler.
			SteamCallbacks.NumberOfCurrentPlayers_t.UnregisterCallResult(handle);
		}

		[Fact]
		public void ThrowingHandlersAreReportedAndNeverReachNativeCode()
		{
			// Console.Error is captured because the test expects handler exceptions to be reported
			// there, where CallbackDispatcher.ExceptionHandler writes. The original writer is
			// restored in finally.
			TextWriter standardError = Console.Error;
			var reported = new StringWriter();
			Console.SetError(reported);
			Action<IPCountry_t> handler = _ => throw new InvalidOperationException("handler failed");
			SteamAPICall_t handle = SteamClient.Handle(0x3001);
			try
			{
				SteamCallbacks.IPCountry_t.RegisterCallback(handler);
				try
				{
					// The throwing handler still counts as one object reached, and the call
					// returns normally with no exception coming back out.
					Assert.Equal(1, SteamClient.DeliverCallback<IPCountry_t>(IPCountryId));
				}
				finally
				{
					SteamCallbacks.IPCountry_t.UnregisterCallback(handler);
				}
				Assert.Contains("handler failed", reported.ToString());

				// A throwing call-result action behaves the same way: it reaches one object and
				// its message appears in the captured stream.
				SteamCallbacks.NumberOfCurrentPlayers_t.RegisterCallResult((_, _) => throw new InvalidOperationException("call result failed"), handle);
				Assert.Equal(1, SteamClient.CompleteCallResult<NumberOfCurrentPlayers_t>(handle.m_SteamAPICall, false));
				Assert.Contains("call result failed", reported.ToString());
				// The action threw, so its handle stays pending.
				Assert.ThrowsAny<ArgumentException>(() => SteamCallbacks.NumberOfCurrentPlayers_t.RegisterCallResult((_, _) => { }, handle));
			}
			finally
			{
				// This unregister clears the handle that the throwing action left pending.
				SteamCallbacks.NumberOfCurrentPlayers_t.UnregisterCallResult(handle);
				Console.SetError(standardError);
			}
		}

		[Fact]
		public void DeliveryOfAnotherPayloadSizeIsNotPassedToTheHandler()
		{
			int calls = 0;
			Action<LowBatteryPower_t> handler = _ => calls++;
			SteamCallbacks.LowBatteryPower_t.RegisterCallback(handler);
			try
			{
				// LowBatteryPower_t has no fields, so Marshal.SizeOf gives 1 and this call
				// delivers 2 bytes. The mismatched size reports 0 objects reached and the handler
				// does not run.
				Assert.Equal(0, SteamClient.DeliverCallback(LowBatteryPowerId, Marshal.SizeOf<LowBatteryPower_t>() + 1));
				Assert.Equal(0, calls);
				Assert.Equal(1, SteamClient.DeliverCallback(LowBatteryPowerId, Marshal.SizeOf<LowBatteryPower_t>()));
				Assert.Equal(1, calls);
			}
			finally
			{
				SteamCallbacks.LowBatteryPower_t.UnregisterCallback(handler);
			}
		}

		private static int RegisteredFlag(Type wrapper)
		{
			// Reads the wrapper's private static _callbackBase. Masking with
			// k_ECallbackFlagsRegistered (0x01) keeps only the registered bit, so the result is 0
			// or 1.
			var callbackBase = (CCallbackBase)wrapper.GetField("_callbackBase", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
			return callbackBase.m_nCallbackFlags & CCallbackBase.k_ECallbackFlagsRegistered;
		}
	}
}
