using System;
using System.Collections.Generic;
using System.IO;
using SqlRace;
using Xunit;

namespace FunctionTests
{
    public class FunctionTests
    {
        private static Dictionary<string, double[]> Run()
        {
            var manager = new FunctionManager();
            manager.Load(Path.Combine(AppContext.BaseDirectory, "DotNetFunctionTests.dll"));
            // Rows 2 and 3 each leave one input blank, which marks them NoData.
            return manager.Run(new[]
            {
                "timestamp,nEngine:FIA,vCar:Chassis",
                "1,10000,100",
                "2,,200",
                "3,12000,"
            });
        }

        [Fact]
        public void TestFunction1DividesEngineSpeedByCarSpeed()
        {
            // Row 1: 10000 / 100 = 100.
            Assert.Equal(new[] { 100, double.NaN, double.NaN }, Run()["Test1:Functions"]);
        }

        [Fact]
        public void TestFunction2MultipliesCarSpeedByTwoAndThree()
        {
            var outputs = Run();
            // Row 2 keeps vCar, so only row 3 yields NaN.
            Assert.Equal(new[] { 200, 400, double.NaN }, outputs["Test2:Functions"]);
            Assert.Equal(new[] { 300, 600, double.NaN }, outputs["Test3:Functions"]);
        }
    }
}
