/*
 * Defines a .NET function, exported through MEF as IDotNetFunction, that computes one output
 * parameter from two input parameters. Initialize must run first: it registers the definition with
 * the function manager, hands this instance to the definition's implementation and builds it.
 * Execute then fills output[0] sample by sample and writes NaN wherever the input status is
 * NoData.
 */
using System;
using System.Collections.Generic;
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
    public class TestFunction1 : IDotNetFunction, IFunction
    {
        public void Execute(IExecutionContext executionContext)
        {
            // Inputs are used by position, with index 1 divided by index 0. Values, Statuses and
            // output[0] are all indexed by the same sample i, so each must be at least as long as
            // Timestamps.
            IReadOnlyList<double[]> input = executionContext.FunctionInput.Values;
            IReadOnlyList<double[]> output = executionContext.FunctionOutput.OutputParametersValues;
            for(int i =0; i < executionContext.FunctionInput.Timestamps.Length; i++)
            {
                if (executionContext.FunctionInput.Statuses[i] == DataStatusType.NoData)
                {
                    output[0][i] = double.NaN;
                    continue;
                }

                // Double division never throws. A zero divisor gives infinity, and 0 divided by 0
                // gives NaN.
                output[0][i] = input[1][i] / input[0][i];
            }
        }

        public void Initialize(IFunctionManager functionManager)
        {
            var func = functionManager.CreateFunctionDefinition(DotNetFunctionConstants.UniqueId);
            func.CalculateOverWholeSession = false;
            func.FunctionMode = FunctionMode.Normal;
            func.InputParameterIdentifiers.Add("vCar:Chassis");
            func.InputParameterIdentifiers.Add("nEngine:FIA");
            func.StoreInSession = false;
            func.InterpolateBetweenSamples = true;
            func.JoinGapsAroundNull = true;
            func.Name = "TestFunction1";
            Name = func.Name;

            // The cast throws InvalidCastException if the implementation definition is of another
            // type. Function is set to this instance before Build.
            var implementation = (DotNetFunctionImplementationDefinition)func.ImplementationDefinition;
            implementation.Function = this;

            func.OutputParameterDefinitions.Add(new FunctionOutputParameterDefinition()
            {
                ApplicationName = "Functions",
                BitShift = 0,
                ByteOrder = ByteOrderType.LittleEndian,
                DataBitMask = 0u,
                Description = "vCar / nEngine",
                FormatOverride = "%5.1f",
                MaximumValue = "150",
                Name = "Test1",
                OffsetValue = 0,
                Units = "rpm/kph",
                ShowInBrowser = true
            });

            func.StoreInSession = false;
            functionManager.Build(func);
        }

        public string Name { get; private set; }
    }
}
