// Stand-in for the SQL Race host: runs the functions of a plug-in over a session file and prints their outputs as CSV.
using System;
using System.Globalization;
using System.IO;
using System.Linq;

namespace SqlRace
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var manager = new FunctionManager();
            manager.Load(Path.GetFullPath(args[0]));
            var session = File.ReadAllLines(args[1]);
            var outputs = manager.Run(session);
            Console.WriteLine("timestamp," + string.Join(",", outputs.Keys));
            for (var i = 1; i < session.Length; i++)
            {
                Console.WriteLine(session[i].Split(',')[0] + "," + string.Join(",", outputs.Values.Select(values => values[i - 1].ToString(CultureInfo.InvariantCulture))));
            }
        }
    }
}
