// Stand-in for Unity's engine assembly (UnityEngine). It is not the engine: it holds only the
// members that src/Logger.cs uses, so that the logger builds and runs outside Unity. Each Debug
// call writes one line to standard output.
namespace UnityEngine
{
    /// <summary>
    /// The base of game classes, handed to the logger as the log's context.
    /// </summary>
    public class Object
    {
    }

    public enum RuntimePlatform
    {
        OSXEditor,
        WindowsEditor,
        LinuxPlayer
    }

    public static class Application
    {
        /// <summary>
        /// A run on this machine is a build (LinuxPlayer) unless set to an editor.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
    }

    public static class Debug
    {
        public static void Log(object message, Object context)
        {
            Write("log", message, context);
        }

        public static void LogWarning(object message, Object context)
        {
            Write("warning", message, context);
        }

        public static void LogError(object message, Object context)
        {
            Write("error", message, context);
        }

        public static void Break()
        {
            System.Console.WriteLine("break: the editor pauses here");
        }

        private static void Write(string kind, object message, Object context)
        {
            if (context == null)
                System.Console.WriteLine("{0}: {1}", kind, message);
            else
                System.Console.WriteLine("{0}: {1} (context: {2})", kind, message, context);
        }
    }
}
