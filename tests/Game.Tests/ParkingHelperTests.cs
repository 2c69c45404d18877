using Mellefen.Unity;
using Sdks.Parking;
using Xunit;

namespace Game.Tests
{
    public class ParkingHelperTests : EngineTest
    {
        [Fact]
        public void UpdateParsesThePluginsParkingAndEmptyTextLeavesFieldsNull()
        {
            MellefenHelper.Instance.StartService();

            PluginHelper.DetectedParking = "52.37,4.89,12.5,3600";
            MellefenHelper.ParkingData data = MellefenHelper.Instance.GetParkingUpdate();
            Assert.Equal(("52.37", "4.89", "12.5", "3600"), (data.latitude, data.longitude, data.accuracy, data.duration));

            PluginHelper.DetectedParking = null;
            data = MellefenHelper.Instance.GetParkingUpdate();
            Assert.Null(data.latitude);
            Assert.Null(data.duration);
            Assert.Contains(errors, e => e.Contains("Parking data is Empty"));
        }

        [Fact]
        public void FakeParkingStandsAtTheDevicesLocation()
        {
            MellefenHelper.Instance.StartService();
            Sdks.Android.UnityPlayer.currentActivity.latitude = 19.07;
            Sdks.Android.UnityPlayer.currentActivity.longitude = 72.87;

            MellefenHelper.ParkingData data = MellefenHelper.Instance.GetFakeParking();

            Assert.Equal("19.07", data.latitude);
            Assert.Equal("72.87", data.longitude);
            Assert.NotNull(data.duration);
        }
    }
}
