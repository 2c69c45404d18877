/*
 * Checks that a parking update splits the plugin's detected text into four fields, and that
 * missing text leaves the fields null and logs an error.
 */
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
            // The service is started before any update is asked for.
            MellefenHelper.Instance.StartService();

            PluginHelper.DetectedParking = "52.37,4.89,12.5,3600";
            MellefenHelper.ParkingData data = MellefenHelper.Instance.GetParkingUpdate();
            // The comma-separated parts map in order to latitude, longitude, accuracy and
            // duration, and are kept as strings.
            Assert.Equal(("52.37", "4.89", "12.5", "3600"), (data.latitude, data.longitude, data.accuracy, data.duration));

            PluginHelper.DetectedParking = null;
            data = MellefenHelper.Instance.GetParkingUpdate();
            Assert.Null(data.latitude);
            Assert.Null(data.duration);
            Assert.Contains(errors, e => e.Contains("Parking data is Empty"));
        }
    }
}
