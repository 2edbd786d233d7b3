/*
 * Trace listener that starts by writing to a timestamped launch log in a temp folder, then on
 * SwitchTo appends that temp content to App.LaunchLogFileName and keeps writing to a named file.
 * Both files are passed to Util.CropFile with the size limits below. Each written message gets a
 * local time prefix, except text written while WriteIndent runs.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace Solnotec
{
    public class Tracer : TextWriterTraceListener
    {
        /// <summary>
        /// Limits passed to Util.CropFile: MaxLength and TruncateFraction for the target trace
        /// file, the LaunchLog pair for App.LaunchLogFileName.
        /// </summary>
        public const long MaxLength = 10485760;//10 MB
        public const int TruncateFraction = 2;
        public const long MaxLaunchLogLength = 1048576; // 1 MB
        public const int TruncateLaunchLogFraction = 2;
        private string tempDir;

        public Tracer() : base()
        {
            tempDir = Path.Combine(Path.GetTempPath(), "Accomplice");
            if (!Directory.Exists(tempDir))
                Directory.CreateDirectory(tempDir);
            string fileName = Path.Combine(tempDir, string.Format("LaunchLog-{0}.txt", DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss-fff")));
            // FileShare.Read lets other readers open the log while this listener holds it for
            // writing.
            FileStream fs = new FileStream(fileName, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.Read);
            this.Writer = new StreamWriter(fs, Encoding.UTF8);
            this.Writer.WriteLine("TEMP: Inside Tracer c-tor.");
        }

        internal void SwitchTo(string fileName)
        {
            Trace.WriteLineIf(App.TraceSwitch.TraceVerbose, "Switching from temporary trace file to the file: " + fileName, "TRACE");
            // The target file is cropped before it is opened for appending below.
            Util.CropFile(fileName, MaxLength, TruncateFraction);
            // This line still goes through the temp writer, so it ends up in the copied content.
            Trace.WriteLineIf(App.TraceSwitch.TraceVerbose, "This is last trace going to the temp log before the switch.", "TRACE");
            // Flushing first makes the stream length include every buffered trace line before the
            // copy.
            this.Writer.Flush();
            // Disposing the temp stream closes the temp file, which the directory delete below
            // needs.
            using (FileStream fs = (this.Writer as StreamWriter).BaseStream as FileStream)
            {
                long length = fs.Length;
                byte[] bytes = new byte[length];
                fs.Seek(0, SeekOrigin.Begin);
                fs.Read(bytes, 0, bytes.Length);
                using (FileStream launchLogFs = new FileStream(App.LaunchLogFileName, FileMode.OpenOrCreate))
                {
                    // Seeking to the end appends the temp content after any earlier launches'
                    // entries.
                    launchLogFs.Seek(0, SeekOrigin.End);
                    launchLogFs.Write(bytes, 0, bytes.Length);
                }
                Util.CropFile(App.LaunchLogFileName, MaxLaunchLogLength, TruncateLaunchLogFraction);
            }
            FileStream newFS = new FileStream(fileName, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.Read);
            // New traces are appended after whatever the cropped file already holds.
            newFS.Seek(0, SeekOrigin.End);
            this.Writer = new StreamWriter(newFS, Encoding.UTF8);

            Trace.WriteLineIf(App.TraceSwitch.TraceVerbose, "Switched successfully.", "TRACE");

            try
            {
                // A failed delete is only traced, and the switch still counts as done.
                Directory.Delete(tempDir, true);
            }
            catch (Exception e)
            {
                Trace.WriteLineIf(App.TraceSwitch.TraceError, "Error deleting temp log directory: " + e.Message, "ERROR");
            }
        }

        public override void Write(object o)
        {
            base.Write(this.getPrefix() + o.ToString());
        }

        public override void Write(string message)
        {
            if (this.indent)
                base.Write(message);
            else
                base.Write(this.getPrefix() + message);
        }

        public override void WriteLine(object o)
        {
            base.WriteLine(this.getPrefix() + o.ToString());
        }

        public override void WriteLine(string message)
        {
            base.WriteLine(this.getPrefix() + message);
        }

        /// <summary>
        /// True only while WriteIndent runs, so Write(string) leaves the indent text unprefixed.
        /// </summary>
        bool indent = false;
        protected override void WriteIndent()
        {
            this.indent = true;
            base.WriteIndent();
            this.indent = false;
        }

        private string getPrefix()
        {
            // Day-first date with a 12-hour clock, milliseconds and an AM/PM marker, ending in ":
            // ".
            return DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss.fff tt: ");
        }
    }
}
