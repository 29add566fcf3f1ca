using System;
using System.IO;
using Xunit;

// Tests that read the console must not run beside each other.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MileRia.Tests
{
    internal static class TestConsole
    {
        /// <summary>
        /// What the action prints.
        /// </summary>
        public static string Printed(Action action)
        {
            var output = new StringWriter();
            var console = Console.Out;
            Console.SetOut(output);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString();
        }
    }
}
