using System;
using System.IO;
using System.IO.Compression;
using _3S.CoDeSys.Core;
using JaldeMex.ProductManager.Common;
using JaldeMex.ProductManager.Common.Components;
using JaldeMex.Programming.Facade;
using Xunit;

// The product manager and the engine are one per process, as in the example.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Does the host's part as the example does: one product manager and one engine, then the
    /// component with its ProductComponent set and initialized.
    /// </summary>
    static class Host
    {
        public static readonly ProductManager ProductManager = new ProductManager("Test Product", "1.2.3");
        public static readonly Engine Engine;
        public static readonly string ComponentDirectory = Path.GetDirectoryName(typeof(ComponentFacade).Assembly.Location);
        static readonly string Folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;

        static Host()
        {
            ProductManagerInstances.ProductManager = ProductManager;
            Engine = new Engine();
        }

        public static ComponentFacade StartComponent(bool noGui)
        {
            ProductManager.NoGui = noGui;
            var facade = new ComponentFacade();
            facade.ProductComponent = new ProductComponent { ComponentDirectory = ComponentDirectory };
            facade.Initialize();
            return facade;
        }

        public static string CreateProjectFile(string name)
        {
            string path = Path.Combine(Folder, name);
            File.WriteAllText(path, name);
            return path;
        }

        /// <summary>
        /// A zip file holding one project file.
        /// </summary>
        public static string CreateArchive(string name, string projectName)
        {
            string source = Directory.CreateDirectory(Path.Combine(Folder, Guid.NewGuid().ToString())).FullName;
            File.WriteAllText(Path.Combine(source, projectName), projectName);
            string archive = Path.Combine(Folder, name);
            ZipFile.CreateFromDirectory(source, archive);
            return archive;
        }
    }
}
