using Xunit;

namespace Steamworks.Tests
{
	public class CallbackTests
	{
		private const int LowBatteryPowerId = 702;

		[Fact]
		public void SubscribedHandlersRunOncePerDeliveryThroughOneNativeRegistration()
		{
			int first = 0, second = 0;
			System.Action<LowBatteryPower_t> firstHandler = _ => first++;
			System.Action<LowBatteryPower_t> secondHandler = _ => second++;

			SteamCallbacks.LowBatteryPower_t.RegisterCallback(firstHandler);
			try
			{
				Assert.Equal(1, SteamClient.DeliverCallback<LowBatteryPower_t>(LowBatteryPowerId));
				Assert.Equal(1, first);

				SteamCallbacks.LowBatteryPower_t.RegisterCallback(secondHandler);
				try
				{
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
	}
}
