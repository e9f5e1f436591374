using System.Reflection;

namespace JalvoVel
{
    /// <summary>
    /// Reads the attributes of the program's own assembly, for the analytics version and the About window.
    /// </summary>
    class AssemblyInfo
    {
        private readonly Assembly assembly = typeof(AssemblyInfo).Assembly;

        public string Title
        {
            get { return assembly.GetCustomAttribute<AssemblyTitleAttribute>().Title; }
        }

        public string AssemblyVersion
        {
            get { return assembly.GetName().Version.ToString(); }
        }

        public string Copyright
        {
            get { return assembly.GetCustomAttribute<AssemblyCopyrightAttribute>().Copyright; }
        }

        public string Company
        {
            get { return assembly.GetCustomAttribute<AssemblyCompanyAttribute>().Company; }
        }

        public string Description
        {
            get { return assembly.GetCustomAttribute<AssemblyDescriptionAttribute>().Description; }
        }
    }
}
