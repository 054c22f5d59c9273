using System;
using System.IO;
using Lanlafen.SDKLicense;

// With no arguments: prints this machine's hardware ID and a license request that carries it.
if (args.Length == 0) {
    var hardwareId = LicenseManager.GetHardwareID();
    Console.WriteLine($"Hardware ID: {hardwareId}");
    var request = LicenseManager.RequestLicense("Standard");
    request.Parameters["HardwareID"] = hardwareId;
    Console.WriteLine(request);
    return 0;
}
if (args.Length != 2) {
    Console.Error.WriteLine("usage: dotnet run --project example [LICENSE-FILE PUBLIC-KEY-FILE]");
    return 2;
}

// With a license file and the issuer's public key (RSA key XML): reads the license and validates it.
LicenseInfo license;
using (var stream = File.OpenRead(args[0])) {
    license = LicenseManager.GetLicenseInfo(stream);
}
Console.WriteLine($"Type: {license.LicenseType}");
Console.WriteLine($"Product: {license.ProductName}");
Console.WriteLine($"Period: {license.ActivationDate?.ToString("o") ?? "open"} - {license.ExpirationDate?.ToString("o") ?? "open"}");
Console.WriteLine($"Serial number: {license.SerialNumber}");
try {
    license.Validate(File.ReadAllText(args[1]));
    Console.WriteLine("The license is valid.");
    return 0;
}
catch (Exception e) {
    Console.WriteLine(e.Message);
    return 1;
}
