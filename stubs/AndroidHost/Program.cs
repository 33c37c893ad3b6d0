// The host's part of Android, for the heads: `dotnet run --project stubs/AndroidHost -- <app>`
// starts the app as Android does (its Application, when the head has one, then the launcher
// activity's OnCreate and OnStart) and then serves as the screen (see Screen). The app's own
// console output is the device log: it goes to standard error, so that standard output holds the
// screen alone.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.App;

namespace AndroidHost
{
    public static class Program
    {
        /// <summary>The apps, by the name given on the command line, and their heads.</summary>
        public static readonly Dictionary<string, Assembly> Apps = new Dictionary<string, Assembly>
        {
            ["silicon-fleet"] = typeof(Syretia.Silicon.Fleet.Droid.MainActivity).Assembly,
            ["silicon-syretia"] = typeof(CalveTor.Silicon.Syretia.Droid.MainActivity).Assembly,
            ["cerium-valdero"] = typeof(Syretia.Cerium.VALDERO.Droid.MainActivity).Assembly,
            ["cerium-syretia"] = typeof(Syretia.Cerium.Syretia.Droid.MainActivity).Assembly,
            ["cerium-quamedex"] = typeof(Syretia.Cerium.QuameDex.Droid.MainActivity).Assembly,
            ["cerium-libra"] = typeof(Syretia.Cerium.Libra.Droid.MainActivity).Assembly,
            ["cerium-branerex"] = typeof(Syretia.Cerium.Branerex.Droid.MainActivity).Assembly,
        };

        public static int Main(string[] args)
        {
            if (args.Length != 1 || !Apps.TryGetValue(args[0], out Assembly head))
            {
                Console.Error.WriteLine("usage: AndroidHost <app>   apps: " + string.Join(", ", Apps.Keys));
                return 2;
            }

            var screenOut = new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true };
            Console.SetOut(Console.Error);

            var screen = new Screen(screenOut);
            Activity activity = Start(head);
            return screen.Run(activity, Console.In);
        }

        /// <summary>
        /// The package is named after the head's assembly and has its version; the application is
        /// attached and created, then the launcher activity is created and started.
        /// </summary>
        public static Activity Start(Assembly head)
        {
            Type[] types = head.GetTypes();
            Type applicationType = types.FirstOrDefault(t => typeof(Application).IsAssignableFrom(t) && !t.IsAbstract);
            Application application = applicationType == null ? new Application() : (Application)Create(applicationType);

            AssemblyName name = head.GetName();
            Application.Attach(application, name.Name.ToLowerInvariant(), name.Version.ToString(3));
            application.OnCreate();

            List<Type> activities = types.Where(t => typeof(Activity).IsAssignableFrom(t) && !t.IsAbstract).ToList();
            Type launcher = activities.FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true)
                ?? activities.Single(t => t.Name == "MainActivity");
            var activity = (Activity)Create(launcher);
            activity.PerformCreate(null);
            activity.PerformStart();
            return activity;
        }

        /// <summary>A new object of the type, made with its first constructor and default arguments.</summary>
        static object Create(Type type)
        {
            ConstructorInfo constructor = type.GetConstructors().OrderBy(c => c.GetParameters().Length).First();
            object[] arguments = constructor.GetParameters()
                .Select(p => p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null)
                .ToArray();
            return constructor.Invoke(arguments);
        }
    }
}
