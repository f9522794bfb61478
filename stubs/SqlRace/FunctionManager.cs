// Stand-in for the SQL Race host's function manager: loads .NET function plug-ins and runs them on a session.
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.Globalization;
using System.Linq;
using System.Reflection;
using MAT.OCS.Core;
using MESL.SqlRace.Domain.Functions;
using MESL.SqlRace.Domain.Functions.DotNet;

namespace SqlRace
{
    public class FunctionManager : IFunctionManager
    {
        public List<FunctionDefinition> Functions { get; } = new List<FunctionDefinition>();

        public FunctionDefinition CreateFunctionDefinition(string implementationId)
        {
            return new FunctionDefinition { ImplementationDefinition = new DotNetFunctionImplementationDefinition() };
        }

        public void Build(FunctionDefinition definition)
        {
            Functions.Add(definition);
        }

        public void Load(string path)
        {
            var container = new CompositionContainer(new AssemblyCatalog(Assembly.LoadFrom(path)));
            foreach (var function in container.GetExportedValues<IDotNetFunction>())
            {
                function.Initialize(this);
            }
        }

        public Dictionary<string, double[]> Run(string[] session)
        {
            var header = session[0].Split(',');
            var rows = session.Skip(1).Select(line => line.Split(',')).ToArray();
            var timestamps = rows.Select(row => long.Parse(row[0])).ToArray();
            var outputs = new Dictionary<string, double[]>();
            foreach (var definition in Functions)
            {
                var columns = definition.InputParameterIdentifiers.Select(identifier => System.Array.IndexOf(header, identifier)).ToArray();
                var input = new FunctionInput
                {
                    Timestamps = timestamps,
                    Statuses = rows.Select(row => columns.Any(column => row[column] == "") ? DataStatusType.NoData : DataStatusType.Good).ToArray(),
                    Values = columns.Select(column => rows.Select(row => row[column] == "" ? 0 : double.Parse(row[column], CultureInfo.InvariantCulture)).ToArray()).ToArray(),
                    InputParameterIndexes = Indexes(definition.InputParameterIdentifiers)
                };
                var identifiers = definition.OutputParameterDefinitions.Select(output => output.Name + ":" + output.ApplicationName).ToList();
                var values = identifiers.Select(identifier => new double[rows.Length]).ToArray();
                var context = new ExecutionContext
                {
                    FunctionInput = input,
                    FunctionOutput = new FunctionOutput { OutputParametersValues = values, OutputParameterIndexes = Indexes(identifiers) }
                };
                ((DotNetFunctionImplementationDefinition)definition.ImplementationDefinition).Function.Execute(context);
                for (var i = 0; i < identifiers.Count; i++)
                {
                    outputs[identifiers[i]] = values[i];
                }
            }

            return outputs;
        }

        private static Dictionary<string, int> Indexes(List<string> identifiers)
        {
            return identifiers.ToDictionary(identifier => identifier, identifier => identifiers.IndexOf(identifier));
        }
    }
}
