/*
 * Wraps Win32 clipboard calls through P/Invoke to put a string on the system clipboard, read text
 * back and clear it. Each public method opens the clipboard, performs one operation and closes it
 * again before returning. The file also declares enums and a callback delegate for FFT windowing,
 * graph display and BPM detection settings, which the clipboard class does not reference.
 */
using System.Runtime.InteropServices;
using System;

namespace BrimeRio
{
    public static class Clipboard
    {
        #region Imports
        [DllImport("user32.dll", EntryPoint = "OpenClipboard", SetLastError = true)]
        private static extern bool OpenClipboard(IntPtr hWndNewOwner);

        [DllImport("user32.dll", EntryPoint = "CloseClipboard", SetLastError = true)]
        private static extern bool CloseClipboard();

        [DllImport("user32.dll", EntryPoint = "SetClipboardData")]
        private static extern IntPtr SetClipboardData(uint uFormat, IntPtr hMem);

        [DllImport("user32.dll", EntryPoint = "GetClipboardData")]
        private static extern IntPtr GetClipboardData(uint uFormat);

        [DllImport("user32.dll", EntryPoint = "GetOpenClipboardWindow")]
        private static extern IntPtr GetOpenClipboardWindow();

        [DllImport("user32.dll", EntryPoint = "EmptyClipboard")]
        private static extern bool EmptyClipboard();

        [DllImport("kernel32.dll", EntryPoint = "GlobalSize")]
        private static extern UIntPtr GlobalSize(IntPtr hMem);

        [DllImport("kernel32.dll", EntryPoint = "GlobalLock")]
        private static extern IntPtr GlobalLock(IntPtr hMem);

        [DllImport("kernel32.dll", EntryPoint = "GlobalUnlock")]
        private static extern IntPtr GlobalUnlock(IntPtr hMem);
        #endregion

        /// <summary>
        /// Only string data is handled, and any other object is ignored. The string is copied into
        /// global memory as UTF-16, and the clipboard is opened on whichever window
        /// GetOpenClipboardWindow reports before the handle is handed over.
        /// </summary>
        public static void SetData(object Data)
        {
            if(Data is string)
            {
                var ptr = Marshal.StringToHGlobalUni((string)Data);

                OpenClipboard(GetOpenClipboardWindow());
                SetClipboardData((uint)ClipboardFormat.TEXT, ptr);
                CloseClipboard();
            }
        }
        /// <summary>
        /// For TEXT, the clipboard handle is locked to get a pointer, read as a null-terminated
        /// UTF-16 string, and unlocked before the clipboard is closed. Any other format returns
        /// null without opening the clipboard.
        /// </summary>
        public static object GetData(ClipboardFormat Format = ClipboardFormat.TEXT)
        {
            if (Format == ClipboardFormat.TEXT)
            {
                OpenClipboard(GetOpenClipboardWindow());

                var data = GetClipboardData((uint)ClipboardFormat.TEXT);
                var text = Marshal.PtrToStringUni(GlobalLock(data));
                GlobalUnlock(data);

                CloseClipboard();

                return text;
            }
            return null;
        }
        public static void Empty()
        {
            OpenClipboard(GetOpenClipboardWindow());
            EmptyClipboard();
            CloseClipboard();
        }
    }
    public enum ClipboardFormat : uint
    {
        /// <summary>
        /// This is the format number passed to the Win32 clipboard calls, and the text is
        /// marshalled as UTF-16 on both the read and the write side.
        /// </summary>
        TEXT = 13
    }
    public enum TFFTWindow : int
    {
        fwRectangular = 1,
        fwHamming = 2,
        fwHann = 3,
        fwCosine = 4,
        fwLanczos = 5,
        fwBartlett = 6,
        fwTriangular = 7,
        fwGauss = 8,
        fwBartlettHann = 9,
        fwBlackman = 10,
        fwNuttall = 11,
        fwBlackmanHarris = 12,
        fwBlackmanNuttall = 13,
        fwFlatTop = 14
    }
    public enum TFFTGraphHorizontalScale : int
    {
        gsLogarithmic = 0,
        gsLinear = 1
    }
    public enum TFFTGraphType : int
    {
        gtLinesLeftOnTop = 0,
        gtLinesRightOnTop = 1,
        gtAreaLeftOnTop = 2,
        gtAreaRightOnTop = 3,
        gtBarsLeftOnTop = 4,
        gtBarsRightOnTop = 5,
        gtSpectrum = 6
    }
    public enum TFFTGraphSize : int
    {
        /// <summary>
        /// These members hold minimum width and height values rather than distinct choices.
        /// </summary>
        FFTGraphMinWidth = 100,
        FFTGraphMinHeight = 60
    }
    public enum TBPMDetectionMethod : int
    {
        dmPeaks = 0,
        dmAutoCorrelation = 1
    }
    public enum TCallbackMessage : int
    {
    }
    public delegate int TCallbackFunc(uint objptr, int user_data, TCallbackMessage msg, uint param1, uint param2);
}
