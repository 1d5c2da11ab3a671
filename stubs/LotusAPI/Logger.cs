// Stand-in for LotusAPI's logging: each message goes to every logger added.
using System.Collections.Generic;

namespace LotusAPI
{
    public enum LogLevel { Debug, Info, Error }

    public interface ILogger
    {
        void Write(LogLevel level, string message);
    }

    public static class Logger
    {
        static readonly List<ILogger> loggers = new List<ILogger>();

        public static void Add(ILogger logger) { loggers.Add(logger); }

        public static void Debug(string message) { Write(LogLevel.Debug, message); }
        public static void Info(string message) { Write(LogLevel.Info, message); }
        public static void Error(string message) { Write(LogLevel.Error, message); }

        static void Write(LogLevel level, string message)
        {
            foreach (var logger in loggers)
                logger.Write(level, message);
        }
    }

    public static class Library
    {
        /// <summary>
        /// The stand-in has nothing to set up.
        /// </summary>
        public static void Initialize() { }
    }
}
