// Stand-in for the SQL Race API: only the members that the two plug-ins and the stand-in host use.
using System.Collections.Generic;
using MAT.OCS.Core;
using MESL.SqlRace.Domain.Functions;
using MESL.SqlRace.Enumerators;
using MESL.SqlRace.Functions.Interfaces.Enums;

namespace MAT.OCS.Core
{
    public enum DataStatusType
    {
        Good,
        NoData
    }
}

namespace MESL.SqlRace.Enumerators
{
    public enum ByteOrderType
    {
        LittleEndian
    }
}

namespace MESL.SqlRace.Functions.Interfaces.Enums
{
    public enum FunctionMode
    {
        Normal
    }
}

namespace MESL.SqlRace.Domain.Functions
{
    public interface IFunction
    {
        string Name { get; }
    }

    public interface IFunctionManager
    {
        FunctionDefinition CreateFunctionDefinition(string implementationId);

        void Build(FunctionDefinition definition);
    }

    public class FunctionDefinition
    {
        public bool CalculateOverWholeSession { get; set; }
        public FunctionMode FunctionMode { get; set; }
        public List<string> InputParameterIdentifiers { get; } = new List<string>();
        public bool StoreInSession { get; set; }
        public bool InterpolateBetweenSamples { get; set; }
        public bool JoinGapsAroundNull { get; set; }
        public string Name { get; set; }
        public string RelativePath { get; set; }
        public object ImplementationDefinition { get; set; }
        public List<FunctionOutputParameterDefinition> OutputParameterDefinitions { get; } = new List<FunctionOutputParameterDefinition>();
    }

    public class FunctionOutputParameterDefinition
    {
        public string ApplicationName { get; set; }
        public int BitShift { get; set; }
        public ByteOrderType ByteOrder { get; set; }
        public uint DataBitMask { get; set; }
        public string Description { get; set; }
        public string FormatOverride { get; set; }
        public string MaximumValue { get; set; }
        public string Name { get; set; }
        public double OffsetValue { get; set; }
        public string Units { get; set; }
        public bool ShowInBrowser { get; set; }
    }
}

namespace MESL.SqlRace.Domain.Functions.DotNet
{
    public interface IDotNetFunction
    {
        void Initialize(IFunctionManager functionManager);

        void Execute(IExecutionContext executionContext);
    }

    public static class DotNetFunctionConstants
    {
        public const string UniqueId = "DotNet";
    }

    public class DotNetFunctionImplementationDefinition
    {
        public IDotNetFunction Function { get; set; }
    }

    public interface IExecutionContext
    {
        FunctionInput FunctionInput { get; }
        FunctionOutput FunctionOutput { get; }
    }

    public class ExecutionContext : IExecutionContext
    {
        public FunctionInput FunctionInput { get; set; }
        public FunctionOutput FunctionOutput { get; set; }
    }

    public class FunctionInput
    {
        public long[] Timestamps { get; set; }
        public DataStatusType[] Statuses { get; set; }
        public IReadOnlyList<double[]> Values { get; set; }
        public IReadOnlyDictionary<string, int> InputParameterIndexes { get; set; }
    }

    public class FunctionOutput
    {
        public IReadOnlyList<double[]> OutputParametersValues { get; set; }
        public IReadOnlyDictionary<string, int> OutputParameterIndexes { get; set; }
    }
}
