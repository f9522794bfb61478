/*
 * Defines a MEF-exported .NET function that derives two output parameters from one input, doubling
 * and tripling it at each sample. Initialize registers one input and two outputs, points the
 * implementation at this instance and builds the definition. Execute later finds the input and
 * output arrays by identifier key rather than by position. It fills both outputs in a single pass
 * and writes NaN to both wherever the input status is NoData.
 */
using System;
using System.ComponentModel.Composition;
using MAT.OCS.Core;
using MESL.SqlRace.Domain.Functions;
using MESL.SqlRace.Domain.Functions.DotNet;
using MESL.SqlRace.Enumerators;
using MESL.SqlRace.Functions.Interfaces.Enums;

namespace DotNetFunctionTests
{
    [Serializable]
    [Export(typeof(IDotNetFunction))]
    public class TestFunction2 : IDotNetFunction, IFunction
    {
        public void Execute(IExecutionContext executionContext)
        {
            // The key strings here must match the input identifier and the output Name and
            // ApplicationName values set in Initialize. Renaming one side without the other breaks
            // the lookup.
            var vCar = executionContext.FunctionInput.InputParameterIndexes["vCar:Chassis"];
            var vCarRawData = executionContext.FunctionInput.Values[vCar];
            var test2 = executionContext.FunctionOutput.OutputParameterIndexes["Test2:Functions"];
            var test2RawData = executionContext.FunctionOutput.OutputParametersValues[test2];
            var test3 = executionContext.FunctionOutput.OutputParameterIndexes["Test3:Functions"];
            var test3RawData = executionContext.FunctionOutput.OutputParametersValues[test3];
            for (int i = 0; i < executionContext.FunctionInput.Timestamps.Length; i++)
            {
                // A NoData sample sets both outputs to NaN, so Test2 and Test3 stay aligned sample
                // for sample.
                if (executionContext.FunctionInput.Statuses[i] == DataStatusType.NoData)
                {
                    test2RawData[i] = double.NaN;
                    test3RawData[i] = double.NaN;
                    continue;
                }
                // Example: a vCar sample of 100 gives 200 in Test2 and 300 in Test3.
                test2RawData[i] = vCarRawData[i] * 2;
                test3RawData[i] = vCarRawData[i] * 3;
            }
        }

        public void Initialize(IFunctionManager functionManager)
        {
            var definition = functionManager.CreateFunctionDefinition(DotNetFunctionConstants.UniqueId);
            definition.CalculateOverWholeSession = false;
            definition.FunctionMode = FunctionMode.Normal;
            definition.InputParameterIdentifiers.Add("vCar:Chassis");
            definition.StoreInSession = false;
            definition.InterpolateBetweenSamples = true;
            definition.JoinGapsAroundNull = true;
            definition.Name = "TestFunction2";
            // Unlike TestFunction1, this definition sets a RelativePath, written with an escaped
            // backslash between its two parts.
            definition.RelativePath = "dotNetPlugin\\Test";
            Name = definition.Name;

            var implementation = (DotNetFunctionImplementationDefinition)definition.ImplementationDefinition;
            implementation.Function = this;

            // The outputs are added as Test2 then Test3. Execute does not depend on that order
            // because it looks each one up by key.
            definition.OutputParameterDefinitions.Add(new FunctionOutputParameterDefinition()
            {
                ApplicationName = "Functions",
                BitShift = 0,
                ByteOrder = ByteOrderType.LittleEndian,
                DataBitMask = 0u,
                Description = "vCar * 2",
                FormatOverride = "%5.1f",
                MaximumValue = "900",
                Name = "Test2",
                OffsetValue = 0,
                Units = "kph",
                ShowInBrowser = true
            });

            definition.OutputParameterDefinitions.Add(new FunctionOutputParameterDefinition()
            {
                ApplicationName = "Functions",
                BitShift = 0,
                ByteOrder = ByteOrderType.LittleEndian,
                DataBitMask = 0u,
                Description = "vCar * 3",
                FormatOverride = "%5.1f",
                MaximumValue = "1200",
                Name = "Test3",
                OffsetValue = 0,
                Units = "kph",
                ShowInBrowser = true
            });

            // Build runs only after both outputs are added, so the built definition includes both
            // of them.
            functionManager.Build(definition);
        }

        public string Name { get; private set; }
    }
}
