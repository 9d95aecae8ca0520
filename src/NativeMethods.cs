/*
 * Wraps the shell32 CommandLineToArgvW call, which splits one command-line string into arguments
 * by Windows quoting rules, and copies the result into a managed string array. The native block is
 * released with LocalFree in a finally, so it is freed whether reading succeeds or throws. Also
 * declares a delegate type for message handlers that report through an out flag whether they
 * handled the message.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Interop;

namespace fenlaria
{
    [SuppressUnmanagedCodeSecurity]
    static class NativeMethods
    {
        [DllImport("shell32.dll", EntryPoint = "CommandLineToArgvW", CharSet = CharSet.Unicode)]
        private static extern IntPtr _CommandLineToArgvW(
        [MarshalAs(UnmanagedType.LPWStr)] string cmdLine, out int numArgs);
        [DllImport("kernel32.dll", EntryPoint = "LocalFree", SetLastError = true)]
        private static extern IntPtr _LocalFree(IntPtr hMem);
        public static string[] CommandLineToArgvW(string cmdLine)
        {
            IntPtr argv = IntPtr.Zero;
            try
            {
                int numArgs = 0;

                argv = _CommandLineToArgvW(cmdLine, out numArgs);
                if (argv == IntPtr.Zero)
                {
                    // A zero pointer means the split failed, which surfaces as a Win32Exception.
                    throw new Win32Exception();
                }
                var result = new string[numArgs];

                for (int i = 0; i < numArgs; i++)
                {
                    // argv is an array of numArgs pointers; each is read at i times the pointer
                    // size and copied as a UTF-16 string.
                    IntPtr currArg = Marshal.ReadIntPtr(argv, i * Marshal.SizeOf(typeof(IntPtr)));
                    result[i] = Marshal.PtrToStringUni(currArg);
                }
                return result;
            }
            finally
            {
                _LocalFree(argv);
            }
        }

        public delegate IntPtr MessageHandler(WM uMsg, IntPtr wParam, IntPtr lParam, out bool handled);
    }
    
        
}
