using System.Linq;
using System.Reflection;

using log4net;
using log4net.Repository;

namespace FenroNor.PlantToolLogger
{
    /// <summary>
    /// The plug-in's own log4net repository, kept apart from the host's, and its logger.
    /// </summary>
    public static class LogHelper
    {
        #region Fields

        private static readonly object _lock = new object();
        private static ILoggerRepository _repository;

        #endregion

        /// <summary>
        /// Creates the repository named after the assembly, or returns it when it exists already. A null assembly
        /// means the repository in use, else this assembly's.
        /// </summary>
        public static ILoggerRepository CreateRepository(Assembly assembly)
        {
            lock (_lock)
            {
                string name = assembly?.GetName().Name ?? _repository?.Name ?? typeof(LogHelper).Assembly.GetName().Name;
                if (_repository == null || _repository.Name != name)
                {
                    _repository = LogManager.GetAllRepositories().FirstOrDefault(r => r.Name == name)
                                  ?? LogManager.CreateRepository(name);
                }
                return _repository;
            }
        }

        /// <summary>
        /// The plug-in's logger; creates the repository if needed. Until the repository is configured it logs nothing.
        /// </summary>
        public static ILog Log()
        {
            string name = CreateRepository(null).Name;
            return LogManager.GetLogger(name, name);
        }
    }
}
