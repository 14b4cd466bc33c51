using UnityEngine;
using System.Diagnostics;

namespace DraviRia.Logging
{
    /// <summary>
    /// There are 6 methods that could be used to output log messages. The level used to determine additional care and display.
    /// Debug: used to output log messages that are specifically used to debug, and is used as a way of leaving debug logs in live code.
    /// Info: used to log normal execution flow.
    /// Warning: possible problems.
    /// Error: serious problems, such as unable to connect to a server.
    /// Critical: very serious error. Example, exceptions such as null reference.
    /// Assert: used to break only when in the editor.
    /// 
    /// Strip out debug logs
    ///     - Use ShouldLog attribute on classes to determine what level of logs the class will output
    ///     - Use Debug level log within the class
    ///     
    ///     [ShouldLog(LogLevel.All, LogLevel.Warnings)]
    ///     public class AClass : MonoBehaviour
    ///     {
    ///         void SomeMethod()
    ///         {
    ///             this.LogDebug("This message will not be output in a build as LogLevel.Warnings > LogLevel.All");
    ///         }
    ///     }
    ///     
    /// </summary>
    [ShouldLog(DraviRia.Logging.LogLevel.Warnings, DraviRia.Logging.LogLevel.Warnings)]
    public static class Logger
    {
        
        /// <summary>
        /// This flag is static and shared by every class. Once set, it stays true for the rest of
        /// the session.
        /// </summary>
        private static bool isInDebug = false;
        
        private enum LogLevel
        {
            /// <summary>
            /// Used to leave debug logs in live code.
            /// Example: Used to debug a specific scenario live.
            /// </summary>
            Debug,
            /// <summary>
            /// Used to log normal execution flow.
            /// Example: Log the player entered a zone.
            /// </summary>
            Info,
            /// <summary>
            /// Used to log possible problems.
            /// Example: A data file was found to be missing but was expected.
            /// </summary>
            Warning,
            /// <summary>
            /// Used to log serious problems.
            /// Example: Cannot connect to a server.
            /// </summary>
            Error,
            /// <summary>
            /// Used to log very serious problems.
            /// Example: A null reference.
            /// </summary>
            Critical,
            /// <summary>
            /// Used to break when in editor.
            /// </summary>
            Assert
        }
        
        private static void LogInternal( string p_str, StackFrame p_Caller, LogLevel p_Level, Object context = null)
        {
            string message = string.Empty;
            
            // A class without the attribute uses All, so every level from Info upward is logged
            // and Debug is allowed.
            var shouldLog = DraviRia.Logging.LogLevel.All;
            var method = p_Caller.GetMethod();
            // Passing true includes attributes declared on base classes. AllowMultiple is false,
            // so the first match is the only one that is read.
            var attributes = method.DeclaringType.GetCustomAttributes(typeof(ShouldLogAttribute), true);
            foreach (var att in attributes)
            {
                if(att is ShouldLogAttribute)
                {
                    // Only the macOS and Windows editors count as the editor. Every other platform
                    // uses the build threshold.
                    if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
                    {
                        shouldLog = (att as ShouldLogAttribute).ShouldLog;
                    }
                    else
                    {
                        shouldLog = (att as ShouldLogAttribute).ShouldLogInBuilds;
                    }
                    break;
                }
            }
            
            // A Debug call from a class whose threshold is Debug or All switches the shared flag
            // on.
            if (p_Level == LogLevel.Debug && (shouldLog == DraviRia.Logging.LogLevel.Debug || shouldLog == DraviRia.Logging.LogLevel.All))
                isInDebug = true;
            
            // The two LogLevel enums are compared by their numeric values, so their member order
            // is part of the filter. A message is dropped when the class threshold is above it.
            // For example, Warnings (2) is above Info (1), so Info is dropped, while Warning (2)
            // passes. None (5) still lets Assert (5) through. Once isInDebug is set, every level
            // except Assert and Debug is dropped here. Debug is never dropped by this check and is
            // handled below instead.
            if ((Logger.LogLevel)shouldLog > p_Level || (isInDebug && (p_Level != LogLevel.Assert)))
            {
                if( p_Level != LogLevel.Debug )
                    return;
            }
            
            
            // A Debug call from a class whose threshold is above All is not printed. It raises a
            // warning asking for the call to be removed.
            if (p_Level == LogLevel.Debug && !(shouldLog == DraviRia.Logging.LogLevel.Debug || shouldLog == DraviRia.Logging.LogLevel.All))
            {
                // LogWarning takes its stack frame from inside LogInternal. So this warning is
                // filtered by Logger's own ShouldLog attribute, not by the attribute on the
                // calling class.
                LogWarning("A debug log was called however file is not in debug mode, please remove.");
                return;
            }
            
            switch (p_Level)
            {
                case LogLevel.Debug:
                    message = string.Format("~ <color=green> Debug: </color> {0}", p_str);
                    UnityEngine.Debug.Log( message, context);
                    break;
                case LogLevel.Assert:
                    message = string.Format("~ <color=red><b> ASSERT: </b></color> {0}", p_str);
                    UnityEngine.Debug.LogError(message, context);
                    // This pauses the player in the editor after the message has been logged.
                    UnityEngine.Debug.Break();
                    break;
                case LogLevel.Critical:
                    message = string.Format("~ <color=red> Critical: </color> {0}", p_str);
                    UnityEngine.Debug.LogError(message, context);
                    break;
                case LogLevel.Error:
                    message = string.Format("~ <color=orange> Error: </color> {0}", p_str);
                    UnityEngine.Debug.LogError(message, context);
                    break;
                case LogLevel.Warning:
                    message = string.Format("~ <color=yellow> Warning: </color> {0}", p_str);
                    UnityEngine.Debug.LogWarning(message, context);
                    break;
                case LogLevel.Info:
                    message = string.Format("~ <color=cyan> Info: </color> {0}", p_str);
                    UnityEngine.Debug.Log(message, context);
                    break;
            }
        }
        
        // Global

        public static void Assert(bool condition, string message = null, params object[] values)
        {
            if(condition)
            {
                // Frame 1 is the method that called Assert. Its declaring type decides which
                // ShouldLog attribute applies.
                StackFrame stackFrame = new StackFrame( 1 );
                // A null message becomes "failed". Format throws a FormatException when the
                // placeholders reference more values than were supplied.
                string finalMessage = string.Format( message ?? "failed", values );
                Logger.LogInternal( finalMessage, stackFrame, LogLevel.Assert );
            }
        }

        /// <summary>
        /// Only used when needed - brings up a debug warning when building standalone file to ensure it is removed
        /// </summary>
        public static void LogDebug(string p_str, params object[] values)
        {
            // All public entry points pass frame 1 so that the caller's class, not Logger, is
            // checked for the attribute.
            Logger.LogInternal( string.Format( p_str, values ), new StackFrame( 1 ), LogLevel.Debug );
        }

        public static void Log(string p_str, params object[] values)
        {
            Logger.LogInternal( string.Format( p_str, values ), new StackFrame( 1 ), LogLevel.Info );
        }

        public static void LogWarning(string p_str, params object[] values)
        {
            Logger.LogInternal( string.Format( p_str, values ), new StackFrame( 1 ), LogLevel.Warning );
        }

        public static void LogError(string p_str, params object[] values)
        {
            Logger.LogInternal( string.Format( p_str, values ), new StackFrame( 1 ), LogLevel.Error );
        }

        public static void LogCritical(string p_str, params object[] values)
        {
            Logger.LogInternal( string.Format( p_str, values ), new StackFrame( 1 ), LogLevel.Critical );
        }
        
        // Local
        public static void Assert(this Object parent, bool condition, string message = null, params object[] values)
        {
            if(condition)
            {
                StackFrame stackFrame = new StackFrame( 1, true );
                // The default message names the caller's file and line. These are only filled in
                // when debug symbols are available.
                string finalMessage = string.Format( message ?? string.Format("failed - {0}:{1}",stackFrame.GetFileName(), stackFrame.GetFileLineNumber()), values );
                Logger.LogInternal( finalMessage, stackFrame, LogLevel.Assert, parent );
            }
        }

        /// <summary>
        /// Only used when needed - brings up a debug warning when building standalone file to ensure it is removed
        /// </summary>
        public static void LogDebug(this Object parent, string p_str, params object[] values)
        {
            Logger.LogInternal(string.Format(p_str, values), new StackFrame(1), LogLevel.Debug, parent);
        }

        public static void Log(this Object parent, string p_str, params object[] values)
        {
            Logger.LogInternal(string.Format(p_str, values), new StackFrame(1), LogLevel.Info, parent);
        }

        public static void LogWarning(this Object parent, string p_str, params object[] values)
        {
            Logger.LogInternal(string.Format(p_str, values), new StackFrame(1), LogLevel.Warning, parent);
        }

        public static void LogError(this Object parent, string p_str, params object[] values)
        {
            Logger.LogInternal(string.Format(p_str, values), new StackFrame(1), LogLevel.Error, parent);
        }

        public static void LogCritical(this Object parent, string p_str, params object[] values)
        {
            Logger.LogInternal(string.Format(p_str, values), new StackFrame(1), LogLevel.Critical, parent);
        }
    }

    /// <summary>
    /// Used to specify the output in a live build if logger methods have been left in a file.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Class, AllowMultiple = false)]
    public class ShouldLogAttribute : System.Attribute
    {
        public readonly LogLevel ShouldLog;
        public readonly LogLevel ShouldLogInBuilds;
        
        /// <summary>
        /// These defaults mean a bare [ShouldLog] shows warnings and above in the editor, and
        /// errors and above in builds.
        /// </summary>
        public ShouldLogAttribute(LogLevel logTypes = LogLevel.Warnings, LogLevel logTypesInBuild = LogLevel.AllErrors)
        {
            this.ShouldLog = logTypes;
            this.ShouldLogInBuilds = logTypesInBuild;
        }
    }

    /// <summary>
    /// The numeric values line up one for one with Logger.LogLevel: Debug to Debug, All to Info,
    /// Warnings to Warning, AllErrors to Error, CriticalErrors to Critical, and None to Assert.
    /// Reordering or renumbering either enum changes what gets filtered.
    /// </summary>
    public enum LogLevel
    {
        Debug = 0, 
        All = 1,
        Warnings = 2,
        AllErrors = 3,
        CriticalErrors = 4,
        None = 5,
    }
}
