// Stand-ins for the services the engine registers: option storage (kept in memory), the shell
// (commands from standard input), the compatibility, utility and subtools managers. Host
// stand-ins only.
using System;
using System.Collections.Generic;

namespace _3S.CoDeSys.Core.Options
{
    public enum OptionRoot
    {
    }

    public interface IOptionStorage
    {
        IOptionKey GetRootKey(OptionRoot root);
    }

    public interface IOptionKey
    {
        IOptionKey CreateSubKey(string name);
        bool HasValue(string name, Type type);
        object this[string name] { get; set; }
    }

    public class OptionStorage : IOptionStorage
    {
        private readonly Dictionary<OptionRoot, OptionKey> roots = new Dictionary<OptionRoot, OptionKey>();

        public IOptionKey GetRootKey(OptionRoot root)
        {
            if (!roots.ContainsKey(root))
                roots[root] = new OptionKey();
            return roots[root];
        }
    }

    public class OptionKey : IOptionKey
    {
        private readonly Dictionary<string, OptionKey> subKeys = new Dictionary<string, OptionKey>();
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        /// <summary>
        /// Gives the sub key, made on first demand.
        /// </summary>
        public IOptionKey CreateSubKey(string name)
        {
            if (!subKeys.ContainsKey(name))
                subKeys[name] = new OptionKey();
            return subKeys[name];
        }

        public bool HasValue(string name, Type type)
        {
            return values.ContainsKey(name) && type.IsInstanceOfType(values[name]);
        }

        public object this[string name]
        {
            get { return values[name]; }
            set { values[name] = value; }
        }
    }
}

namespace JaldeMex.Platform.Shell
{
    public interface ISoMachineShell
    {
        int RunShell(Guid toolGuid);
    }

    public class Shell : ISoMachineShell
    {
        /// <summary>
        /// Reads a command a line until end of input (exit code 0) or "exit N" (exit code N).
        /// </summary>
        public int RunShell(Guid toolGuid)
        {
            Console.WriteLine("Shell started for tool {0}", toolGuid);
            string line;
            while ((line = Console.In.ReadLine()) != null)
            {
                string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                int exitCode;
                if (words.Length == 2 && words[0] == "exit" && int.TryParse(words[1], out exitCode))
                    return exitCode;
                Console.WriteLine("unknown command: {0}", line);
            }
            return 0;
        }
    }
}

namespace Elau.Epas5.ProjectCompatibilityManager
{
    public interface IProjectCompatibilityManager
    {
        void SetToolMaster(bool toolMaster);
    }

    public class CompatibilityManager : IProjectCompatibilityManager
    {
        public bool ToolMaster { get; private set; }

        public void SetToolMaster(bool toolMaster)
        {
            ToolMaster = toolMaster;
        }
    }
}

namespace Elau.Epas5.SubtoolsManagment
{
    /// <summary>
    /// Reached through the system instance name and dynamic, so it is public.
    /// </summary>
    public class EpasSubtoolsManager
    {
        public bool ToolMaster { get; set; }
    }
}

namespace Elau.Olymp.Utility
{
    public interface IUtilityManager
    {
        EpasEnvironment Environment { get; }
    }

    public class EpasEnvironment
    {
        public string EpasBaseDirectory { get; set; }
    }

    public class UtilityManager : IUtilityManager
    {
        public EpasEnvironment Environment { get; } = new EpasEnvironment();
    }
}
