// Stand-in for Android.OS of Mono.Android: Bundle (the saved state handed to OnCreate), Process
// (this process: KillProcess ends it at once, as Android does, with no clean-up) and Environment
// (names of the standard folders).
namespace Android.OS
{
    public class Bundle
    {
    }

    public static class Process
    {
        public static int MyPid() => System.Environment.ProcessId;

        public static void KillProcess(int pid)
        {
            System.Diagnostics.Process.GetProcessById(pid).Kill();
        }
    }

    public static class Environment
    {
        public static string DirectoryPictures => "Pictures";
    }
}
