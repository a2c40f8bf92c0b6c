// The tests' run helper: typed commands to the host; an exception that a script threw, logged by the host, fails the test.
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

static class Play
{
    public static void Run(string commands)
    {
        Host.Run(new StringReader(commands));
        Assert.DoesNotContain(Host.Log, l => Regex.IsMatch(l, @"^\w+Exception: "));
    }
}
