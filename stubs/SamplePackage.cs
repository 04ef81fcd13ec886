// Stand-in for an update package: the program that the update manager downloads and runs.
// It prints its arguments (the locale id, then the restart switch where given) and exits 0.
// Built into server/Softwares/SampleSoftware.exe and server/Firmwares/SampleFirmware.exe with
// mcs -out:FILE SamplePackage.cs; their SHA-256 digests stand in the listings.
using System;

internal static class SamplePackage
{
    private static int Main(string[] args)
    {
        Console.WriteLine("Sample package run with: " + string.Join(" ", args));
        return 0;
    }
}
