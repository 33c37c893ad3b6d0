// Stand-in for Plugin.DeviceInfo.CrossDeviceInfo and its implementation, of the
// Xam.Plugin.DeviceInfo package. The device is this machine standing in for an Android phone: the
// platform is Android, the model is the machine's name, the version is the operating system's, and
// the Id is this machine's /etc/machine-id (else a hash of its name), so it stays the same across
// runs.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Plugin.DeviceInfo.Abstractions;

namespace Plugin.DeviceInfo
{
    public static class CrossDeviceInfo
    {
        static readonly Lazy<DeviceInfoImplementation> Implementation = new Lazy<DeviceInfoImplementation>(() => new DeviceInfoImplementation());

        public static IDeviceInfo Current => Implementation.Value;
    }

    public class DeviceInfoImplementation : IDeviceInfo
    {
        const string MachineIdFile = "/etc/machine-id";

        public DeviceInfoImplementation()
        {
            Id = ReadMachineId() ?? HashOf(Environment.MachineName);
        }

        public string Id { get; }

        public string Model => Environment.MachineName;

        public Platform Platform => Platform.Android;

        public string Version => Environment.OSVersion.Version.ToString();

        static string ReadMachineId()
        {
            try
            {
                string id = File.ReadAllText(MachineIdFile).Trim();
                return id.Length == 0 ? null : id;
            }
            catch (IOException)
            {
                return null;
            }
            catch (UnauthorizedAccessException)
            {
                return null;
            }
        }

        static string HashOf(string text)
        {
            byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(text ?? string.Empty));
            return Convert.ToHexString(hash, 0, 16).ToLowerInvariant();
        }
    }
}
